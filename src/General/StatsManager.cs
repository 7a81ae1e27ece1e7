/*
 * Keeps lifetime player totals in PlayerPrefs under fixed stats_ keys. Every access reads or
 * writes the stored value rather than a cached field. Instance creates the single object on first
 * use. The counters need no setup because a missing key reads as 0.
 */
using Game.GameActions.UpdateActions;
using UnityEngine;

namespace General
{
    /// <summary>
    /// Single lazily created instance holding the player's lifetime totals in PlayerPrefs.
    /// </summary>
    public class StatsManager
    {
        private static StatsManager instance;

        public static StatsManager Instance
        {
            get { return instance ?? (instance = new StatsManager()); }
        }

        /// <summary>
        /// Each counter reads and writes PlayerPrefs directly, so any number of readers agree. A
        /// key that was never written gives 0.
        /// </summary>
        public int MoneyEarned
        {
            get { return PlayerPrefs.GetInt("stats_money_earned", 0); }
            set { PlayerPrefs.SetInt("stats_money_earned", value); }
        }

        public int EnemyKilled
        {
            get { return PlayerPrefs.GetInt("stats_enemy_killed", 0); }
            set { PlayerPrefs.SetInt("stats_enemy_killed", value); }
        }

        public int Deaths
        {
            get { return PlayerPrefs.GetInt("stats_deaths", 0); }
            set { PlayerPrefs.SetInt("stats_deaths", value); }
        }

        /// <summary>
        /// The stored key is "stats_ships_buyed", which does not match the property name.
        /// </summary>
        public int ShipsByed
        {
            get { return PlayerPrefs.GetInt("stats_ships_buyed", 0); }
            set { PlayerPrefs.SetInt("stats_ships_buyed", value); }
        }

        public int UpgradesBuyed
        {
            get { return PlayerPrefs.GetInt("stats_upgrades_buyed", 0); }
            set { PlayerPrefs.SetInt("stats_upgrades_buyed", value); }
        }

        /// <summary>
        /// Counts one more completion of the boss type, under a key such as "stats_boss_Skull".
        /// </summary>
        public void CompleteBoss(EBossType bossType)
        {
            // The enum formats by name, so EBossType.Red becomes "stats_boss_Red" and None becomes
            // "stats_boss_None".
            string key = string.Format("stats_boss_{0}", bossType);
            // A missing key reads as 0, so the first completion stores 1.
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + 1);
        }
    }
}
