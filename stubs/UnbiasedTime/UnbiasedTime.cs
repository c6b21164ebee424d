// Stand-in for the Unbiased Time plug-in (a cheat-proof clock): here it is the device clock.
using System;
using UnityEngine;

public class UnbiasedTime : MonoBehaviour
{
    private static UnbiasedTime sInstance;

    public static UnbiasedTime Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new GameObject("UnbiasedTime").AddComponent<UnbiasedTime>();
            }
            return sInstance;
        }
    }

    public DateTime Now()
    {
        return DateTime.Now;
    }
}
