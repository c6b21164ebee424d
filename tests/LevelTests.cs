using System.Collections.Generic;
using Tanks.Data;
using Tanks.Map;
using Tanks.Rules.SinglePlayer.Objectives;
using Tanks.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : World
{
    readonly LevelSelect mLevelSelect;

    public LevelTests()
    {
        mLevelSelect = new GameObject("LevelSelect").AddComponent<LevelSelect>();
        // The scene holds the PlayerDataManager: the tiles read its s_Instance.
        PlayerDataManager manager = PlayerDataManager.Instance;
    }

    // A tile as the level-select screen sets it up; the save holds "<id>:<flags>;..." as input.
    LevelUiItem Tile(int number, int medalsRequired)
    {
        LevelUiItem tile = Load<LevelUiItem>("UI/LevelUiItem");
        tile.Setup(number, mLevelSelect, new SinglePlayerMapDetails { id = number.ToString(), medalCountRequired = medalsRequired });
        return tile;
    }

    static bool Shows(LevelUiItem tile, string field)
    {
        return Get<Component>(tile, field).gameObject.activeSelf;
    }

    [Fact]
    public void TileShowsItsNumberAndSelection()
    {
        LevelUiItem first = Tile(1, 0);
        LevelUiItem second = Tile(2, 0);
        Frames(2);
        Text number = Get<Text>(first, "mLevelText");
        Assert.Equal("1", number.text);
        Assert.Equal(MapWorldMethods.GetWorldColor(MapWorld.Desert), number.color);
        Assert.True(Shows(first, "mSelectedGroup"));
        Assert.False(Shows(second, "mSelectedGroup"));
        List<string> told = Get<Animator>(first, "mAnimator").told;
        Assert.Equal(new[] { "SetBool Selected True" }, told);

        second.OnTriggered();
        Frames(2);
        Assert.Equal(1, mLevelSelect.GetCurrentSelectedIndex());
        Assert.False(Shows(first, "mSelectedGroup"));
        Assert.True(Shows(second, "mSelectedGroup"));
        Assert.Equal(new[] { "SetBool Selected True", "SetBool Selected False" }, told);
        Assert.Equal(new[] { "SetBool Selected True" }, Get<Animator>(second, "mAnimator").told);
        Assert.DoesNotContain("EXCEPTION", Log);
    }

    [Fact]
    public void TileLocksAboveTheTotalMedals()
    {
        SavedData.Instance.SetString("LevelObjectives", "1:11;2:01");
        LevelUiItem locked = Tile(1, 4);
        LevelUiItem open = Tile(2, 3);
        Frames(1);
        Assert.True(Shows(locked, "mLockedGroup"));
        Assert.False(Shows(locked, "mLevelText"));
        Assert.False(Shows(locked, "mReachedGroup"));
        Assert.False(Shows(open, "mLockedGroup"));
        Assert.True(Shows(open, "mLevelText"));
    }

    [Theory]
    [InlineData("3:111", true)]
    [InlineData("3:101", false)]
    [InlineData("4:1", false)]
    public void TileIsReachedWhenEveryObjectiveIsAchieved(string objectives, bool reached)
    {
        SavedData.Instance.SetString("LevelObjectives", objectives);
        LevelUiItem tile = Tile(3, 0);
        Frames(1);
        Assert.Equal(reached, Shows(tile, "mReachedGroup"));
    }

    [Fact]
    public void ObjectiveRowShowsIndexTextAndColour()
    {
        LevelUiObjective row = Load<LevelUiObjective>("UI/LevelUiObjective");
        Objective objective = new GameObject("Objective").AddComponent<Objective>();
        objective.objectiveDescription = "Destroy the base";
        objective.isPrimaryObjective = true;
        row.Setup(objective, 1);
        Text index = Get<Text>(row, "mObjectiveIndexText");
        Text text = Get<Text>(row, "mObjectiveText");
        Assert.Equal("1", index.text);
        Assert.Equal("Destroy the base", text.text);
        Assert.Equal(new Color(1, 0.7f, 0, 1), text.color);

        row.ReplaceText("Destroyed 1/2");
        Assert.Equal("Destroyed 1/2", text.text);
        Assert.Equal(new Color(1, 0.7f, 0, 1), text.color);
        Assert.Equal("1", index.text);

        objective.isPrimaryObjective = false;
        row.Setup(objective, 2);
        Assert.Equal(Color.white, text.color);
    }
}
