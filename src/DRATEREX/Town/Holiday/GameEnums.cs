/*
 * Holiday-town enums: ShakeCategory has implicit values 0-2 plus None at -1, and WildAnimalTypes
 * numbers its animals from 1.
 */
namespace DRATEREX.Town.Holiday
{
    public enum ShakeCategory
    {
        Strawberry,
        Orange,
        Chocolate,
        None = -1
    }

    public enum WildAnimalTypes {
        Butterfly1 = 1,
        Butterfly2 = 2,
        Cockatoo = 3,
        Woodpecker = 4,
        Bee = 5,
        Ladybug = 6,
        Penguin = 7,
        Alien = 8,
        Owl = 9
    }
}
