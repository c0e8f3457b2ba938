// Stand-in for the Rewired input plugin, of which the game only imports the namespace.
namespace Rewired
{
}
