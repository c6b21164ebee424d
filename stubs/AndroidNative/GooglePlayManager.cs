// Stand-in for the Android Native plug-in's Google Play player: the signed-in player is named by the setting
// TANKS_PLAYER_NAME, else the OS user name.
using System;
using SA.Common.Pattern;

public class GooglePlayManager : Singleton<GooglePlayManager>
{
    public GooglePlayerTemplate player
    {
        get
        {
            GooglePlayerTemplate result = new GooglePlayerTemplate();
            result.name = Environment.GetEnvironmentVariable("TANKS_PLAYER_NAME");
            if (string.IsNullOrEmpty(result.name))
            {
                result.name = Environment.UserName;
            }
            return result;
        }
    }
}

public class GooglePlayerTemplate
{
    public string name;
}
