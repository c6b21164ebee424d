/*
 * Connects to Google Play Games when the scene starts and links that connection to the cloud save.
 * Start initializes SavedData before subscribing to its cloud-load event, then connects unless a
 * native value differs from runtime data entry 6; the buttons can still connect or disconnect by
 * hand. A successful connection notifies SavedData and shows the player's Play name, a failure
 * shows the error code, and a finished cloud load reloads build index 0.
 */
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GooglePlayServicesManager : MonoBehaviour
{
    private void Start()
    {
        SavedData.Init();

        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
        SavedData.Instance.OnCloudLoaded += OnCloudGameLoaded;
        // A mismatch skips only the automatic connect; both handlers stay subscribed, so a manual
        // connect is still handled.
        if (FenneRoNative.GetFuncA() != RuntimeData.Instance.GetData(6))
        {
            return;
        }
        Singleton<GooglePlayConnection>.Instance.Connect();
    }

    private void OnDestroy()
    {
        // The connection and the save outlive this scene's manager: the next one subscribes anew.
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        SavedData.Instance.OnCloudLoaded -= OnCloudGameLoaded;
    }
    
    public void OnConnectButtonTrigered()
    {
        Singleton<GooglePlayConnection>.Instance.Connect();
    }
    
    public void OnDisconnectButtonTrigered()
    {
        Singleton<GooglePlayConnection>.Instance.Disconnect();
    }
    
    public bool IsConnected()
    {
        return GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED;
    }
    
    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if (result.IsSuccess)
        {
            Debug.Log("ActionConnectionResultReceived: Connected");
            // SavedData is notified first, and only then is the name copied from the Play player
            // into the scene's PlayerName.
            SavedData.Instance.OnGPSConnected();
            PlayerName playerName = FindObjectOfType<PlayerName>();
            
            GooglePlayerTemplate player = Singleton<GooglePlayManager>.Instance.player;
            playerName.SetName(player.name);
        }
        else
        {
            MainMenuUiMessageBox.Instance.ShowMessageBox(I2.Loc.ScriptLocalization.Get("Warning"), I2.Loc.ScriptLocalization.Get("GPSConnectionFailed") + " " + result.code, MainMenuUiMessageBoxType.Message, null, null, true);
            Debug.LogError("GPS Connect Failed " + result.code + " / " + result.HasResolution + " / " + result.IsSuccess + " / " + result.ToString());
        }
    }
    
    private void OnCloudGameLoaded()
    {
        SceneManager.LoadScene(0);
    }
}
