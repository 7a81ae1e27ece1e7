/*
 * Contract for anything that can be told to fire through Shot.
 */
namespace Game.Weapons.Interafaces
{
    public interface IWeapon
    {
        void Shot();
    }
}
