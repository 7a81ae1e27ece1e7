/*
 * Boss kinds; StatsManager keys completion counts by these names.
 */
namespace Game.GameActions.UpdateActions
{
    public enum EBossType
    {
        None,
        Skull,
        Red,
        Yellow,
        Pink,
        Green
    }
}
