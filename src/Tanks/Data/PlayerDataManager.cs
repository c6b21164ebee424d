/*
 * Parses the saved objective string in two ways. GetLevelData collects the flags of one level into
 * a LevelData. GetTotalMedalCount counts every achieved flag across all levels.
 */
using Tanks.Utilities;

namespace Tanks.Data
{
    /// <summary>
    /// The player's level progress. The objective flags of all levels are one saved string,
    /// "&lt;levelId&gt;:&lt;flags&gt;;..." with a 1 (achieved) or 0 per objective; e.g. "1:10;2:111".
    /// </summary>
    public class PlayerDataManager : PersistentSingleton<PlayerDataManager>
    {
        private const string s_ObjectivesKey = "LevelObjectives";

        public LevelData GetLevelData(string id)
        {
            LevelData data = new LevelData();
            foreach (string level in SavedData.Instance.GetString(s_ObjectivesKey).Split(';'))
            {
                string[] parts = level.Split(':');
                // Entries without exactly one colon are skipped. An id that appears twice appends
                // both flag runs, and an unknown id gives an empty list. For example, "1:10;2:111"
                // with id "2" gives true, true, true.
                if (parts.Length == 2 && parts[0] == id)
                {
                    foreach (char flag in parts[1])
                    {
                        // Any character other than '1' counts as not achieved.
                        data.objectivesAchieved.Add(flag == '1');
                    }
                }
            }
            return data;
        }

        public int GetTotalMedalCount()
        {
            int medals = 0;
            foreach (string level in SavedData.Instance.GetString(s_ObjectivesKey).Split(';'))
            {
                // Takes everything after the first colon of every entry, whatever its id. An entry
                // with no colon is counted whole, because IndexOf gives -1 and +1 starts at 0.
                // "1:10;2:111" gives 4.
                foreach (char flag in level.Substring(level.IndexOf(':') + 1))
                {
                    if (flag == '1')
                    {
                        medals++;
                    }
                }
            }
            return medals;
        }
    }
}
