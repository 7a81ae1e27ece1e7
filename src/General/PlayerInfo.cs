/*
 * A lazily created singleton that holds player progress and settings. Most properties read and
 * write PlayerPrefs on every access, so they persist between sessions. Plain auto-properties such
 * as GameSoft, PlayerShip and EnemyKilled live only in memory. Owned ships and upgrade levels are
 * stored under keys built from the ship name or enum value. GetDamage turns those stored levels
 * into combat numbers.
 */
namespace General
{
    using System;

    using Game.GameActions.UpdateActions;
    using Game.Ship.Player;

    using UnityEngine;
    using UnityEngine.UI;

    public class PlayerInfo
    {
        private static PlayerInfo instance;

        public event Action OnChangeSoft;

        /// <summary>
        /// The setter saves first and then raises OnChangeSoft, so handlers reading Soft see the
        /// new value; it reads 0 until something is saved.
        /// </summary>
        public int Soft
        {
            get { return PlayerPrefs.GetInt("soft", 0); }
            set
            {
                PlayerPrefs.SetInt("soft", value);
                if (OnChangeSoft != null)
                {
                    OnChangeSoft();
                }
            }
        }

        public int GameSoft { get; set; }

        public int GameLevel
        {
            get { return PlayerPrefs.GetInt("game_level", 1); }
            set { PlayerPrefs.SetInt("game_level", value); }
        }

        /// <summary>
        /// PlayerPrefs has no bool type, so flags are stored as 1 or 0, and any stored value other
        /// than 1 reads as false.
        /// </summary>
        public bool CredisDoubler
        {
            get { return PlayerPrefs.GetInt("credits_doubler", 0) == 1; }
            set { PlayerPrefs.SetInt("credits_doubler", value ? 1 : 0); }
        }

        public bool IApDisable
        {
            get { return PlayerPrefs.GetInt("iap_disable", 0) == 1; }
            set { PlayerPrefs.SetInt("iap_disable", value ? 1 : 0); }
        }

        public bool RateUs
        {
            get { return PlayerPrefs.GetInt("rate_us", 0) == 1; }
            set { PlayerPrefs.SetInt("rate_us", value ? 1 : 0); }
        }

        public string CurrentShip
        {
            get { return PlayerPrefs.GetString("current_ship", "Harpy"); }
            set { PlayerPrefs.SetString("current_ship", value); }
        }

        /// <summary>
        /// The key is "ship_" plus the name, so a ship never added reads as not bought.
        /// </summary>
        public bool ShipIsBuyed(string shipName)
        {
            return PlayerPrefs.GetInt(string.Format("ship_{0}", shipName), 0) == 1;
        }

        /// <summary>
        /// The StatsManager counter goes up on every call, even when the ship's flag is already 1.
        /// </summary>
        public void AddShip(string shipName)
        {
            StatsManager.Instance.ShipsByed++;
            PlayerPrefs.SetInt(string.Format("ship_{0}", shipName), 1);
        }

        public int GetUpgradeLevel(EUpgradeType upgradeType)
        {
            return PlayerPrefs.GetInt(string.Format("upgrade_{0}", upgradeType), 0);
        }

        /// <summary>
        /// Reads the stored level and writes it back one higher, so a level of 2 becomes 3; a
        /// missing key counts as 0 and becomes 1.
        /// </summary>
        public void BuyUpgradeLevel(EUpgradeType upgradeType)
        {
            var level = PlayerPrefs.GetInt(string.Format("upgrade_{0}", upgradeType), 0);
            StatsManager.Instance.UpgradesBuyed++;
            PlayerPrefs.SetInt(string.Format("upgrade_{0}", upgradeType), level + 1);
        }

        /// <summary>
        /// Blaster and Drones give 10 plus 3 per level, so level 2 gives 16. Missiles give 12 plus
        /// 3 per level, so level 2 gives 18. Critical gives 3 plus the level, so level 4 gives 7.
        /// Any other enum value throws.
        /// </summary>
        public int GetDamage(EUpgradeType upgradeType)
        {
            switch (upgradeType)
            {
                case EUpgradeType.Blaster:
                    return (int)(BaseDamage + (GetUpgradeLevel(upgradeType) * 3));

                case EUpgradeType.Missiles:
                    return 12 + (GetUpgradeLevel(upgradeType) * 3);

                case EUpgradeType.Drones:
                    return (int)(BaseDamage + (GetUpgradeLevel(upgradeType) * 3));

                case EUpgradeType.Cricical:
                    return (int)(BaseCriticalChance + GetUpgradeLevel(upgradeType));

                default:
                    throw new ArgumentOutOfRangeException("upgradeType", upgradeType, null);
            }
        }

        public SpaceshipManager PlayerShip { get; set; }

        /// <summary>
        /// The instance is created on first access and kept in the static field, so every caller
        /// shares it, along with its OnChangeSoft subscribers and in-memory values.
        /// </summary>
        public static PlayerInfo Instance
        {
            get
            {
                return instance ?? (instance = new PlayerInfo());
            }
        }

        private const float BaseDamage = 10;

        private const float DamagePercentPerLevel = 30;

        private const float BaseCriticalChance = 3;

        public int ShipCriticalBonus { get; set; }

        public int ShipCatchBonus { get; set; }

        public int LastShowAdStage { get; set; }

        public int EnemyKilled { get; set; }

        public EBossType BossType { get; set; }

        public bool RateUsShowed { get; set; }

        public GameObject DroneTarget { get; set; }

        /// <summary>
        /// Sounds, Music and DisplayCritical default to on when never saved, while CameraShake
        /// defaults to off.
        /// </summary>
        public bool Sounds
        {
            get { return PlayerPrefs.GetInt("sounds", 1) == 1; }
            set { PlayerPrefs.SetInt("sounds", value ? 1 : 0); }
        }

        public bool Music
        {
            get { return PlayerPrefs.GetInt("music", 1) == 1; }
            set { PlayerPrefs.SetInt("music", value ? 1 : 0); }
        }

        public bool CameraShake
        {
            get { return PlayerPrefs.GetInt("camera_shake", 0) == 1; }
            set { PlayerPrefs.SetInt("camera_shake", value ? 1 : 0); }
        }

        public bool DisplayCritical
        {
            get { return PlayerPrefs.GetInt("display_critical", 1) == 1; }
            set { PlayerPrefs.SetInt("display_critical", value ? 1 : 0); }
        }

        public string Language
        {
            get { return PlayerPrefs.GetString("language", string.Empty); }
            set { PlayerPrefs.SetString("language", value); }
        }
    }
}
