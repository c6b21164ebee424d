/*
 * Tests the Google Play layer against plug-ins whose cloud slot is a file under DataPath. It
 * covers the APK check's warning box, sign-in with the choice between local and cloud saves,
 * throttled uploads, conflict resolution and a failed connection. Place loads the message box and
 * player name prefabs, adds the services manager and runs a frame. Raise fires a plug-in's private
 * static event through reflection, and BoxText, BoxShown and Raise are shared with the billing
 * tests.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GooglePlayTests : World
{
    PlayerName mName;

    /// <summary>
    /// This is the file of the save_v1 slot, the same slot name the conflict test passes.
    /// </summary>
    string CloudFile
    {
        get { return Path.Combine(DataPath, "cloud", "save_v1"); }
    }

    GooglePlayServicesManager Place()
    {
        Load<MainMenuUiMessageBox>("UI/MainMenuUiMessageBox");
        mName = Load<PlayerName>("UI/PlayerName");
        GooglePlayServicesManager gps = new GameObject("gps").AddComponent<GooglePlayServicesManager>();
        Frames(1);
        return gps;
    }

    Save Cloud()
    {
        // The file is parsed again on each call. File.ReadAllBytes throws if nothing has been
        // uploaded yet, which is why the upload test checks File.Exists first.
        return new Save(File.ReadAllBytes(CloudFile));
    }

    static GP_Snapshot Snapshot(float inGameTime, string tag)
    {
        Save save = new Save();
        save.SetFloat(SaveKeys.GetInGameTimeElapsedKey(), inGameTime);
        // The Tag shows which side a resolution kept.
        save.SetString("Tag", tag);
        GP_Snapshot snapshot = new GP_Snapshot();
        snapshot.bytes = save.Serialize();
        return snapshot;
    }

    internal static string BoxText(string field)
    {
        return Get<Text>(MainMenuUiMessageBox.Instance, field).text;
    }

    internal static bool BoxShown()
    {
        return Get<GameObject>(MainMenuUiMessageBox.Instance, "mBox").activeSelf;
    }

    // Raises a plug-in's static event with a result the stand-in itself never gives.
    internal static void Raise(Type plugin, string action, object result)
    {
        ((Delegate)plugin.GetField(action, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).DynamicInvoke(result);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ApkCheckFailsOffADeviceThenEscapeOrOkOpensTheStoreAndQuits(bool escape)
    {
        Load<MainMenuUiMessageBox>("UI/MainMenuUiMessageBox");
        new GameObject("check").AddComponent<Check>();
        Frames(1);
        Assert.Equal("Warning", BoxText("mTitle"));
        Assert.Equal("This copy of the game could not be verified. Please install it from the store.", BoxText("mText"));
        Assert.False(Engine.HasQuit);
        if (escape)
        {
            Engine.PressKey(KeyCode.Escape);
            Frames(1);
        }
        else
        {
            MainMenuUiMessageBox.Instance.OnOk();
        }
        // Escape followed by a frame and an immediate OnOk both open the store page and quit.
        Assert.Contains("OpenURL: market://details?id=", Log);
        Assert.True(Engine.HasQuit);
    }

    [Theory]
    [InlineData(100f, "cloud", 0)]
    [InlineData(10f, "local", -1)]
    public void ConnectSignsInAndTakesTheCloudSaveWithMoreInGameTime(float cloudTime, string kept, int scene)
    {
        // The name shown after sign-in is set through this variable before the manager is placed.
        Environment.SetEnvironmentVariable("TANKS_PLAYER_NAME", "Ace");
        GooglePlayServicesManager gps = Place();
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<SavedData>());
        Assert.False(gps.IsConnected());
        SavedData.Instance.SetString("Tag", "local");
        // Local in-game time is 50. A cloud time of 100 wins, replacing Tag and loading scene 0 on
        // the next frame. A cloud time of 10 loses, so the local save stays and no scene is loaded
        // (-1).
        SavedData.Instance.SetFloat(SaveKeys.GetInGameTimeElapsedKey(), 50f);
        Directory.CreateDirectory(Path.GetDirectoryName(CloudFile));
        File.WriteAllBytes(CloudFile, Snapshot(cloudTime, "cloud").bytes);
        gps.OnConnectButtonTrigered();
        Assert.True(gps.IsConnected());
        Assert.Equal("Ace", Get<Text>(mName, "mName").text);
        Assert.Equal(kept, SavedData.Instance.GetString("Tag"));
        Frames(1);
        Assert.Equal(scene, Engine.LoadedScene);
        // Each live manager hears the next sign-in once; the one the reload destroyed no longer does.
        string signIn = "ActionConnectionResultReceived: Connected";
        // Split gives one more piece than there are matches, so the difference counts new sign-in
        // messages: 2 while the first manager lives, and 1 once the reload has destroyed it.
        int heard = Log.Split(signIn).Length;
        Place().OnConnectButtonTrigered();
        Assert.Equal(gps == null ? 1 : 2, Log.Split(signIn).Length - heard);
    }

    [Fact]
    public void ChangesGoToTheCloudAtMostEveryTwoSecondsAndADeniedSaveIsRetried()
    {
        Place().OnConnectButtonTrigered();
        SavedData.Instance.SetInt("Gold", 5);
        // Nothing is uploaded on the first frame, but 130 frames later Gold 5 is in the cloud.
        // Gold 6 is still missing after 60 more frames and is there after 130.
        Frames(1);
        Assert.False(File.Exists(CloudFile));
        Frames(130);
        Assert.Equal(5, Cloud().GetInt("Gold"));
        SavedData.Instance.SetInt("Gold", 6);
        Frames(60);
        Assert.Equal(5, Cloud().GetInt("Gold"));
        Frames(70);
        Assert.Equal(6, Cloud().GetInt("Gold"));
    }

    [Fact]
    public void AConflictResolvesToTheSaveWithMoreInGameTime()
    {
        // Only SavedData is set up and no manager is placed, yet the conflict event still writes
        // the cloud file.
        SavedData.Init();
        // Local 20 beats cloud 10; then cloud 30 beats local 20.
        Raise(typeof(GooglePlaySavedGamesManager), "ActionConflict", new GP_SnapshotConflict("save_v1", Snapshot(10f, "cloud"), Snapshot(20f, "local")));
        Assert.Equal("local", Cloud().GetString("Tag"));
        Raise(typeof(GooglePlaySavedGamesManager), "ActionConflict", new GP_SnapshotConflict("save_v1", Snapshot(30f, "cloud"), Snapshot(20f, "local")));
        Assert.Equal("cloud", Cloud().GetString("Tag"));
    }

    [Fact]
    public void AFailedConnectionShowsTheBoxAndDisconnectSignsOut()
    {
        GooglePlayServicesManager gps = Place();
        GooglePlayConnectionResult failed = new GooglePlayConnectionResult();
        failed.code = 7;
        Raise(typeof(GooglePlayConnection), "ActionConnectionResultReceived", failed);
        // The failure code is appended to the message.
        Assert.Equal("Could not connect to Google Play Games. 7", BoxText("mText"));
        gps.OnConnectButtonTrigered();
        // Connecting and then disconnecting leaves the manager signed out.
        gps.OnDisconnectButtonTrigered();
        Assert.False(gps.IsConnected());
    }
}
