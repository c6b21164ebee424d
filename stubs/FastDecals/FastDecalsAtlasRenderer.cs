// Stand-in for the Fast Decals plug-in's atlas renderer: it draws nothing and keeps the list of decals it was asked to draw.
using System.Collections.Generic;
using UnityEngine;

namespace FastDecals
{
    public class FastDecalsAtlasRenderer : MonoBehaviour
    {
        public static FastDecalsAtlasRenderer Instance;

        public class Decal
        {
            public Vector3 position;
            public float size;
            public int index;
            public Vector3 rotation;
        }

        public List<Decal> drawn = new List<Decal>();

        static FastDecalsAtlasRenderer()
        {
            Engine.OnReset += delegate { Instance = null; };
        }

        private void Awake()
        {
            Instance = this;
        }

        public void DrawDecal(Vector3 position, float size, int index, Vector3 rotation)
        {
            Decal decal = new Decal();
            decal.position = position;
            decal.size = size;
            decal.index = index;
            decal.rotation = rotation;
            drawn.Add(decal);
        }
    }
}
