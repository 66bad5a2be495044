/*
 * Keeps the player's long-term progress in memory and copies every change into Unity PlayerPrefs
 * under fixed string keys. Start writes default keys on first launch, then loads each value into a
 * private field. Getters read those fields, and each setter changes a field and writes its key at
 * once. Most counters are accumulated by their setters, adding one or adding a value, while kill
 * and revive counts and the win state are overwritten. Item, chapter and event slots are separate
 * fields picked by switch statements, so an id outside a switch's cases reads as 0 or false and
 * writes no slot.
 */
using UnityEngine;

/// <summary>
/// Other classes reach it as Singleton&lt;ProgressManager&gt;.Instance; Spinner, for one, reads
/// canReviveInGame and calls SetEndGameProgress when the player's top is knocked out.
/// </summary>
public class ProgressManager : Singleton<ProgressManager>
{
    ///General Progress/////////
    int coin;
    int battleReward;

    int xp;
    /// <summary>
    /// Derived, not loaded: CalculateLevel rebuilds it from xp during Start and after every SetXP,
    /// so it always follows the saved XP.
    /// </summary>
    int level;

    /// <summary>
    /// Replaced by SetEndGameProgress rather than added to, like reviveCount below.
    /// </summary>
    int killCount;
    int wins;
    /// <summary>
    /// SetCurrentAndMaxWinStreak adds one per call, and maxWinStreak follows it upward whenever it
    /// passes the old best.
    /// </summary>
    int currentWinStreak;
    int maxWinStreak;

    /// <summary>
    /// Holds whatever SetWinState last received; it is replaced, never accumulated.
    /// </summary>
    int winState;
    int totalMatch;

    /// <summary>
    /// Doubles on each consecutive win and drops to 0 on a loss: wins give 1, 2, 4, 8, and a loss
    /// after them gives 0.
    /// </summary>
    int matchWinCount;
    int tournamentWinCount;

    int reviveCount;
    /// <summary>
    /// Both counts are set to 1 on first launch, because skin 1 and trail 1 start unlocked.
    /// </summary>
    int skinUnlockedCount;
    int trailUnlockedCount;

    /// <summary>
    /// Read by GetSkinUnlock, where id 0 maps to skin_1 and id 10 to skin_11.
    /// </summary>
    int skin_1_UnlockValue;
    int skin_2_UnlockValue;
    int skin_3_UnlockValue;
    int skin_4_UnlockValue;
    int skin_5_UnlockValue;
    int skin_6_UnlockValue;
    int skin_7_UnlockValue;
    int skin_8_UnlockValue;
    int skin_9_UnlockValue;
    int skin_10_UnlockValue;
    int skin_11_UnlockValue;

    /// <summary>
    /// Read by GetTrailUnlock with the same 0-based mapping as the skin values.
    /// </summary>
    int trail_1_UnlockValue;
    int trail_2_UnlockValue;
    int trail_3_UnlockValue;
    int trail_4_UnlockValue;
    int trail_5_UnlockValue;
    int trail_6_UnlockValue;
    int trail_7_UnlockValue;
    int trail_8_UnlockValue;
    int trail_9_UnlockValue;
    int trail_10_UnlockValue;
    int trail_11_UnlockValue;

    /// <summary>
    /// Loaded from Skin_N_Unlocked keys in Start, where only skin_1 falls back to unlocked when its
    /// key is absent; SetSkinUnlocked only ever sets these to true.
    /// </summary>
    bool skin_1_Unlocked;
    bool skin_2_Unlocked;
    bool skin_3_Unlocked;
    bool skin_4_Unlocked;
    bool skin_5_Unlocked;
    bool skin_6_Unlocked;
    bool skin_7_Unlocked;
    bool skin_8_Unlocked;
    bool skin_9_Unlocked;
    bool skin_10_Unlocked;
    bool skin_11_Unlocked;

    /// <summary>
    /// Same rules as the skin flags: trail_1 falls back to unlocked, and SetTrailUnlocked only sets
    /// true.
    /// </summary>
    bool trail_1_Unlocked;
    bool trail_2_Unlocked;
    bool trail_3_Unlocked;
    bool trail_4_Unlocked;
    bool trail_5_Unlocked;
    bool trail_6_Unlocked;
    bool trail_7_Unlocked;
    bool trail_8_Unlocked;
    bool trail_9_Unlocked;
    bool trail_10_Unlocked;
    bool trail_11_Unlocked;

    /// <summary>
    /// Public, so code can assign it directly, but only SetSpinnerCanRevive also writes the
    /// SpinnerCanRevive key; a direct write lasts until the next Start reloads the saved value.
    /// </summary>
    public bool canReviveInGame;

    // 1-based, as SettingsManager reads it.
    public int difficultyLevel = 1;

    /// <summary>
    /// Null until Start loads them or a getter reads them lazily; both paths fall back to the same
    /// default name.
    /// </summary>
    string lastUsedSkinName;
    string lastUsedTrailName;

    ///////////////////////////
    ///Chapter Progress////////
    int chapter_1_win;
    int chapter_2_win;
    int chapter_3_win;
    int chapter_4_win;
    int chapter_5_win;
    int chapter_6_win;
    int chapter_7_win;
    int chapter_8_win;
    int chapter_9_win;
    int chapter_10_win;
    int chapter_11_win;

    /// <summary>
    /// These three extra chapter slots are reached through ids 12, 13 and 14 in GetChapterWin and
    /// SetChapterWin, after the plain chapters 1 to 11.
    /// </summary>
    int chapter_5_5_win;
    int chapter_6_5_win;
    int chapter_vip_win;

    int win_1;
    int win_2;
    int win_3;
    int win_4;
    int win_5;
    int win_6;
    int win_7;
    int win_8;
    int win_9;
    int win_10;
    int win_11;

    /// <summary>
    /// Event ids 12 and 13 map here; their keys differ from the chapter keys for the same ids, so
    /// event and chapter counts never share storage.
    /// </summary>
    int win_5_5;
    int win_6_5;
    ///////////////////////////

    #region Getter Parts
    public int GetCoin()
    {
        return coin;
    }
    public int GetXP()
    {
        return xp;
    }
    public int GetLevel()
    {
        return level;
    }

    public int GetKillCount()
    {
        return killCount;
    }
    public int GetWins()
    {
        return wins;
    }
    public int GetCurrentWinStreak()
    {
        return currentWinStreak;
    }
    public int GetMaxWinStreak()
    {
        return maxWinStreak;
    }

    public int GetWinState()
    {
        return winState;
    }
    public int GetTotalMatch()
    {
        return totalMatch;
    }

    public int GetMatchWinCount()
    {
        return matchWinCount;
    }
    public int GetTournamentWinCount()
    {
        return tournamentWinCount;
    }


    public int GetReviveCount()
    {
        return reviveCount;
    }
    public int GetSkinUnlockedCount()
    {
        return skinUnlockedCount;
    }
    public int GetTrailUnlockedCount()
    {
        return trailUnlockedCount;
    }


    /// <summary>
    /// Takes a 0-based id (0 gives skin_1_UnlockValue); any id outside 0–10, negatives included,
    /// returns 0.
    /// </summary>
    public int GetSkinUnlock(int skinid)
    {
        switch (skinid)
        {
            case 0:
                return skin_1_UnlockValue;
            case 1:
                return skin_2_UnlockValue;
            case 2:
                return skin_3_UnlockValue;
            case 3:
                return skin_4_UnlockValue;
            case 4:
                return skin_5_UnlockValue;
            case 5:
                return skin_6_UnlockValue;
            case 6:
                return skin_7_UnlockValue;
            case 7:
                return skin_8_UnlockValue;
            case 8:
                return skin_9_UnlockValue;
            case 9:
                return skin_10_UnlockValue;
            case 10:
                return skin_11_UnlockValue;
            default:
                return 0;


        }
    }

    /// <summary>
    /// Same 0-based mapping as GetSkinUnlock, for trail slots; out-of-range ids return 0.
    /// </summary>
    public int GetTrailUnlock(int trailid)
    {
        switch (trailid)
        {
            case 0:
                return trail_1_UnlockValue;
            case 1:
                return trail_2_UnlockValue;
            case 2:
                return trail_3_UnlockValue;
            case 3:
                return trail_4_UnlockValue;
            case 4:
                return trail_5_UnlockValue;
            case 5:
                return trail_6_UnlockValue;
            case 6:
                return trail_7_UnlockValue;
            case 7:
                return trail_8_UnlockValue;
            case 8:
                return trail_9_UnlockValue;
            case 9:
                return trail_10_UnlockValue;
            case 10:
                return trail_11_UnlockValue;
            default:
                return 0;


        }
    }

    /// <summary>
    /// 0-based like GetSkinUnlock; an unknown id reads as locked (false) rather than throwing.
    /// </summary>
    public bool GetSkinUnlocked(int skinid)
    {
        switch (skinid)
        {
            case 0:
                return skin_1_Unlocked;
            case 1:
                return skin_2_Unlocked;
            case 2:
                return skin_3_Unlocked;
            case 3:
                return skin_4_Unlocked;
            case 4:
                return skin_5_Unlocked;
            case 5:
                return skin_6_Unlocked;
            case 6:
                return skin_7_Unlocked;
            case 7:
                return skin_8_Unlocked;
            case 8:
                return skin_9_Unlocked;
            case 9:
                return skin_10_Unlocked;
            case 10:
                return skin_11_Unlocked;
            default:
                return false;


        }
    }
    /// <summary>
    /// Trail counterpart of GetSkinUnlocked: 0-based, false for unknown ids.
    /// </summary>
    public bool GetTrailUnlocked(int trailid)
    {
        switch (trailid)
        {
            case 0:
                return trail_1_Unlocked;
            case 1:
                return trail_2_Unlocked;
            case 2:
                return trail_3_Unlocked;
            case 3:
                return trail_4_Unlocked;
            case 4:
                return trail_5_Unlocked;
            case 5:
                return trail_6_Unlocked;
            case 6:
                return trail_7_Unlocked;
            case 7:
                return trail_8_Unlocked;
            case 8:
                return trail_9_Unlocked;
            case 9:
                return trail_10_Unlocked;
            case 10:
                return trail_11_Unlocked;
            default:
                return false;


        }
    }

    /// <summary>
    /// Unlike the skin and trail lookups this is 1-based: 1–11 map to chapter_1 through chapter_11,
    /// 12 and 13 to the half chapters, 14 to the vip chapter; 0 or anything else returns 0.
    /// </summary>
    public int GetChapterWin(int ch)
    {
        switch (ch)
        {
            case 1:
                return chapter_1_win;
            case 2:
                return chapter_2_win;
            case 3:
                return chapter_3_win;
            case 4:
                return chapter_4_win;
            case 5:
                return chapter_5_win;
            case 6:
                return chapter_6_win;
            case 7:
                return chapter_7_win;
            case 8:
                return chapter_8_win;
            case 9:
                return chapter_9_win;
            case 10:
                return chapter_10_win;
            case 11:
                return chapter_11_win;
            case 12:
                return chapter_5_5_win;
            case 13:
                return chapter_6_5_win;
            case 14:
                return chapter_vip_win;

            default:
                return 0;

        }
    }

    /// <summary>
    /// 1-based like GetChapterWin: 1–11 are the numbered events and 12 and 13 the half-chapter
    /// events; there is no vip slot here, so 14 returns 0.
    /// </summary>
    public int GetEventWin(int id)
    {
        switch (id)
        {
            case 1:
                return win_1;
            case 2:
                return win_2;
            case 3:
                return win_3;
            case 4:
                return win_4;
            case 5:
                return win_5;
            case 6:
                return win_6;
            case 7:
                return win_7;
            case 8:
                return win_8;
            case 9:
                return win_9;
            case 10:
                return win_10;
            case 11:
                return win_11;
            case 12:
                return win_5_5;
            case 13:
                return win_6_5;
            default:
                return 0;

        }
    }


    public string GetLastUsedSkin()
    {
        // Covers calls made before Start has run, while the field is still null; the default
        // matches the one used in Start and on first launch.
        if (lastUsedSkinName == null)
        {
            lastUsedSkinName = PlayerPrefs.GetString("LastUsedSkinName", "OG Spinner");
        }
        return lastUsedSkinName;
    }

    public string GetLastUsedTrail()
    {
        // Same lazy load as GetLastUsedSkin, with the same default name.
        if (lastUsedTrailName == null)
        {
            lastUsedTrailName = PlayerPrefs.GetString("LastUsedTrailName", "OG Spinner");
        }
        return lastUsedTrailName;
    }

    public bool GetSpinnerCanRevive()
    {
        return canReviveInGame;
    }

    #endregion

    #region Setter Parts
    /// <summary>
    /// Adds rather than assigns, so spending passes a negative value: coin 50 with SetCoin(-30)
    /// leaves 20. The result is always true.
    /// </summary>
    public bool SetCoin(int value)
    {
        coin += value;
        PlayerPrefs.SetInt("Coin", coin);

        return true;
    }
    /// <summary>
    /// Adds to xp, saves it, then refreshes level: with xp 2400, SetXP(200) gives 2600 and level 1.
    /// </summary>
    public void SetXP(int value)
    {
        xp += value;
        PlayerPrefs.SetInt("XP", xp);

        CalculateLevel();
    }


    /// <summary>
    /// Overwrites both totals instead of adding, so callers pass the final values to store;
    /// Spinner.PlayerDies passes 0 revives and the menu's kill count.
    /// </summary>
    public void SetEndGameProgress(int revives, int kills)
    {
        reviveCount = revives;
        PlayerPrefs.SetInt("ReviveCount", reviveCount);

        killCount = kills;
        PlayerPrefs.SetInt("KillCount", killCount);
    }
    public void SetWins()
    {
        wins += 1;

        PlayerPrefs.SetInt("Wins", wins);
    }
    public void SetCurrentAndMaxWinStreak()
    {
        currentWinStreak += 1;
        PlayerPrefs.SetInt("CurrentWinStreak", currentWinStreak);

        // Keeps the larger value: with max 3, current going from 2 to 3 leaves max at 3, and the
        // next call's current 4 lifts max to 4.
        maxWinStreak = maxWinStreak < currentWinStreak ? currentWinStreak : maxWinStreak;
        PlayerPrefs.SetInt("MaxWinStreak", maxWinStreak);
    }

    /// <summary>
    /// Stores the given value as is; nothing here interprets it.
    /// </summary>
    public void SetWinState(int value)
    {
        winState = value;
        PlayerPrefs.SetInt("WinState", winState);
    }
    /// <summary>
    /// One call per match played; each call adds one and saves.
    /// </summary>
    public void SetTotalMatch()
    {
        totalMatch += 1;
        PlayerPrefs.SetInt("TotalMatch", totalMatch);
    }
    public void SetLastMatchWin(bool won)
    {
        if (won)
        {
            // The first win moves 0 to 1, since doubling 0 would leave it at 0.
            if (matchWinCount == 0)
            {
                matchWinCount = 1;
            }
            else
            {
                matchWinCount *= 2;
            }
        }
        else
        {
            matchWinCount = 0;
        }
        PlayerPrefs.SetInt("MatchWinCount", matchWinCount);
    }

    public void SetTournamentWinCount()
    {
        tournamentWinCount += 1;
        PlayerPrefs.SetInt("TournamentWinCount", tournamentWinCount);
    }

    /// <summary>
    /// 0-based id; the flag and its Skin_N_Unlocked key are written only for ids 0–10.
    /// </summary>
    public void SetSkinUnlocked(int skinid)
    {
        switch (skinid)
        {
            case 0:
                skin_1_Unlocked = true;
                PlayerPrefs.SetInt("Skin_1_Unlocked", skin_1_Unlocked ? 1 : 0);
                break;
            case 1:
                skin_2_Unlocked = true;
                PlayerPrefs.SetInt("Skin_2_Unlocked", skin_2_Unlocked ? 1 : 0);
                break;
            case 2:
                skin_3_Unlocked = true;
                PlayerPrefs.SetInt("Skin_3_Unlocked", skin_3_Unlocked ? 1 : 0);
                break;
            case 3:
                skin_4_Unlocked = true;
                PlayerPrefs.SetInt("Skin_4_Unlocked", skin_4_Unlocked ? 1 : 0);
                break;
            case 4:
                skin_5_Unlocked = true;
                PlayerPrefs.SetInt("Skin_5_Unlocked", skin_5_Unlocked ? 1 : 0);
                break;
            case 5:
                skin_6_Unlocked = true;
                PlayerPrefs.SetInt("Skin_6_Unlocked", skin_6_Unlocked ? 1 : 0);
                break;
            case 6:
                skin_7_Unlocked = true;
                PlayerPrefs.SetInt("Skin_7_Unlocked", skin_7_Unlocked ? 1 : 0);
                break;
            case 7:
                skin_8_Unlocked = true;
                PlayerPrefs.SetInt("Skin_8_Unlocked", skin_8_Unlocked ? 1 : 0);
                break;
            case 8:
                skin_9_Unlocked = true;
                PlayerPrefs.SetInt("Skin_9_Unlocked", skin_9_Unlocked ? 1 : 0);
                break;
            case 9:
                skin_10_Unlocked = true;
                PlayerPrefs.SetInt("Skin_10_Unlocked", skin_10_Unlocked ? 1 : 0);
                break;
            case 10:
                skin_11_Unlocked = true;
                PlayerPrefs.SetInt("Skin_11_Unlocked", skin_11_Unlocked ? 1 : 0);
                break;
        }

        // The count rises by one per call, independent of the switch above: an id with no case, or
        // a skin already unlocked, still adds one.
        skinUnlockedCount += 1;
        PlayerPrefs.SetInt("SkinUnlockedCount", skinUnlockedCount);
    }

    /// <summary>
    /// Trail counterpart of SetSkinUnlocked, with the same 0-based ids and Trail_N_Unlocked keys.
    /// </summary>
    public void SetTrailUnlocked(int trailid)
    {
        switch (trailid)
        {
            case 0:
                trail_1_Unlocked = true;
                PlayerPrefs.SetInt("Trail_1_Unlocked", trail_1_Unlocked ? 1 : 0);
                break;
            case 1:
                trail_2_Unlocked = true;
                PlayerPrefs.SetInt("Trail_2_Unlocked", trail_2_Unlocked ? 1 : 0);
                break;
            case 2:
                trail_3_Unlocked = true;
                PlayerPrefs.SetInt("Trail_3_Unlocked", trail_3_Unlocked ? 1 : 0);
                break;
            case 3:
                trail_4_Unlocked = true;
                PlayerPrefs.SetInt("Trail_4_Unlocked", trail_4_Unlocked ? 1 : 0);
                break;
            case 4:
                trail_5_Unlocked = true;
                PlayerPrefs.SetInt("Trail_5_Unlocked", trail_5_Unlocked ? 1 : 0);
                break;
            case 5:
                trail_6_Unlocked = true;
                PlayerPrefs.SetInt("Trail_6_Unlocked", trail_6_Unlocked ? 1 : 0);
                break;
            case 6:
                trail_7_Unlocked = true;
                PlayerPrefs.SetInt("Trail_7_Unlocked", trail_7_Unlocked ? 1 : 0);
                break;
            case 7:
                trail_8_Unlocked = true;
                PlayerPrefs.SetInt("Trail_8_Unlocked", trail_8_Unlocked ? 1 : 0);
                break;
            case 8:
                trail_9_Unlocked = true;
                PlayerPrefs.SetInt("Trail_9_Unlocked", trail_9_Unlocked ? 1 : 0);
                break;
            case 9:
                trail_10_Unlocked = true;
                PlayerPrefs.SetInt("Trail_10_Unlocked", trail_10_Unlocked ? 1 : 0);
                break;
            case 10:
                trail_11_Unlocked = true;
                PlayerPrefs.SetInt("Trail_11_Unlocked", trail_11_Unlocked ? 1 : 0);
                break;
        }

        // As with skins, this count rises on every call whatever the id.
        trailUnlockedCount += 1;
        PlayerPrefs.SetInt("TrailUnlockedCount", trailUnlockedCount);
    }

    /// <summary>
    /// Updates the cached name and its key together, so GetLastUsedSkin returns the new name
    /// without rereading PlayerPrefs.
    /// </summary>
    public void SetLastUsedSkin(string skinName)
    {
        lastUsedSkinName = skinName;
        PlayerPrefs.SetString("LastUsedSkinName", lastUsedSkinName);
    }

    /// <summary>
    /// Same pairing of cached field and key as SetLastUsedSkin, for the trail.
    /// </summary>
    public void SetLastUsedTrail(string trailName)
    {
        lastUsedTrailName = trailName;
        PlayerPrefs.SetString("LastUsedTrailName", lastUsedTrailName);
    }

    /// <summary>
    /// 1-based ids as in GetChapterWin; each case adds one win and saves under a spelled-out key
    /// such as Chapter_Five_Win. An id outside 1–14 changes nothing and writes no key.
    /// </summary>
    public void SetChapterWin(int ch)
    {
        switch (ch)
        {
            case 1:
                chapter_1_win += 1;
                PlayerPrefs.SetInt("Chapter_One_Win", chapter_1_win);
                break;
            case 2:
                chapter_2_win += 1;
                PlayerPrefs.SetInt("Chapter_Two_Win", chapter_2_win);
                break;
            case 3:
                chapter_3_win += 1;
                PlayerPrefs.SetInt("Chapter_Three_Win", chapter_3_win);
                break;
            case 4:
                chapter_4_win += 1;
                PlayerPrefs.SetInt("Chapter_Four_Win", chapter_4_win);
                break;
            case 5:
                chapter_5_win += 1;
                PlayerPrefs.SetInt("Chapter_Five_Win", chapter_5_win);
                break;
            case 6:
                chapter_6_win += 1;
                PlayerPrefs.SetInt("Chapter_Six_Win", chapter_6_win);
                break;
            case 7:
                chapter_7_win += 1;
                PlayerPrefs.SetInt("Chapter_Seven_Win", chapter_7_win);
                break;
            case 8:
                chapter_8_win += 1;
                PlayerPrefs.SetInt("Chapter_Eight_Win", chapter_8_win);
                break;
            case 9:
                chapter_9_win += 1;
                PlayerPrefs.SetInt("Chapter_Nine_Win", chapter_9_win);
                break;
            case 10:
                chapter_10_win += 1;
                PlayerPrefs.SetInt("Chapter_Ten_Win", chapter_10_win);
                break;
            case 11:
                chapter_11_win += 1;
                PlayerPrefs.SetInt("Chapter_Eleven_Win", chapter_11_win);
                break;
            case 12:
                chapter_5_5_win += 1;
                PlayerPrefs.SetInt("Chapter_Five_Five_Win", chapter_5_5_win);
                break;
            case 13:
                chapter_6_5_win += 1;
                PlayerPrefs.SetInt("Chapter_Six_Five_Win", chapter_6_5_win);
                break;
            case 14:
                chapter_vip_win += 1;
                PlayerPrefs.SetInt("Chapter_Vip_Win", chapter_vip_win);
                break;

        }
    }

    /// <summary>
    /// Same 1–13 id scheme as GetEventWin; an unknown id changes nothing and writes no key.
    /// </summary>
    public void SetEventWin(int id)
    {
        switch (id)
        {
            case 1:
                win_1 += 1;
                PlayerPrefs.SetInt("Win_One_Event", win_1);
                break;
            case 2:
                win_2 += 1;
                PlayerPrefs.SetInt("Win_Two_Event", win_2);
                break;
            case 3:
                win_3 += 1;
                PlayerPrefs.SetInt("Win_Three_Event", win_3);
                break;
            case 4:
                win_4 += 1;
                PlayerPrefs.SetInt("Win_Four_Event", win_4);
                break;
            case 5:
                win_5 += 1;
                PlayerPrefs.SetInt("Win_Five_Event", win_5);
                break;
            case 6:
                win_6 += 1;
                PlayerPrefs.SetInt("Win_Six_Event", win_6);
                break;
            case 7:
                win_7 += 1;
                PlayerPrefs.SetInt("Win_Seven_Event", win_7);
                break;
            case 8:
                win_8 += 1;
                PlayerPrefs.SetInt("Win_Eight_Event", win_8);
                break;
            case 9:
                win_9 += 1;
                PlayerPrefs.SetInt("Win_Nine_Event", win_9);
                break;
            case 10:
                win_10 += 1;
                PlayerPrefs.SetInt("Win_Ten_Event", win_10);
                break;
            case 11:
                win_11 += 1;
                PlayerPrefs.SetInt("Win_Eleven_Event", win_11);
                break;
            case 12:
                win_5_5 += 1;
                PlayerPrefs.SetInt("Chapter_Five_Five_Event_Win", win_5_5);
                break;
            case 13:
                win_6_5 += 1;
                PlayerPrefs.SetInt("Chapter_Six_Five_Event_Win", win_6_5);
                break;

        }
    }

    /// <summary>
    /// Stores the flag as 1 or 0, the form Start turns back into a bool with == 1.
    /// </summary>
    public void SetSpinnerCanRevive(bool canRevive)
    {
        canReviveInGame = canRevive;
        PlayerPrefs.SetInt("SpinnerCanRevive", canReviveInGame ? 1 : 0);
    }


    #endregion

    private void Start()
    {
        // First launch writes the defaults to PlayerPrefs, and every launch then loads the saved
        // values, so the first session holds the defaults too.
        if (PlayerPrefs.GetInt("StatsFirstTime") == 0)
        {
            // The flag is written first so this block runs only on the first launch; GetInt
            // returns 0 for a missing key, which is what marks a first launch.
            PlayerPrefs.SetInt("StatsFirstTime", 1);
            // A new player starts with 50 coins, read back into coin a few steps below.
            PlayerPrefs.SetInt("Coin", 50);

            // The same default name the getters fall back on, so every path agrees on the starting
            // skin and trail.
            PlayerPrefs.SetString("LastUsedSkinName", "OG Spinner");
            PlayerPrefs.SetString("LastUsedTrailName", "OG Spinner");

            PlayerPrefs.SetInt("SkinUnlockedCount", 1);
            PlayerPrefs.SetInt("TrailUnlockedCount", 1);

            // Skin 1 and trail 1 start unlocked, matching the counts of 1 set above.
            PlayerPrefs.SetInt("Skin_1_Unlocked", 1);
            PlayerPrefs.SetInt("Trail_1_Unlocked", 1);


            // The level field is not read from this key; CalculateLevel derives it from XP after
            // loading.
            PlayerPrefs.SetInt("Level", 0);
            // 50 XP gives level 0, since 50 / 2500 rounds down to 0.
            PlayerPrefs.SetInt("XP", 50);

            PlayerPrefs.SetInt("KillCount", 0);
            PlayerPrefs.SetInt("Wins", 0);
            PlayerPrefs.SetInt("CurrentWinStreak", 0);
            PlayerPrefs.SetInt("MaxWinStreak", 0);

            PlayerPrefs.SetInt("WinState", 0);
            PlayerPrefs.SetInt("TotalMatch", 0);
            PlayerPrefs.SetInt("MatchWinCount", 0);
            PlayerPrefs.SetInt("ReviveCount", 0);

            // Revive starts switched off; Spinner's revive check reads canReviveInGame before
            // offering one.
            PlayerPrefs.SetInt("SpinnerCanRevive", 0);
        }

        coin = PlayerPrefs.GetInt("Coin");
        xp = PlayerPrefs.GetInt("XP");

        // Must follow the xp load, since level is computed from it.
        CalculateLevel();

        chapter_1_win = PlayerPrefs.GetInt("Chapter_One_Win");
        chapter_2_win = PlayerPrefs.GetInt("Chapter_Two_Win");
        chapter_3_win = PlayerPrefs.GetInt("Chapter_Three_Win");
        chapter_4_win = PlayerPrefs.GetInt("Chapter_Four_Win");
        chapter_5_win = PlayerPrefs.GetInt("Chapter_Five_Win");
        chapter_6_win = PlayerPrefs.GetInt("Chapter_Six_Win");
        chapter_7_win = PlayerPrefs.GetInt("Chapter_Seven_Win");
        chapter_8_win = PlayerPrefs.GetInt("Chapter_Eight_Win");
        chapter_9_win = PlayerPrefs.GetInt("Chapter_Nine_Win");
        chapter_10_win = PlayerPrefs.GetInt("Chapter_Ten_Win");
        chapter_11_win = PlayerPrefs.GetInt("Chapter_Eleven_Win");
        chapter_5_5_win = PlayerPrefs.GetInt("Chapter_Five_Five_Win");
        chapter_6_5_win = PlayerPrefs.GetInt("Chapter_Six_Five_Win");
        chapter_vip_win = PlayerPrefs.GetInt("Chapter_Vip_Win");

        win_1 = PlayerPrefs.GetInt("Win_One_Event");
        win_2 = PlayerPrefs.GetInt("Win_Two_Event");
        win_3 = PlayerPrefs.GetInt("Win_Three_Event");
        win_4 = PlayerPrefs.GetInt("Win_Four_Event");
        win_5 = PlayerPrefs.GetInt("Win_Five_Event");
        win_6 = PlayerPrefs.GetInt("Win_Six_Event");
        win_7 = PlayerPrefs.GetInt("Win_Seven_Event");
        win_8 = PlayerPrefs.GetInt("Win_Eight_Event");
        win_9 = PlayerPrefs.GetInt("Win_Nine_Event");
        win_10 = PlayerPrefs.GetInt("Win_Ten_Event");
        win_11 = PlayerPrefs.GetInt("Win_Eleven_Event");
        win_5_5 = PlayerPrefs.GetInt("Chapter_Five_Five_Event_Win");
        win_6_5 = PlayerPrefs.GetInt("Chapter_Six_Five_Event_Win");

        killCount = PlayerPrefs.GetInt("KillCount");

        wins = PlayerPrefs.GetInt("Wins");
        currentWinStreak = PlayerPrefs.GetInt("CurrentWinStreak");
        maxWinStreak = PlayerPrefs.GetInt("MaxWinStreak");
        reviveCount = PlayerPrefs.GetInt("ReviveCount");
        skinUnlockedCount = PlayerPrefs.GetInt("SkinUnlockedCount");
        trailUnlockedCount = PlayerPrefs.GetInt("TrailUnlockedCount");

        winState = PlayerPrefs.GetInt("WinState");
        totalMatch = PlayerPrefs.GetInt("TotalMatch");
        matchWinCount = PlayerPrefs.GetInt("MatchWinCount");
        // TournamentWinCount is not among the first-launch defaults; GetInt returns 0 for an
        // absent key, so the count starts at 0 anyway.
        tournamentWinCount = PlayerPrefs.GetInt("TournamentWinCount");

        // The explicit defaults mean an absent key still leaves skin 1 unlocked and every other
        // skin locked.
        skin_1_Unlocked = PlayerPrefs.GetInt("Skin_1_Unlocked", 1) == 1;
        skin_2_Unlocked = PlayerPrefs.GetInt("Skin_2_Unlocked", 0) == 1;
        skin_3_Unlocked = PlayerPrefs.GetInt("Skin_3_Unlocked", 0) == 1;
        skin_4_Unlocked = PlayerPrefs.GetInt("Skin_4_Unlocked", 0) == 1;
        skin_5_Unlocked = PlayerPrefs.GetInt("Skin_5_Unlocked", 0) == 1;
        skin_6_Unlocked = PlayerPrefs.GetInt("Skin_6_Unlocked", 0) == 1;
        skin_7_Unlocked = PlayerPrefs.GetInt("Skin_7_Unlocked", 0) == 1;
        skin_8_Unlocked = PlayerPrefs.GetInt("Skin_8_Unlocked", 0) == 1;
        skin_9_Unlocked = PlayerPrefs.GetInt("Skin_9_Unlocked", 0) == 1;
        skin_10_Unlocked = PlayerPrefs.GetInt("Skin_10_Unlocked", 0) == 1;
        skin_11_Unlocked = PlayerPrefs.GetInt("Skin_11_Unlocked", 0) == 1;



        // Trails follow the same defaults: trail 1 unlocked when its key is absent, the rest
        // locked.
        trail_1_Unlocked = PlayerPrefs.GetInt("Trail_1_Unlocked", 1) == 1;
        trail_2_Unlocked = PlayerPrefs.GetInt("Trail_2_Unlocked", 0) == 1;
        trail_3_Unlocked = PlayerPrefs.GetInt("Trail_3_Unlocked", 0) == 1;
        trail_4_Unlocked = PlayerPrefs.GetInt("Trail_4_Unlocked", 0) == 1;
        trail_5_Unlocked = PlayerPrefs.GetInt("Trail_5_Unlocked", 0) == 1;
        trail_6_Unlocked = PlayerPrefs.GetInt("Trail_6_Unlocked", 0) == 1;
        trail_7_Unlocked = PlayerPrefs.GetInt("Trail_7_Unlocked", 0) == 1;
        trail_8_Unlocked = PlayerPrefs.GetInt("Trail_8_Unlocked", 0) == 1;
        trail_9_Unlocked = PlayerPrefs.GetInt("Trail_9_Unlocked", 0) == 1;
        trail_10_Unlocked = PlayerPrefs.GetInt("Trail_10_Unlocked", 0) == 1;
        trail_11_Unlocked = PlayerPrefs.GetInt("Trail_11_Unlocked", 0) == 1;

        lastUsedSkinName = PlayerPrefs.GetString("LastUsedSkinName", "OG Spinner");
        lastUsedTrailName = PlayerPrefs.GetString("LastUsedTrailName", "OG Spinner");

        // Stored as 1 or 0 by SetSpinnerCanRevive; any value other than 1 reads as false.
        canReviveInGame = PlayerPrefs.GetInt("SpinnerCanRevive", 0) == 1;
    }

    /// <summary>
    /// Integer division gives one level per 2500 XP: 0–2499 is level 0 and 7600 is level 3. At
    /// 102320 XP and above level is set to 40; just below, 102319 / 2500 also gives 40, so the top
    /// level is 40 either way.
    /// </summary>
    public void CalculateLevel()
    {
        if(xp<102320)
        {
            level = xp / 2500;
        }
        else
        {
            level = 40;
        }
    }
}
