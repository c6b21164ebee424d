/*
 * Objective flags of one level, one bool per objective in saved order.
 */
using System.Collections.Generic;

namespace Tanks.Data
{
    public class LevelData
    {
        public List<bool> objectivesAchieved = new List<bool>();
    }
}
