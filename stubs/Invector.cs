// Stand-in for the Invector character-controller package, which no registry serves: the scripts
// only name its namespace, so it is declared empty in their own compilation.
namespace Invector.vCharacterController
{
}
