using System;
using Game.Ship.Player;
using General;
using UnityEngine;

namespace Game.GameActions.AwakeActions
{
    [Serializable]
    public class GameShip
    {
        public string Name;
        public GameObject Ship;
        public int CriticalBonus;
        public int CatchBonus;
    }

    /// <summary>
    /// Activates the player's current ship among the ships in the scene and applies its bonuses.
    /// </summary>
    public class GameShipLoader : MonoBehaviour
    {
        [SerializeField] private GameShip[] _ships;

        /// <summary>
        /// The other ships are deactivated first; activating the current one runs its Awake at once,
        /// so its SpaceshipManager is ready when returned.
        /// </summary>
        public SpaceshipManager LoadShip()
        {
            GameShip current = null;
            foreach (var ship in _ships)
            {
                if (ship.Name == PlayerInfo.Instance.CurrentShip)
                {
                    current = ship;
                }
                else
                {
                    ship.Ship.SetActive(false);
                }
            }

            current.Ship.SetActive(true);
            PlayerInfo.Instance.ShipCriticalBonus = current.CriticalBonus;
            PlayerInfo.Instance.ShipCatchBonus = current.CatchBonus;
            return current.Ship.GetComponent<SpaceshipManager>();
        }
    }
}
