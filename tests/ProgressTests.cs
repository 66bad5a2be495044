/*
 * Checks what the progress component returns and saves: coins, XP and level, match statistics,
 * unlocks, last used items, chapter and event wins, and the revive flag. Each test gets its
 * progress from Launch, which rereads the saved preferences file. Values set before one Launch and
 * read after the next one test persistence as well as the arithmetic.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : SceneTests
{
    [Fact]
    public void FirstLaunchHoldsTheDefaultsItSaves()
    {
        ProgressManager p = Launch();
        Assert.Equal((50, 50, 0, 1, 1), (p.GetCoin(), p.GetXP(), p.GetLevel(), p.GetSkinUnlockedCount(), p.GetTrailUnlockedCount()));
        Assert.True(p.GetSkinUnlocked(0) && p.GetTrailUnlocked(0) && !p.GetSpinnerCanRevive());
        Assert.Equal("OG Spinner", p.GetLastUsedSkin());
        // SetCoin adds to the default of 50 rather than replacing it, so 50 + 10 saves 60.
        p.SetCoin(10);
        Assert.Equal(60, PlayerPrefs.GetInt("Coin"));
    }

    [Fact]
    public void LaterLaunchLoadsSavedValuesAndTakesTheLevelFromXP()
    {
        // 7550 on top of the default 50 is 7600 XP, and the next launch turns that into level 3.
        Launch().SetXP(7550);
        ProgressManager p = Launch();
        Assert.Equal((50, 7600, 3), (p.GetCoin(), p.GetXP(), p.GetLevel()));
    }

    [Fact]
    public void CoinsAddUpWithNoFloor()
    {
        Assert.True(Launch().SetCoin(-70));
        Assert.Equal(-20, Launch().GetCoin());
    }

    /// <summary>
    /// 2450 plus the default 50 reaches level 1; 102270 plus 50 reaches level 40.
    /// </summary>
    [Theory]
    [InlineData(2450, 1)]
    [InlineData(102270, 40)]
    public void XPAddsUpAndSetsTheLevel(int gained, int level)
    {
        ProgressManager p = Launch();
        p.SetXP(gained);
        Assert.Equal((50 + gained, level), (p.GetXP(), p.GetLevel()));
    }

    [Fact]
    public void MatchStatsAreKeptAndSaved()
    {
        ProgressManager p = Launch();
        p.SetEndGameProgress(2, 5);
        // The second end-game call replaces the first, so the values read back are 1 revive and 3
        // kills.
        p.SetEndGameProgress(1, 3);
        p.SetWins();
        p.SetCurrentAndMaxWinStreak();
        p.SetCurrentAndMaxWinStreak();
        p.SetWinState(4);
        p.SetTotalMatch();
        p.SetTournamentWinCount();
        p.SetLastMatchWin(true);
        p.SetLastMatchWin(true);
        p.SetLastMatchWin(true);
        p = Launch();
        Assert.Equal((1, 3, 1, 2, 2), (p.GetReviveCount(), p.GetKillCount(), p.GetWins(), p.GetCurrentWinStreak(), p.GetMaxWinStreak()));
        Assert.Equal((4, 1, 1, 4), (p.GetWinState(), p.GetTotalMatch(), p.GetTournamentWinCount(), p.GetMatchWinCount()));
        // After the calls above the match win count reads 4; a single loss resets it to 0.
        p.SetLastMatchWin(false);
        Assert.Equal(0, p.GetMatchWinCount());
    }

    [Fact]
    public void UnlocksAreSavedAndEveryCallCounts()
    {
        ProgressManager p = Launch();
        // The count rises by one per call, 1 default plus 2 calls giving 3, while after the
        // relaunch only skin 10 reads as unlocked.
        p.SetSkinUnlocked(10);
        p.SetSkinUnlocked(11);
        p.SetTrailUnlocked(4);
        p = Launch();
        Assert.True(p.GetSkinUnlocked(10) && !p.GetSkinUnlocked(11) && !p.GetSkinUnlocked(9) && p.GetTrailUnlocked(4));
        Assert.Equal((3, 2, 0), (p.GetSkinUnlockedCount(), p.GetTrailUnlockedCount(), p.GetSkinUnlock(10)));
    }

    [Fact]
    public void LastUsedSkinAndTrailAreSavedAndReadBeforeStart()
    {
        Launch().SetLastUsedSkin("Blade");
        Assert.Equal("Blade", Launch().GetLastUsedSkin());
        Progress.SetLastUsedTrail("Fire");
        // Reassigning the path drops the cached values, so the file written through the singleton
        // is read again.
        PlayerPrefs.path = PlayerPrefs.path;
        // No frame runs after AddComponent, so only Awake has run when the saved trail is read.
        Assert.Equal("Fire", new GameObject("Managers").AddComponent<ProgressManager>().GetLastUsedTrail());
    }

    [Fact]
    public void ChapterAndEventWinsAreSavedUnderTheirIds()
    {
        ProgressManager p = Launch();
        p.SetChapterWin(12);
        p.SetChapterWin(14);
        p.SetChapterWin(14);
        p.SetChapterWin(15);
        p.SetEventWin(13);
        p.SetEventWin(1);
        p = Launch();
        Assert.Equal((1, 2, 0, 0), (p.GetChapterWin(12), p.GetChapterWin(14), p.GetChapterWin(15), p.GetChapterWin(5)));
        Assert.Equal((1, 1, 0), (p.GetEventWin(13), p.GetEventWin(1), p.GetEventWin(14)));
        Assert.Equal(1, PlayerPrefs.GetInt("Chapter_Six_Five_Event_Win"));
    }

    [Fact]
    public void ReviveFlagIsSaved()
    {
        Launch().SetSpinnerCanRevive(true);
        Assert.True(Launch().canReviveInGame);
    }
}
