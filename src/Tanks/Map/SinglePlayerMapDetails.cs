/*
 * Serializable map entry: its id, required medal count and world.
 */
using System;

namespace Tanks.Map
{
    [Serializable]
    public class SinglePlayerMapDetails
    {
        public string id;
        public int medalCountRequired;
        public MapWorld mapWorld;
    }
}
