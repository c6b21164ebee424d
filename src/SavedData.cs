/*
 * Keeps one persistent Save for the game, mirrors it to a local file and to Google Play saved
 * games, and passes typed get and set calls through to it. Init creates the object, hooks the
 * snapshot-loaded and conflict events and loads the local file. Update then writes locally and to
 * the cloud whenever the save reports a change. Cloud writes stay blocked until a snapshot load
 * result arrives after OnGPSConnected, are throttled to one per interval, and are retried from
 * Update while denied. Loaded and conflicting snapshots are settled by keeping the save with the
 * larger in-game elapsed time.
 */
using UnityEngine;
using System;
using System.IO;
using SA.Common.Pattern;


public class SavedData : MonoBehaviour {


    /// <summary>
    /// Raised only when a cloud snapshot replaces the current save; the empty lambda means Invoke
    /// never meets a null delegate.
    /// </summary>
    public event Action OnCloudLoaded = () => { };

    private static SavedData sInstance;
    /// <summary>
    /// Minimum seconds of Time.time between two cloud snapshots, used both for throttling and for
    /// the retry check in Update.
    /// </summary>
    private const float sCloudSaveInterval = 2.0f;

    private const string sLocalSaveFile = "rtti_routines.dat";

    private float		mLastCloudSaveTime;			//(in real time)
    /// <summary>
    /// True when the last SaveToCloud call did not send, so Update retries once the interval has
    /// passed.
    /// </summary>
    private bool		mLastCloudSaveDenied;
    private bool		mAutoSaving = true;
    /// <summary>
    /// False until ActionGameSaveLoaded runs after a connect, so no snapshot is written before the
    /// load result of the current connection is in.
    /// </summary>
    private bool		mCloudSaveResultKnown;
    /// <summary>
    /// Set on application pause and cleared only by OnGPSConnected.
    /// </summary>
    private bool		mCloudSaveDenied;

    private Save 		mCurrentSave;

    private static string		sInGameTimeElapsedKey = SaveKeys.GetInGameTimeElapsedKey();

    /// <summary>
    /// Unscaled seconds gathered on frames where nothing changed, added to the elapsed-time key at
    /// the next save.
    /// </summary>
    private float		mUnsavedTime = 0.0f;
    private Texture2D	mScreenShotTexture;


    #region [Singleton pattern]

    public static SavedData Instance
    {
        get
        {
            Init();
            return sInstance;
        }
    }

    public static void Init()
    {
        // mCurrentSave is set to an empty save before LoadLocal, so it stays empty when no local
        // file exists. LoadLocal replaces it only after Deserialize returns.
        if( sInstance == null ) {
            var saveDataObj = new GameObject(typeof(SavedData).Name);

            sInstance = saveDataObj.AddComponent<SavedData>();

            DontDestroyOnLoad(saveDataObj);

            GooglePlaySavedGamesManager.ActionGameSaveLoaded += sInstance.ActionGameSaveLoaded;
            GooglePlaySavedGamesManager.ActionConflict += sInstance.ActionConflict;

            // A 1x1 Alpha8 texture, passed as the snapshot image with every cloud save.
            sInstance.mScreenShotTexture = new Texture2D(1, 1, TextureFormat.Alpha8, false);
            sInstance.mCurrentSave = new Save();

            sInstance.LoadLocal ();
        }
    }
    #endregion

    public Save GetCurrentSave()
    {
        return mCurrentSave;
    }

    public void DeleteAll()
    {
		mCurrentSave.DeleteAll ();
    }

    public void DeleteKey(string key)
    {
		mCurrentSave.DeleteKey (key);
    }

	public bool HasKey(string key)
	{
		return mCurrentSave.HasKey (key);
	}

    public void SetString(string key, string value)
    {
        mCurrentSave.SetString (key, value);
    }

    public string GetString(string key, string defaultValue = "")
    {
        return mCurrentSave.GetString (key, defaultValue);
    }

    public void SetInt(string key, int value)
    {
        mCurrentSave.SetInt (key, value);
    }
    /// <summary>
    /// Returns the stored int, or the default value if the given key doesn't exist
    /// </summary>
    /// <returns>The int.</returns>
    /// <param name="key">Key.</param>
    /// <param name="defaultValue">Default value</param>
    public int GetInt(string key, int defaultValue = 0)
    {
        return mCurrentSave.GetInt (key, defaultValue);
    }

    public void SetFloat(string key, float value)
    {
        mCurrentSave.SetFloat (key, value);
    }

    public float GetFloat(string key, float defaultValue = 0.0f)
    {
        return mCurrentSave.GetFloat (key, defaultValue);
    }

    public void SetBool(string key, bool value)
    {
        mCurrentSave.SetBool (key, value);
    }

    public bool GetBool(string key, bool defaultValue = false)
    {
        return mCurrentSave.GetBool (key, defaultValue);
    }

    public void SetDateTime(string key, DateTime value)
    {
        mCurrentSave.SetDateTime (key, value);
    }

    public DateTime GetDateTime(string key, DateTime defaultValue = new DateTime())
    {
        return mCurrentSave.GetDateTime (key, defaultValue);
    }


    #region [Unity methods]

    void Update()
    {
        // SetFloat runs before Validate because it marks the save changed itself; clearing
        // afterwards keeps the elapsed-time write from causing another save next frame. A stored
        // 100.0 with mUnsavedTime 3.5 becomes 103.5. The delta of the saving frame is not added.
        if( mAutoSaving && mCurrentSave.Changed() )
        {
            mCurrentSave.SetFloat(sInGameTimeElapsedKey, mCurrentSave.GetFloat(sInGameTimeElapsedKey) + mUnsavedTime);

            mCurrentSave.Validate();

            SaveLocal();
            SaveToCloud();

            mUnsavedTime = 0.0f;
        }
        else
        {
            mUnsavedTime += Time.unscaledDeltaTime;
        }

        // A denied cloud save is retried here even when nothing changed, once more than
        // sCloudSaveInterval has passed since the last sent snapshot.
        if( mAutoSaving && mLastCloudSaveDenied && (Time.time - mLastCloudSaveTime > sCloudSaveInterval) ) {
            SaveToCloud();
        }
    }

    void OnApplicationPause(bool paused)
    {
        SaveLocal();

        // Blocks cloud saves from here on, on pause and on resume alike, until the next
        // OnGPSConnected.
        mCloudSaveDenied = true;
    }

    void OnApplicationQuit()
    {
        SaveLocal();
    }

    #endregion

    #region [Google PlayMakerSaving API]

    public void OnGPSConnected()
    {
        // Both flags are reset so cloud saves wait for the result of this load.
        mCloudSaveResultKnown = false;
        mCloudSaveDenied = false;

        Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName( GetPlayerSaveName() );
    }

    /// <summary>
    /// Stop/Resume auto-saving. Normally you don't need to call this, this is for special occasions.
    /// </summary>
    public void SetAutoSaving(bool state)
    {
        mAutoSaving = state;
    }

    #endregion

    private string GetPlayerSaveName()
    {
        return "save_v1";
    }

    /// <summary>
    /// Loads the data from local storage.
    /// </summary>
    private void LoadLocal()
    {
    	Debug.Log("SavedData::LoadLocal");

        var save = new Save ();
        var folderStr = FenneRoNative.GetDirectory("storage");

        // The directory from FenneRoNative is tried first and persistentDataPath second, the same
        // two places SaveLocal writes to.
        if (File.Exists(folderStr + "/" + sLocalSaveFile))
        {
            using (FileStream stream = File.Open(folderStr + "/" + sLocalSaveFile, FileMode.Open))
            {
                byte[] byteArray = new byte[stream.Length];
                stream.Read(byteArray, 0, (int)stream.Length);

                save.Deserialize (byteArray);
                mCurrentSave = save;
            }
        }
        else if (File.Exists(Application.persistentDataPath + "/" + sLocalSaveFile))
        {
            using (FileStream stream = File.Open(Application.persistentDataPath + "/" + sLocalSaveFile, FileMode.Open))
            {
                byte[] byteArray = new byte[stream.Length];
                stream.Read(byteArray, 0, (int)stream.Length);

                save.Deserialize (byteArray);
                mCurrentSave = save;
            }
        }
    }

    /// <summary>
    /// Saves the data to local storage.
    /// </summary>
    private void SaveLocal()
    {
    	Debug.Log("SavedData::SaveLocal");

    	// An exception from serializing, the directory lookup or the file write is caught here and
    	// not rethrown, so Update, pause and quit carry on without the local copy.
    	try
    	{
		    var bArray = mCurrentSave.Serialize ();

		    var folderStr = FenneRoNative.GetDirectory("storage");

		    // An empty directory string selects persistentDataPath; File.Create overwrites any
		    // earlier file.
		    if (folderStr != String.Empty)
		    {
		        using (FileStream stream = File.Create(folderStr + "/" + sLocalSaveFile))
		        {
		            stream.Write(bArray, 0, bArray.Length);
		        }
		    }
		    else
		    {
		        using (FileStream stream = File.Create(Application.persistentDataPath + "/" + sLocalSaveFile))
		        {
		            stream.Write(bArray, 0, bArray.Length);
		        }    		
		    }
    	}
    	catch( Exception )
    	{
    	}
    }

    void SaveToCloud()
    {
        // Each early return sets mLastCloudSaveDenied, so Update keeps retrying until the load
        // result is known, the pause block is lifted and the connection is up.
        if (!mCloudSaveResultKnown || mCloudSaveDenied)
        {
            mLastCloudSaveDenied = true;
            return;
        }

        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            mLastCloudSaveDenied = true;
            return;
        }

        if ( (Time.time - mLastCloudSaveTime) > sCloudSaveInterval )
        {
            Debug.Log("SavedData::SaveToCloud");
            mLastCloudSaveTime = Time.time;
            mLastCloudSaveDenied = false;

            var inGameTime = mCurrentSave.GetFloat(SaveKeys.GetInGameTimeElapsedKey());
            // Played time is sent in milliseconds, truncated by the cast: 103.5 seconds becomes
            // 103500.
            Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot(GetPlayerSaveName(), string.Empty, mScreenShotTexture, mCurrentSave.Serialize(), (long)(inGameTime * 1000));
        }
        else
        {
            mLastCloudSaveDenied = true;
        }
    }

    void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
        // Set even when the load failed, so cloud saving starts and the local save is kept.
        mCloudSaveResultKnown = true;
        if (result.IsSucceeded)
        {
            Save cloudSave = new Save(result.Snapshot.bytes);

            string elapsedKey = SaveKeys.GetInGameTimeElapsedKey();

            // The cloud save replaces the local one only with strictly more elapsed time; on a tie
            // the local save stays.
            if (cloudSave.GetFloat(elapsedKey) > mCurrentSave.GetFloat(elapsedKey))
            {
                mCurrentSave = cloudSave;

                OnCloudLoaded.Invoke();
            }
        }
    }

    void ActionConflict(GP_SnapshotConflict result)
    {
        Save cloudSave = new Save(result.Snapshot.bytes);
        Save localSave = new Save(result.ConflictingSnapshot.bytes);

        string elapsedKey = SaveKeys.GetInGameTimeElapsedKey();

        // The save with more elapsed time wins. ConflictingSnapshot's bytes are copied into
        // Snapshot because Resolve is always given Snapshot, and a tie leaves Snapshot as it was.
        if (localSave.GetFloat(elapsedKey) > cloudSave.GetFloat(elapsedKey))
        {
            result.Snapshot.bytes = result.ConflictingSnapshot.bytes;
        }

        result.Resolve(result.Snapshot);
    }
}
