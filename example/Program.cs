using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts a match in the mode named by the first argument (BattleRoyale when none), with a finger
/// that keeps dragging away from the nearest opponent so that the player charges it, and prints
/// what happened. Progress is saved in PlayerPrefs.txt in the working folder.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        GameManager.GameMode mode = args.Length > 0 ? Enum.Parse<GameManager.GameMode>(args[0], true) : GameManager.GameMode.BattleRoyale;
        ArenaScene scene = ArenaScene.Build(mode);
        Vector3 press = new Vector3(540, 960, 0);
        for (int frame = 0; frame < 6000 && (frame == 0 || Singleton<GameManager>.Instance.gameState == GameManager.GameState.inGame); frame++)
        {
            Spinner player = Singleton<PlayersManager>.Instance.currentPlayer?.GetComponent<Spinner>();
            Spinner opponent = Singleton<PlayersManager>.Instance.players.Select(p => p.GetComponent<Spinner>())
                .Where(s => s != player).OrderBy(s => Vector3.Distance(s.transform.position, player.transform.position)).FirstOrDefault();
            bool drag = frame > 0 && !player.isBroken && opponent != null;
            Vector3 aim = drag ? opponent.transform.position - player.transform.position : new Vector3();
            Input.SetPointer(press - new Vector3(aim.x, aim.z, 0).normalized * 200, drag);
            scene.Step();
        }

        PlayersManager players = Singleton<PlayersManager>.Instance;
        MenuManager menu = Singleton<MenuManager>.Instance;
        ProgressManager progress = Singleton<ProgressManager>.Instance;
        Console.WriteLine($"Mode {mode}, state {Singleton<GameManager>.Instance.gameState}");
        foreach (Spinner s in players.players.Concat(players.spinnerChunks).Select(p => p.GetComponent<Spinner>()))
        {
            string type = s.controllerType == Spinner.ControllerType.player ? "player" : s.aiType.ToString();
            Console.WriteLine($"  {s._name,-5} {type,-11} {(s.isBroken ? "rank " + s.rank : "in play")}, experience {s.experience}");
        }
        Spinner me = players.currentPlayer.GetComponent<Spinner>();
        Console.WriteLine($"Kills {menu.KillCount}, player size {me.transform.localScale.x:0.00}");
        string screen = menu.reviveCanvas.activeSelf ? "revive" : menu.playerDiesCanvas.activeSelf ? $"death (killer {menu.killerText.text}, rank {menu.rankText.text})" : "in game";
        Console.WriteLine($"Screen: {screen}");
        if (mode == GameManager.GameMode.Crown)
        {
            Console.WriteLine(Crown.current.hasOwner ? $"Crown: held by {Crown.current.king._name}" : "Crown: free");
        }
        Console.WriteLine($"Progress: coins {progress.GetCoin()}, XP {progress.GetXP()}, level {progress.GetLevel()}, matches {progress.GetTotalMatch()}, wins {progress.GetWins()}, streak {progress.GetCurrentWinStreak()}, last-match wins {progress.GetMatchWinCount()}, kills {progress.GetKillCount()}");
    }
}
