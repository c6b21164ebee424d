/*
 * The part of TankColorLibrary holding the colour definitions set in the inspector.
 */
using UnityEngine;

namespace Tanks.Data
{
    public partial class TankColorLibrary
    {
        [SerializeField]
        private TankColorDefinition[] m_TankColors;
    }
}
