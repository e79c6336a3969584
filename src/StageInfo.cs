using System.Collections.Generic;

/// <summary>
/// Stage table row: its waves in order.
/// </summary>
public class StageInfo
{
    public string Id = string.Empty;
    public List<WaveInfo> waveInfos = new List<WaveInfo>();

    /// <summary>
    /// nextKillCount is added to the cumulative kill target when the wave starts.
    /// </summary>
    public class WaveInfo
    {
        public int nextKillCount;
        public List<EnemyInfo> enemyInfos = new List<EnemyInfo>();
    }

    /// <summary>
    /// One enemy kind of a wave: maxCount spawn at the wave start, totalCount is the wave's budget
    /// including respawns. enemyId is unique within a wave.
    /// </summary>
    public class EnemyInfo
    {
        public string enemyId = string.Empty;
        public int level;
        public string tag = string.Empty;
        public int maxCount;
        public int totalCount;
    }
}
