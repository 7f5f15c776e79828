// Stand-in for the Tapjoy SDK: the game only names its namespace.
namespace Tapjoy
{
}
