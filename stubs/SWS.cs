// Stand-in for the namespace of the waypoint asset that the game used: four files name it and call
// nothing of it, so the namespace alone is here, compiled into the game's own assembly.
namespace SWS
{
}
