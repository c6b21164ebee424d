/*
 * Immutable leaderboard entry holding a description, a color and a score. The values are set once
 * by the constructor and exposed only through read-only properties.
 */
using UnityEngine;

namespace Tanks.UI
{
    public class LeaderboardElement
    {
        private readonly string m_Description;
        private readonly Color m_Color;
        private readonly int m_Score;

        public LeaderboardElement(string description, Color color, int score)
        {
            m_Description = description;
            m_Color = color;
            m_Score = score;
        }

        public string description
        {
            get
            {
                return m_Description;
            }
        }

        public Color color
        {
            get
            {
                return m_Color;
            }
        }

        public int score
        {
            get
            {
                return m_Score;
            }
        }
    }
}
