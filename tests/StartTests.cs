/*
 * Builds a battle-royale arena, steps it once to check six players, center AI on all but the first
 * and the in-game state, then steps until a spinner chunk appears and checks its rank.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : SceneTests
{
    [Fact]
    public void GameStartsAndATopLeavingTheArenaGetsItsRank()
    {
        scene = ArenaScene.Build(GameManager.GameMode.BattleRoyale);
        Remote.difficultyPercentages[0] = "0,0,0,1";
        scene.Step();
        Assert.Equal(6, Players.players.Count);
        Assert.All(Players.players.Skip(1), p => Assert.Equal(Spinner.AIType.center, p.GetComponent<Spinner>().aiType));
        Assert.Equal(GameManager.GameState.inGame, Game.gameState);
        // Stops at the first spinner chunk or after 500 steps; Single then fails unless exactly
        // one chunk exists.
        for (int i = 0; i < 500 && Players.spinnerChunks.Count == 0; i++)
        {
            scene.Step();
        }
        Assert.Equal(6, Players.spinnerChunks.Single().GetComponent<Spinner>().rank);
    }
}
