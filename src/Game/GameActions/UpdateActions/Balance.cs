namespace Game.GameActions.UpdateActions
{
    public class StageBalance
    {
        public int WaveCount { get; set; }
        public int WaveTier { get; set; }
        public int EnemyTier { get; set; }
        public int EnemyHp { get; set; }
        public EBossType BossType { get; set; }
        public int BossHp { get; set; }
    }

    /// <summary>
    /// Stage rules that grow with the level; every fifth level has a boss, cycling Skull, Red,
    /// Yellow, Pink and Green.
    /// </summary>
    public class Balance
    {
        public StageBalance GetStageBalance(int level)
        {
            return new StageBalance
            {
                WaveCount = 3 + level / 5,
                WaveTier = 1 + level / 10,
                EnemyTier = 1 + level / 10,
                EnemyHp = 20 + 5 * level,
                // Level 5 gives Skull, 10 Red, ... 25 Green, then 30 Skull again.
                BossType = level % 5 == 0 ? (EBossType) (1 + (level / 5 - 1) % 5) : EBossType.None,
                BossHp = 1000 + 100 * level
            };
        }
    }
}
