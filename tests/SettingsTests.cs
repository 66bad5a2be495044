/*
 * Tests how the settings manager turns comma-separated weight strings from the remote manager into
 * counts, fractions of 100 and weighted lists of type ids, and how it draws from those lists. The
 * constructor builds the battle royale scene without stepping it, so Init runs only where a test
 * calls scene.Step. Level swaps in a list of level strings and applies one level directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class SettingsTests : SceneTests
{
    public SettingsTests()
    {
        scene = ArenaScene.Build(GameManager.GameMode.BattleRoyale);
    }

    void Level(int level, params string[] levels)
    {
        Remote.difficultyPercentages = levels.ToList();
        Settings.SetCurrentDifficultyLevelSettings(level);
    }

    [Fact]
    public void InitSetsTheOpponentCountAndReadsLevelOne()
    {
        Remote.difficultyPercentages[0] = "10,20,30,40";
        Settings.oponnentCount = 3;
        scene.Step();
        Assert.Equal((3, 4), (Game.playerCount, Players.players.Count));
        Assert.Equal((10, 20, 30, 40), (Settings.defaultCount, Settings.aggresiveCount, Settings.aggresive2Count, Settings.centerCount));
        // Each weight is read as a share of 100, so a center weight of 40 gives 0.4.
        Assert.Equal(0.4f, Settings.centerPercentage);
        // Level 1 read the first string while level 0 makes Init throw, so levels count from 1.
        Progress.difficultyLevel = 0;
        Assert.Throws<ArgumentOutOfRangeException>(() => Settings.Init());
    }

    [Fact]
    public void DifficultyLevelFillsCountsFractionsAndTheWeightedList()
    {
        Level(1, "10,20,30,40", "x,5");
        Level(2, "10,20,30,40", "x,5");
        // The unparsable entry weighs 0, and slots past the shorter level keep none of the earlier values.
        Assert.Equal((0, 5, 0, 0), (Settings.defaultCount, Settings.aggresiveCount, Settings.aggresive2Count, Settings.centerCount));
        Assert.Equal((0f, 0.05f, 0f), (Settings.defaultPercentage, Settings.aggresivePercentage, Settings.aggresive2Percentage));
        // The weighted list holds each type id once per unit of weight, so weight 5 for id 1 gives
        // five 1s.
        Assert.Equal(Enumerable.Repeat(1, 5), Settings.percentagesList);
    }

    [Fact]
    public void RemoteParametersSetTheFlagsAndBothLists()
    {
        Remote.arenaPartsPercentages = "1,2";
        Remote.promoRatioList = "x,3";
        Settings.SetRemoteParameters(true, false, true, 2f, 3f, 7, false, false);
        // Arena weights 1,2 give id 0 once and id 1 twice; the unparsable promo weight gives id 0
        // no entries and id 1 gets three.
        Assert.Equal(new[] { 0, 1, 1 }, Settings.arenaPartsPercentagesList);
        Assert.Equal(new[] { 1, 1, 1 }, Settings.promoPercentages);
        Assert.True(Settings.shrinkArena && !Settings.rageOn && Settings.physicsChange && !Settings.normalModeRevive && !Settings.joystickOn);
        Assert.Equal((2f, 3f, 7), (Settings.rageSpeed, Settings.rageForce, Settings.rageHapticHash));
    }

    [Fact]
    public void DrawsFollowTheWeights()
    {
        Level(1, "0,0,9,0");
        Remote.arenaPartsPercentages = "0,4";
        Remote.promoRatioList = "0,0,9";
        Settings.SetRemoteParameters(true, true, false, 1f, 1f, 0, true, true);
        // With one non-zero weight per list each draw has a single outcome: AI type 2, arena id 1
        // and promo id 2.
        Assert.Equal((2, 1, 2), (Settings.GetRandomAITYPE(), Settings.GetRandomArenaPartsOnOff(), Settings.GetPromoPartsPercentages()));
        Remote.arenaPartsPercentages = "";
        Remote.promoRatioList = "";
        Settings.SetRemoteParameters(true, true, false, 1f, 1f, 0, true, true);
        Assert.Equal(0, Settings.GetPromoPartsPercentages());
        // An empty promo list draws 0, but an empty arena list throws.
        Assert.Throws<ArgumentOutOfRangeException>(() => Settings.GetRandomArenaPartsOnOff());
    }

    [Fact]
    public void ValueSetByIdRefreshesTheFieldsAndTheList()
    {
        Level(1, "1,0,0,0");
        Settings.SetDictionaryValueWithID(3, 2);
        // Default weight 1 and center weight 2 give the list {0, 3, 3}, and 2 out of 100 gives
        // 0.02.
        Assert.Equal((2, 0.02f), (Settings.GetDictionaryValueWith(3), Settings.centerPercentage));
        Assert.Equal(new[] { 0, 3, 3 }, Settings.percentagesList);
        Assert.Throws<KeyNotFoundException>(() => Settings.GetDictionaryValueWith(4));
    }

    [Fact]
    public void ReorderSortsByFractionAndKeepsTies()
    {
        Level(1, "30,10,30,5");
        Settings.ReOrderList();
        // Fractions 0.3, 0.1, 0.3 and 0.05 sort ascending to ids 3 and 1, then 0 before 2, so the
        // tie keeps its input order.
        Assert.Equal(new[] { 3, 1, 0, 2 }, Settings.orderedDictionary.Keys);
    }
}
