/*
 * Empty marker component that the F-key raycast looks for.
 */
using UnityEngine;

public class Interactables : MonoBehaviour
{
}
