/*
 * Three power-up kinds; pool names and icon indices follow this order.
 */
namespace Game
{
    public enum EPowerUpType
    {
        Missiles,
        Shield,
        Drones
    }
}
