// Namespaces the game's files import that hold no types of their own here.
namespace General
{
}

namespace Roguelike
{
}

namespace RogueFVikings
{
}
