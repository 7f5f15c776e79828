// Stand-in for the MiniJSON plugin: the game only names its namespace.
namespace MiniJSON
{
}
