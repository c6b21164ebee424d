/*
 * Loads a sprite from Resources at folder followed directly by name, so the folder needs its
 * trailing slash.
 */
using UnityEngine;
public static class SpriteUtilities
{
    public static Sprite LoadSprite(string name, string folder)
    {
        return Resources.Load<Sprite>(folder + name);
    }
}
