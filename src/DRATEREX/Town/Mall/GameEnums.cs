/*
 * Mall-area enums for walkers, balloons, arcade moles, pets, eggs and plush toys. Most rely on
 * implicit numbering from 0, so declaration order fixes each value and inserting a member shifts
 * the ones after it.
 */
namespace DRATEREX.Town.Mall
{
    public enum ActionTypeEnum
    {
        Walk, Idle, Max
    }

    public enum BalloonLevelEnum
    {
        Small, Big, Special
    }

    /// <summary>
    /// Implicit values run Small 0, Pump 1, Big 2 and Finish 3, so comparing states numerically
    /// follows the declared order.
    /// </summary>
    public enum BalloonStateEnum
    {
        Small, Pump, Big, Finish
    }

    public enum BalloonTypeEnum
    {
        Red, Yellow, Blue, Green, Orange
    }

    public enum DirectorTypeEnum
    {
        Right, Left
    }

    public enum ItemMoleState
    {
        Idle,
        Hiding,
        MovingUp,
        Stay,
        Dizziness,
        MovingDown
    }

    public enum ItemPetBodyPart {
        Head,
        Body,
        ExtraHead,
        ExtraBody
    }

    public enum ItemPetFaceType
    {
        Normal,
        Sleeping,
        Happy
    }

    /// <summary>
    /// Pets are grouped by tens: birds 1-3, cats 11-14, dogs 21-28, hamsters 31-32, lizards 41-42,
    /// chicken 51, Toto 61, and unicorn and dragon 71-72. Dividing the value by 10 gives the group,
    /// e.g. Dog03 (23) gives 2. The value 25 is skipped, so Dog05 is 26.
    /// </summary>
    public enum ItemPetType
	{
        Bird01 = 1,
        Bird02 = 2,
        Bird03 = 3,
        Cat01 = 11,
        Cat02 = 12,
        Cat03 = 13,
        Cat04 = 14,
        Dog01 = 21,
        Dog02 = 22,
        Dog03 = 23,
        Dog04 = 24,
        Dog05 = 26,
        Dog06 = 27,
        Dog07 = 28,
        Hamster01 = 31,
        Hamster02 = 32,
        Lizard01 = 41,
        Lizard02 = 42,
        Chicken01 = 51,
        Toto = 61,
        Unicorn = 71,
        Dragon = 72
    }

    public enum MallArcadeMachineState
    {
        Idle,Running,WaitingForRest
    }

    public enum MovieType
    {
        None = -1
    }

    public enum PetColor
    {
        Red = 0,
        Blue = 1,
        Green = 2,
        Orange = 3,
        Pink = 4,
        Purple = 5,
        None = -1
    }

    public enum PetEggStateEnum
    {
        Open, Close
    }

    public enum PetEggTypeEnum
    {
        Egg01 = 0,
        Egg02 = 1,
        Egg03 = 2
    }

    public enum PetPattern
    {
        Dot,
        Strip,
        Net,
        None = -1
    }

    public enum PlucheToyType
    {
        Chicken = 0,
        Frog = 1,
        Pinguin = 2,
        Elephant = 3,
        Hippo = 4,
        Pig = 5,
        Fox = 6,
        Bee = 7,
        Bear = 8,
        Cuddlefish = 9
    }
}
