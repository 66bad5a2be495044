using System;
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using MoreMountains.NiceVibrations;
using UnityEngine;

/// <summary>
/// Starts the match, spawns the tops and records how the match ended.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public enum GameMode
    {
        Normal,
        Crown,
        BattleRoyale
    }

    /// <summary>
    /// No match is in play until PlaySpinner sets inGame.
    /// </summary>
    public enum GameState
    {
        endGame,
        inGame
    }

    public GameMode gameMode;

    public GameState gameState;

    public int playerCount;

    public GameObject plusOne;

    public CinemachineVirtualCamera vCam;

    public GameObject spinnerPrefab;

    public string playerName;

    [Header("Spawn point and colour per top, the player's first")]
    public List<Transform> spawnPoints = new List<Transform>();

    public List<Color> colors = new List<Color>();

    public float countDown = 3f;

    /// <summary>
    /// The AI type for each id of SettingsManager.GetRandomAITYPE, as ChangeAIType maps them.
    /// </summary>
    readonly Spinner.AIType[] aiTypes = { Spinner.AIType.offansive, Spinner.AIType.aggresive, Spinner.AIType.aggresive2, Spinner.AIType.center };

    void Start()
    {
        foreach (IManager manager in GetComponents<IManager>())
        {
            manager.Init();
        }

        SpawnPlayer(false, 0);
        for (int i = 1; i <= playerCount; i++)
        {
            int id = Singleton<SettingsManager>.Instance.GetRandomAITYPE();
            Spinner.AIType type = id < aiTypes.Length ? aiTypes[id] : Spinner.AIType.offansive;
            SpawnAI(spawnPoints[i].position, "AI " + i, Spinner.ControllerType.AI, type, colors[i]);
        }

        // Init already aims the Crown-mode AIs; the rest pick now, since AI3 reads target at once.
        foreach (GameObject top in Singleton<PlayersManager>.Instance.players)
        {
            Spinner s = top.GetComponent<Spinner>();
            if (s.controllerType == Spinner.ControllerType.AI && s.target == null)
            {
                s.PickATarget();
            }
        }

        Spinner player = Singleton<PlayersManager>.Instance.currentPlayer.GetComponent<Spinner>();
        player.PlaySpinner();
        player.StartForce();
    }

    public void Vibrate(HapticTypes type)
    {
        MMVibrationManager.Haptic(type);
    }

    public void RemoteHaptic()
    {
        Vibrate((HapticTypes)Singleton<SettingsManager>.Instance.rageHapticHash);
    }

    /// <summary>
    /// Spawns the player, in its own colour, at spawn point index and makes it the current player.
    /// </summary>
    public void SpawnPlayer(bool move, int index)
    {
        Spinner player = Spawn(spawnPoints[index].position);
        player.Init(playerName, Spinner.ControllerType.player, Spinner.AIType.aggresive, spawnPoints[index].position, colors[0], move);
        Singleton<PlayersManager>.Instance.currentPlayer = player.gameObject;
    }

    public void SpawnAI(Vector3 pos, string name, Spinner.ControllerType cType, Spinner.AIType aType, Color color)
    {
        Spawn(pos).Init(name, cType, aType, pos, color, false);
    }

    Spinner Spawn(Vector3 pos)
    {
        GameObject top = Instantiate(spinnerPrefab, pos, Quaternion.identity);
        Singleton<PlayersManager>.Instance.players.Add(top);
        return top.GetComponent<Spinner>();
    }

    public void ReSpawnCountDown(Action callback)
    {
        StartCoroutine(CountDown(callback));
    }

    IEnumerator CountDown(Action callback)
    {
        yield return new WaitForSeconds(countDown);
        callback();
    }

    /// <summary>
    /// The player has won when it is still in play.
    /// </summary>
    public void EndMatch()
    {
        gameState = GameState.endGame;
        Singleton<PlayersManager>.Instance.StopAllPlayers();

        bool won = Singleton<PlayersManager>.Instance.players.Contains(Singleton<PlayersManager>.Instance.currentPlayer);
        ProgressManager progress = Singleton<ProgressManager>.Instance;
        progress.SetTotalMatch();
        progress.SetLastMatchWin(won);
        if (won)
        {
            progress.SetWins();
            progress.SetCurrentAndMaxWinStreak();
        }
    }
}
