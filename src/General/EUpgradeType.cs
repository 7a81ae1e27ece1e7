/*
 * Four upgrade kinds, numbered 0 to 3 in declared order.
 */
namespace General
{
    public enum EUpgradeType
    {
        Blaster,
        Missiles,
        Drones,
        Cricical
    }
}
