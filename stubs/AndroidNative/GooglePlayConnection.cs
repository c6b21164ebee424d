// Stand-in for the Android Native plug-in's Google Play sign-in. There is no Google Play here: Connect signs the
// player of GooglePlayManager in at once and Disconnect signs out.
using System;
using SA.Common.Pattern;
using UnityEngine;

public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };

    public static GPConnectionState State { get; private set; }

    static GooglePlayConnection()
    {
        Engine.OnReset += delegate
        {
            State = GPConnectionState.STATE_DISCONNECTED;
            ActionConnectionResultReceived = delegate { };
        };
    }

    public void Connect()
    {
        State = GPConnectionState.STATE_CONNECTED;
        ActionConnectionResultReceived(new GooglePlayConnectionResult());
    }

    public void Disconnect()
    {
        State = GPConnectionState.STATE_DISCONNECTED;
    }
}

public enum GPConnectionState
{
    STATE_DISCONNECTED,
    STATE_CONNECTED
}

public class GooglePlayConnectionResult
{
    // Google's connection result code: 0 is success.
    public int code;
    public bool HasResolution;

    public bool IsSuccess
    {
        get { return code == 0; }
    }
}
