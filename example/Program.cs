/*
 * Drives the main menu scene from a console entry point: it instantiates the scene's prefabs and
 * manager objects, steps frames of FRAME seconds through Engine, and prints what a player would
 * see. Main opens the free chest when the saved state allows it and waits frame by frame for the
 * reel's prize widget. Otherwise it shows that chest's reel without spinning. It ends by pressing
 * Escape and printing the quit flag and the save file's path.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for the main menu: places the scene's objects, runs frames of 1/60 s, and acts as the player.
/// </summary>
public static class Program
{
    const float FRAME = 1f / 60f;

    public static void Main()
    {
        // The views of the main menu scene, then its script objects.
        MainMenuUiMessageBox messageBox = Place<MainMenuUiMessageBox>("UI/MainMenuUiMessageBox");
        Place<PlayerName>("UI/PlayerName");
        Place<MainMenuUiTransferManager>("UI/MainMenuUiTransferManager");
        ChestsPage chestsPage = Place<ChestsPage>("UI/ChestsPage");
        new GameObject("GooglePlayServicesManager").AddComponent<GooglePlayServicesManager>();
        new GameObject("Check").AddComponent<Check>();
        new GameObject("BillingManager").AddComponent<BillingManager>();
        Engine.Frame(FRAME);

        Say("Balances: " + Balances());
        Say("Message box: " + Texts(messageBox));

        ChestReference chest = Chests.Instance.GetChestReference("ChestFree");
        if (chest.PossibleToOpenNow())
        {
            Say("Opening " + chest.GetName());
            chestsPage.LoadReel(chest);
            int frames = 0;
            // Steps frames until a prize widget exists, capped at 60 × 60 = 3600 frames, which is
            // one minute of game time at FRAME.
            while (UnityEngine.Object.FindObjectOfType<ChestRewardWidget>() == null && frames < 60 * 60)
            {
                Engine.Frame(FRAME);
                frames++;
            }
            Say("The reel stopped after " + frames + " frames. Prize: " + Texts(UnityEngine.Object.FindObjectOfType<ChestRewardWidget>()));
            Say("Balances: " + Balances());
        }
        else
        {
            // The player looks at the chest's reel without spinning.
            chestsPage.GetPage().LoadReel(chest);
            chestsPage.GetPage().gameObject.SetActive(true);
            Engine.Frame(FRAME);
        }
        // The spin button is looked up by its object name under the chests page. The time left is
        // formatted as hours:minutes:seconds, with the colons escaped for TimeSpan formatting.
        Say(chest.GetName() + " spin button interactable: " + Find<Button>(chestsPage, "mSpinButton").interactable + " (time left " + chest.GetRemainedTime().ToString(@"hh\:mm\:ss") + ")");

        Say("Pressing Escape: the APK check reads it");
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame(FRAME);
        Say("Quit: " + Engine.HasQuit + ", save: " + Path.Combine(Application.persistentDataPath, "rtti_routines.dat"));
    }

    static T Place<T>(string path) where T : UnityEngine.Object
    {
        // Loads the asset at the Resources path and returns a clone of it, so the loaded asset
        // itself is not the object that gets placed.
        return UnityEngine.Object.Instantiate(Resources.Load<T>(path));
    }

    static void Say(string line)
    {
        Console.WriteLine("> " + line);
    }

    static string Balances()
    {
        string text = "bonus " + ChestBonus.Bonus();
        // Enum.GetValues yields the currencies in declaration order, HARD through FREE, and each
        // balance is read from its Currency.
        foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
        {
            text += ", " + type + " " + CurrencyBehaviour.Instance.GetCurency(type).Value;
        }
        return text;
    }

    // What the view shows: the texts of its active objects.
    static string Texts(Component view)
    {
        string shown = string.Empty;
        // Empty texts are left out, and each other text is wrapped in brackets with a trailing
        // space, e.g. "[Gold] [x100] ".
        foreach (Text text in view.GetComponentsInChildren<Text>())
        {
            if (text.text != string.Empty)
            {
                shown += "[" + text.text + "] ";
            }
        }
        return shown;
    }

    /// <summary>
    /// Returns the first active component of type T under the view whose object name matches
    /// exactly, or null when none does.
    /// </summary>
    static T Find<T>(Component view, string name) where T : Component
    {
        foreach (T found in view.GetComponentsInChildren<T>())
        {
            if (found.name == name)
            {
                return found;
            }
        }
        return null;
    }
}
