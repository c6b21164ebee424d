using Tanks.Utilities;
using UnityEngine;

namespace Tanks.Data
{
    public class TankLibrary : PersistentSingleton<TankLibrary>
    {
        [SerializeField]
        private TankTypeDefinition[] m_TankDefinitions;

        /// <summary>
        /// The first tank with the id, as a boxed copy, or null.
        /// </summary>
        public ICustomizationItems GetTankById(string id)
        {
            for (int i = 0; i < m_TankDefinitions.Length; i++)
            {
                if (m_TankDefinitions[i].id == id)
                {
                    return m_TankDefinitions[i];
                }
            }
            return null;
        }
    }
}
