/*
 * Singleton lookup over the m_TankColors array that finds color definitions by index, by id or by
 * a matching definition, and hands out a fresh list of them as ICustomizationItems. Awake logs a
 * warning when the array is empty.
 */
using System.Collections.Generic;
using Tanks.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tanks.Data
{
	public partial class TankColorLibrary : PersistentSingleton<TankColorLibrary>
	{
		private List<TankColorDefinition> m_TempList = new List<TankColorDefinition>();
		
		protected override void Awake()
		{
			base.Awake();

			if (m_TankColors.Length == 0)
			{
				Debug.Log("<color=red>WARNING: No tank decorations have been defined in the Decorations Library!</color>");
			}
		}

		public TankColorDefinition GetColorForIndex(int index)
		{
			// The check only logs; an index at or past Length, or a negative one, still throws on
			// the array access below.
			if (index >= m_TankColors.Length)
			{
				Debug.Log("<color=red>WARNING: Requested index exceeds Decorations Library bounds!</color>");
			}

			return m_TankColors[index];
		}

		public ICustomizationItems GetColorById(string id)
		{
			ICustomizationItems items = null;
			// Returns the first entry whose id equals the argument, or null when none does.
			for (int i = 0; i < m_TankColors.Length; i++)
			{
				ICustomizationItems itemI = m_TankColors[i];
				if (itemI.GetId() == id)
				{
					items = itemI;
					break;
				}
			}
			
			return items;
		}

		public int GetIndexForColor(TankColorDefinition item)
		{
			for (int i = 0; i < m_TankColors.Length; i++)
			{
				if (m_TankColors[i].id == item.id)
				{
					return i;
				}
			}

			return -1;
		}

		public List<ICustomizationItems> GetColorsInterface()
		{
			List<ICustomizationItems> tmpList = new List<ICustomizationItems>();
			int size = m_TankColors.Length;
			for (int i = 0; i < size; i++)
			{
				tmpList.Add(m_TankColors[i]);
			}

			return tmpList;
		}

		public int GetNumberOfDefinitions()
		{
			return m_TankColors.Length;
		}
	}
}
