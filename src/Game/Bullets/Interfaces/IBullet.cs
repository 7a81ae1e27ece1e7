/*
 * Gives bullets a readable and writable integer Damage.
 */
namespace Game.Bullets.Interfaces
{
    public interface IBullet
    {
        int Damage { get; set; }
    }
}
