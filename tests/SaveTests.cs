using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : World
{
    [Fact]
    public void SavedValuesAreWrittenOnTheNextFrameAndLoadedByTheNextRun()
    {
        DateTime when = new DateTime(2026, 12, 14, 9, 30, 0);
        SavedData.Instance.SetString("Name", "tank");
        SavedData.Instance.SetInt("Kills", 12);
        SavedData.Instance.SetFloat("Speed", 2.5f);
        SavedData.Instance.SetBool("Muted", true);
        SavedData.Instance.SetDateTime("Opened", when);
        string file = Path.Combine(Application.persistentDataPath, "rtti_routines.dat");
        Assert.False(File.Exists(file));
        Frames(1);
        Assert.True(File.Exists(file));

        Engine.Reset();
        SavedData save = SavedData.Instance;
        Assert.Equal("tank", save.GetString("Name"));
        Assert.Equal(12, save.GetInt("Kills"));
        Assert.Equal(2.5f, save.GetFloat("Speed"));
        Assert.True(save.GetBool("Muted"));
        Assert.Equal(when, save.GetDateTime("Opened"));
        Assert.Equal(SaveKeyType.Float, save.GetCurrentSave().GetKeyType("Speed"));
        Assert.Equal(SaveKeyType.NoKey, save.GetCurrentSave().GetKeyType("Missing"));
        Assert.Equal(7, save.GetInt("Missing", 7));

        save.DeleteKey("Kills");
        Assert.False(save.HasKey("Kills"));
        Assert.True(save.HasKey("Name"));
        save.DeleteAll();
        Assert.False(save.HasKey("Name"));
        Assert.False(save.GetCurrentSave().DeleteKey("Name"));
    }

    [Fact]
    public void AnUnchangedValueDoesNotMarkTheSaveChanged()
    {
        Save save = new Save();
        save.SetInt("Kills", 3);
        save.Validate();
        save.SetInt("Kills", 3);
        Assert.False(save.Changed());
        save.SetInt("Kills", 4);
        Assert.True(save.Changed());
        Assert.Equal(4, new Save(save.Serialize()).GetInt("Kills"));
    }
}
