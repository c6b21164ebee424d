// Stand-in for the Android Native plug-in's Google Play saved games (the cloud save): a snapshot is a file in the
// cloud folder, the setting TANKS_CLOUD_PATH (default: a "cloud" folder beside Application.persistentDataPath).
// It raises no conflicts itself.
using System;
using System.IO;
using SA.Common.Pattern;
using UnityEngine;

public class GooglePlaySavedGamesManager : Singleton<GooglePlaySavedGamesManager>
{
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded = delegate { };
    public static event Action<GP_SnapshotConflict> ActionConflict = delegate { };

    static GooglePlaySavedGamesManager()
    {
        Engine.OnReset += delegate
        {
            ActionGameSaveLoaded = delegate { };
            ActionConflict = delegate { };
        };
    }

    internal static string GetPath(string name)
    {
        string folder = Environment.GetEnvironmentVariable("TANKS_CLOUD_PATH");
        if (string.IsNullOrEmpty(folder))
        {
            folder = Path.Combine(Application.persistentDataPath, "..", "cloud");
        }
        Directory.CreateDirectory(folder);
        return Path.Combine(folder, name);
    }

    public void LoadSpanshotByName(string name)
    {
        GP_SpanshotLoadResult result = new GP_SpanshotLoadResult();
        if (File.Exists(GetPath(name)))
        {
            result.IsSucceeded = true;
            result.Snapshot = new GP_Snapshot();
            result.Snapshot.bytes = File.ReadAllBytes(GetPath(name));
        }
        ActionGameSaveLoaded(result);
    }

    public void CreateNewSnapshot(string name, string description, Texture2D coverImage, byte[] bytes, long playedTime)
    {
        // Only the bytes are kept here, and the description, cover image and played time are
        // dropped, whereas the plug-in stores them as the snapshot's metadata on Google Play.
        File.WriteAllBytes(GetPath(name), bytes);
    }
}

public class GP_SpanshotLoadResult
{
    public bool IsSucceeded;
    public GP_Snapshot Snapshot;
}

public class GP_Snapshot
{
    public byte[] bytes;
}

public class GP_SnapshotConflict
{
    private string mName;
    public GP_Snapshot Snapshot;
    public GP_Snapshot ConflictingSnapshot;

    public GP_SnapshotConflict(string name, GP_Snapshot snapshot, GP_Snapshot conflictingSnapshot)
    {
        mName = name;
        Snapshot = snapshot;
        ConflictingSnapshot = conflictingSnapshot;
    }

    public void Resolve(GP_Snapshot snapshot)
    {
        File.WriteAllBytes(GooglePlaySavedGamesManager.GetPath(mName), snapshot.bytes);
    }
}
