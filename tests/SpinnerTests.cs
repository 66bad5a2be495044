/*
 * Drives whole matches through the scene helpers and checks the tops: spawning, targeting,
 * movement from the pointer and from the AI, rage, hits, breaking, ranking, the revive screens and
 * crown mode respawns. Each test starts a scene with Start and advances time with Frames in 0.02 s
 * steps. Collisions and triggers are fed by hand through SendMessage or ArenaScene.Collide,
 * because the physics stub detects nothing. A broken top leaves the list of tops in play, so the
 * indices after it shift down by one.
 */
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameManager.GameMode;

public class SpinnerTests : SceneTests
{
    static int Count(string name) => GameObject.scene.Count(go => go.name == name && go.activeInHierarchy);

    static Color ColorOf(Component c) => c.GetComponent<Renderer>().material.GetColor("_Color");

    /// <summary>
    /// The collision has one contact with the given normal; the tag decides how the top reacts, as
    /// the wall test shows for bounce and maxbounce.
    /// </summary>
    static Collision Wall(string tag, Vector3 normal)
    {
        return new Collision { gameObject = new GameObject("Wall") { tag = tag }, contacts = new[] { new ContactPoint { normal = normal } } };
    }

    static void Hit(Spinner a, Spinner b) => ArenaScene.Collide(a.gameObject, b.gameObject);

    [Fact]
    public void StartSpawnsAndInitsThePlayerAndTheAIs()
    {
        Start(BattleRoyale);
        Spinner player = Player, ai = Top(1);
        // Two opponents by default make three tops; the player's break threshold is 29 and an AI's
        // is 29.25.
        Assert.Equal((3, "You", Spinner.ControllerType.player, 29f), (Players.players.Count, player._name, player.controllerType, player.threshold));
        Assert.False(player.nameHolder.GetComponent<MeshRenderer>().enabled);
        Assert.True(player.particleBody.activeSelf && !player.particleMenu.activeSelf);
        Assert.Equal(("AI 1", Spinner.AIType.aggresive, 29.25f), (ai.nameHolder.text, ai.aiType, ai.threshold));
        Assert.NotSame(ai.nameHolder, Top(2).nameHolder);
        Assert.InRange(ai.speed, 6.5f, 7f);
        Assert.Equal(ai.speed, ai.baseSpeed);
        Assert.Equal(Game.colors[1], ColorOf(ai.spinnerRoot.parts[0]));
        Assert.Equal(Game.colors[1], ai.trail.material.GetColor("_Color"));
        // AIs stay still at the start and can move after 3.4 seconds, which is 170 frames.
        Assert.False(ai.canMove);
        Frames(3.4f);
        Assert.True(ai.canMove);
    }

    [Fact]
    public void AIsPickTargetsByType()
    {
        Start(BattleRoyale, "0,0,100,0");
        Spinner ai = Top(1);
        // With weights 0,0,100,0 every AI is aggresive2, which chases the player and, once the
        // player breaks, the first top in play.
        Assert.Same(Player.transform, ai.target);
        Break(Player);
        Assert.Same(Players.players[1].transform, ai.target);
        ai.aiType = Spinner.AIType.center;
        ai.PickATarget();
        Assert.Same(Arena.current.crownPosition, ai.target);
        ai.aiType = Spinner.AIType.offansive;
        ai.PickATarget();
        Assert.Same(Players.players[1].transform, ai.target);
    }

    [Fact]
    public void CrownModeAIsChaseTheCrownOrItsKing()
    {
        Start(GameManager.GameMode.Crown);
        Assert.Same(Crown.current.transform, Top(1).target);
        Place(Player, 0, 0);
        // After one step from 0,0 the player holds the crown.
        scene.Step();
        Assert.True(Crown.current.hasOwner && Player.hasCrown);
        Assert.Same(Player, Crown.current.king);
        // An AI touching the crown does not take it from the king.
        scene.crown.SendMessage("OnTriggerEnter", Top(1).GetComponent<Collider>());
        Assert.Same(Player, Crown.current.king);
        Place(Player, 5, 0);
        Assert.Equal(Player.crownRoot.position, scene.crown.transform.position);
        Game.SpawnAI(new Vector3(), "AI 9", Spinner.ControllerType.AI, Spinner.AIType.center, new Color());
        // A center AI spawned while there is a king targets the king's spinner rather than the
        // crown point.
        Assert.Same(Player.spinner, Top(3).target);
        Break(Player);
        // One frame after the king breaks, the crown has no owner and sits back at the arena's
        // crown point.
        Frames(0.02f);
        Assert.False(Crown.current.hasOwner || Crown.current.king);
        Assert.Equal(Arena.current.crownPosition.position, scene.crown.transform.position);
    }

    [Fact]
    public void PlayerMovesAgainstTheDragWithTheJoystickShown()
    {
        Start(BattleRoyale);
        Frames(0.4f);
        // This is the middle of the 1080 by 1920 default screen.
        Vector3 press = new Vector3(540, 960, 0);
        Input.SetPointer(press, true);
        Frames(0.02f);
        // A 20 pixel drag does not begin a touch; the 300 pixel drag below does.
        Input.SetPointer(press + new Vector3(0, -20, 0), true);
        Frames(0.02f);
        Assert.False(Player.touchBegan);
        Input.SetPointer(press + new Vector3(0, -300, 0), true);
        Frames(0.02f);
        // Dragging down on the screen moves the player along +z at 12.
        Assert.Equal((0f, 12f), (Player.rb.velocity.x, Player.rb.velocity.z));
        Assert.True(Menu.showJoy && Menu.joyHolder.activeSelf);
        Assert.Equal(press, Menu.joyHolder.transform.position);
        // The joystick sits at the press point, with its middle drawn 55 pixels above it.
        Assert.Equal(press + new Vector3(0, 55, 0), Menu.joyMid.transform.position);
        Input.SetPointer(press, false);
        Frames(0.02f);
        Assert.False(Player.touchBegan || Menu.showJoy || Menu.joyHolder.activeSelf);
    }

    [Fact]
    public void AIsMoveByType()
    {
        Start(BattleRoyale);
        Frames(3.4f);
        Spinner ai = Top(1);
        Place(Player, 0, 0);
        ai.target = Player.transform;
        Place(ai, 0, -10);
        Frames(0.02f);
        // Place zeroes the velocity, so one frame shows what was added: at 10 units an aggressive
        // AI gets speed times 1.5 at once.
        Assert.Equal(ai.speed * 1.5f, ai.rb.velocity.z, 3);
        Place(ai, 0, -25);
        Frames(0.02f);
        // At 25 units the push is an acceleration of speed times 1.25, scaled by the 0.02 s frame
        // in the stub's AddForce.
        Assert.Equal(ai.speed * 1.25f * 0.02f, ai.rb.velocity.z, 3);
        ai.aiType = Spinner.AIType.center;
        Place(ai, 0, -9);
        Frames(0.02f);
        // A center AI at 9 units gets speed times 2.5 at once.
        Assert.Equal(ai.speed * 2.5f, ai.rb.velocity.z, 3);
        ai.aiType = Spinner.AIType.defansive;
        Place(ai, 0, -9);
        Frames(0.02f);
        // A defansive AI accelerates away from its target at speed times 1.25.
        Assert.Equal(-ai.speed * 1.25f * 0.02f, ai.rb.velocity.z, 3);
        ai.aiType = Spinner.AIType.clumpsy;
        Place(ai, 0, -9);
        Frames(0.02f);
        Assert.Equal(0f, ai.rb.velocity.z);
    }

    [Fact]
    public void RageChargesFiresAndEndsOnAHit()
    {
        Start(BattleRoyale, "100,0,0,0");
        // 5.1 seconds, or 255 frames, fill the rage meter of both the player and the AI.
        string log = Log(() => Frames(5.1f));
        Spinner player = Player, ai = Top(1);
        Assert.True(player.inRageMode && ai.inRageMode && Menu.rageAnimation.activeSelf);
        Assert.Equal(1f, Menu.rageFiller.fillAmount);
        Assert.Contains("Vibration: MediumImpact", log);
        // In rage the player runs at 1.5 times its base speed, and the default AI becomes
        // aggresive at twice its base speed.
        Assert.Equal((player.baseSpeed * 1.5f, Spinner.AIType.aggresive, ai.baseSpeed * 2), (player.speed, ai.aiType, ai.speed));
        ParticleSystem fire = ai.particleRage.GetComponent<RageParticle>().mainParticle;
        Assert.True(fire.isPlaying);
        Assert.Equal(Game.colors[1], ColorOf(fire));
        Hit(player, ai);
        Assert.False(player.inRageMode || ai.inRageMode || fire.isPlaying || Menu.rageAnimation.activeSelf);
        // One hit ends rage on both tops: the meter empties, speeds return to base and the AI is
        // left offansive rather than its starting type.
        Assert.Equal((0f, player.baseSpeed, Spinner.AIType.offansive, ai.baseSpeed), (Menu.rageFiller.fillAmount, player.speed, ai.aiType, ai.speed));
    }

    [Fact]
    public void LaunchStopPlaySpeedBoostAndColour()
    {
        Start(BattleRoyale);
        // Rage is turned off so that the 5.1 s wait below changes the speed only through
        // ChangeSpeed.
        Settings.rageOn = false;
        Spinner player = Player;
        // The launch gives the player 9 up and 30 forward before it can move; control arrives
        // within 0.32 s.
        Assert.Equal(9f, player.rb.velocity.y, 3);
        Assert.Equal(30f, player.rb.velocity.z, 3);
        Assert.False(player.canMove);
        Frames(0.32f);
        Assert.True(player.canMove);
        float z = player.rb.velocity.z;
        player.StopSpinner();
        Assert.Equal(z * 0.6f, player.rb.velocity.z, 3);
        Game.gameState = GameManager.GameState.endGame;
        player.PlaySpinner();
        Assert.True(Game.gameState == GameManager.GameState.inGame && player.canMove);
        player.ChangeSpeed();
        Assert.Equal(20f, player.speed);
        Frames(5.1f);
        // ChangeSpeed sets 20, and 5.1 s later the speed is back at 10.
        Assert.Equal(10f, player.speed);
        Color red = new Color(1, 0, 0);
        player.SetColor(red);
        Assert.Equal((red, red, red), (player.playerColor, ColorOf(player.spinnerRoot.parts[2]), player.trail.material.GetColor("_Color")));
    }

    [Fact]
    public void HitPushesTheOtherMakesTheHitterItsKillerAndRerollsTheAI()
    {
        Start(BattleRoyale);
        Spinner player = Player, ai = Top(1);
        // A weight of 0 for aggresive and 100 for center makes the reroll after the hit always
        // center.
        Settings.SetDictionaryValueWithID(1, 0);
        Settings.SetDictionaryValueWithID(3, 100);
        Place(player, 0, 0);
        Place(ai, 2, 0);
        player.rb.velocity = new Vector3(5, 0, 0);
        player.experience = 10;
        Hit(player, ai);
        Frames(0.02f);
        Assert.Equal(1, Count("Burst"));
        Assert.Equal(4f, GameObject.scene.Last(go => go.name == "Burst").transform.localScale.x, 3);
        Assert.Equal(8.5f, ai.rb.velocity.x, 3);
        // The hitter moving at 5 is pushed back by 7.5 to -2.5, while the other top moves off at
        // 8.5.
        Assert.Equal(5f - 7.5f, player.rb.velocity.x, 3);
        Assert.Same(player, ai.killer);
        Assert.Same(ai, player.killer);
        Assert.False(player.canMove);
        // The rerolled AI is center, with speed 5.6, and heads for the crown point.
        Assert.Equal((Spinner.AIType.center, 5.6f), (ai.aiType, ai.speed));
        Assert.Same(Arena.current.crownPosition, ai.target);
    }

    [Fact]
    public void CrownModeHitAboveTheThresholdBreaksTheSlowerTop()
    {
        Start(GameManager.GameMode.Crown);
        Spinner player = Player, ai = Top(1);
        Place(player, 0, 0);
        Place(ai, 2, 0);
        player.rb.velocity = new Vector3(20, 0, 0);
        // A hit at 20 stays under the threshold and breaks nothing; at 40 the AI breaks, and the
        // player gets the kill and 2 experience.
        Hit(player, ai);
        Assert.False(ai.isBroken);
        Place(ai, 2, 0);
        player.rb.velocity = new Vector3(40, 0, 0);
        Hit(player, ai);
        Assert.True(ai.isBroken);
        Assert.Equal((1, 2), (Menu.KillCount, player.experience));
    }

    [Fact]
    public void TopOnTheGroundBreaksAndCreditsItsKillerWhoGrows()
    {
        Start(Normal);
        Spinner player = Player, ai = Top(1);
        ai.killer = player;
        Hill.current.onTopSpinners.Add(ai);
        ai.gameObject.SendMessage("OnCollisionEnter", scene.Land(ai.gameObject));
        Assert.True(ai.isBroken && ai.rb.isKinematic && ai.sphere.isTrigger && !ai.trail.enabled && !ai.nameHolder.gameObject.activeSelf);
        // With three tops, the first to break ranks 3.
        Assert.Equal(3, ai.rank);
        Assert.Equal(new[] { ai.gameObject }, Players.spinnerChunks);
        Assert.DoesNotContain(ai.gameObject, Players.players);
        Assert.Empty(Hill.current.onTopSpinners);
        Frames(0.02f);
        Assert.True(ai.spinnerRoot.parts[0].velocity.magnitude > 0);
        // The kill gives the player 1 experience and a scale of 1.4, and the camera distance
        // becomes 39.93 times 1.1.
        Assert.Equal((1, 1, 1.4f), (Menu.KillCount, player.experience, player.transform.localScale.x));
        Text label = GameObject.scene.Last(go => go.name == "PlusOne").GetComponent<Text>();
        Assert.True(label.gameObject.activeInHierarchy && label.text == "+1");
        CinemachineFramingTransposer camera = Game.vCam.GetCinemachineComponent<CinemachineFramingTransposer>();
        Assert.Equal(39.93f * 1.1f, camera.m_CameraDistance, 3);
        for (int i = 0; i < 4; i++)
        {
            player.UpdateExp();
        }
        // After four more calls the scale is 3.8416, which is 1.4 to the fourth power.
        Assert.Equal(3.8416f, player.transform.localScale.x, 3);
    }

    [Fact]
    public void LeavingTheOutTriggerBreaksOnlyInBattleRoyale()
    {
        Start(Normal);
        Top(1).gameObject.SendMessage("OnTriggerExit", scene.outZone.GetComponent<Collider>());
        // In Normal mode, leaving the out zone breaks nothing.
        Assert.False(Top(1).isBroken);
        Start(BattleRoyale);
        Spinner ai = Top(1);
        ai.killer = Top(2);
        ai.gameObject.SendMessage("OnTriggerExit", scene.outZone.GetComponent<Collider>());
        // In battle royale it breaks the AI and credits its killer, another AI, so the player's
        // kill count stays 0.
        Assert.Equal((true, 3, 1, 0), (ai.isBroken, ai.rank, ai.killer.experience, Menu.KillCount));
    }

    [Fact]
    public void WallsAndRampsPushTheTop()
    {
        Start(BattleRoyale);
        Spinner player = Player;
        Place(player, 0, 0);
        player.gameObject.SendMessage("OnCollisionEnter", Wall("bounce", new Vector3(1, 0, 0)));
        Frames(0.02f);
        // A bounce wall with normal +x leaves a velocity of 5 along that normal after one frame.
        Assert.Equal(5f, player.rb.velocity.x);
        Place(player, 0, 0);
        player.gameObject.SendMessage("OnCollisionEnter", Wall("maxbounce", new Vector3(0, 0, 1)));
        Frames(0.02f);
        // A maxbounce wall gives 9 along its normal and takes control away.
        Assert.Equal(9f, player.rb.velocity.z);
        Assert.False(player.canMove);
        GameObject ramp = new GameObject("Ramp") { tag = "ramp" };
        ramp.transform.forward = new Vector3(-1, 0, 0);
        Place(player, 0, 0);
        player.gameObject.SendMessage("OnTriggerEnter", ramp.AddComponent<Collider>());
        Frames(0.02f);
        // A ramp pushes the top at 30 along the ramp's forward, here -x.
        Assert.Equal(-30f, player.rb.velocity.x);
        Game.gameState = GameManager.GameState.endGame;
        Place(player, 0, 0);
        player.gameObject.SendMessage("OnTriggerEnter", ramp.GetComponent<Collider>());
        Frames(0.02f);
        // Once the game state is endGame, the ramp adds nothing.
        Assert.Equal(0f, player.rb.velocity.x);
    }

    [Fact]
    public void PlayerLastInBattleRoyaleWinsAndStops()
    {
        Start(BattleRoyale);
        Break(Top(1));
        // The first break removes Top(1), so the same index then names the other AI.
        Break(Top(1));
        Assert.Equal(GameManager.GameState.endGame, Game.gameState);
        Assert.Equal((1, 1, 1, 1), (Progress.GetTotalMatch(), Progress.GetWins(), Progress.GetCurrentWinStreak(), Progress.GetMatchWinCount()));
        Frames(1f);
        Assert.Equal(0f, Player.rb.velocity.z, 1);
    }

    [Fact]
    public void AILastInBattleRoyaleEndsTheMatchWithNoWin()
    {
        Start(BattleRoyale);
        Frames(3.5f);
        Break(Player);
        // With the player out, Top(0) is the first AI.
        Break(Top(0));
        Assert.Equal((GameManager.GameState.endGame, 0), (Game.gameState, Progress.GetTotalMatch()));
        Frames(1f);
        Assert.Equal(0f, Top(0).rb.velocity.magnitude, 1);
    }

    /// <summary>
    /// With an ad loaded and revive allowed, the player gets the revive screen; VIP gives the free
    /// revive; showRevive on a phone plays a rewarded video; every other case here shows the death
    /// screen.
    /// </summary>
    [Theory]
    [InlineData(false, false, false, false, false, "death")]
    [InlineData(true, true, false, false, false, "revive")]
    [InlineData(true, false, false, false, false, "death")]
    [InlineData(false, false, true, false, false, "free")]
    [InlineData(false, false, false, true, true, "video")]
    [InlineData(false, false, false, true, false, "death")]
    public void BrokenPlayerGetsTheReviveOrDeathScreen(bool ad, bool canRevive, bool vip, bool showRevive, bool mobile, string screen)
    {
        Start(BattleRoyale);
        if (ad)
        {
            Singleton<AdsManager>.Instance.LoadRewardedForTest();
        }
        Singleton<DataManager>.Instance.SetPurchasesForTest(vip, false);
        Progress.SetSpinnerCanRevive(canRevive);
        Singleton<AdsManager>.Instance.showRevive = showRevive;
        Application.platform = mobile ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        Player.killer = Top(1);
        string log = Log(() => Break(Player));
        // The video case shows no canvas and is recognised by the ad manager's log line.
        string shown = Menu.reviveCanvas.activeSelf ? (Menu.freeRevive.activeSelf ? "free" : "revive")
            : Menu.playerDiesCanvas.activeSelf ? "death" : log.Contains("Rewarded video shown") ? "video" : "none";
        Assert.Equal(screen, shown);
        Assert.Equal(("AI 1", 3), (Singleton<AdsManager>.Instance.killername, Singleton<AdsManager>.Instance.spinnerRank));
        if (screen == "death")
        {
            Assert.Equal(("AI 1", "3", false), (Menu.killerText.text, Menu.rankText.text, Menu.inGameCanvas.activeSelf));
        }
        // Only the video case counts the match at this point.
        Assert.Equal(screen == "video" ? 1 : 0, Progress.GetTotalMatch());
    }

    [Fact]
    public void CrownModeRespawnsBrokenTops()
    {
        Start(GameManager.GameMode.Crown, "0,0,100,0");
        GameObject first = Players.currentPlayer;
        Spinner ai = Top(1);
        Break(Player);
        Break(ai);
        Spinner alone = Top(0);
        alone.gameObject.SendMessage("OnCollisionEnter", Wall("bounce", new Vector3(1, 0, 0)));
        // Left alone after a bounce, the last AI targets its own transform.
        Assert.Same(alone.transform, alone.target);
        Frames(1.1f);
        Spinner back = Players.players.Last().GetComponent<Spinner>();
        // 1.1 s later AI 1 is back as aggresive2 at its start position, while the player is still
        // the same object.
        Assert.Equal(("AI 1", Spinner.AIType.aggresive2, ai.startPosition), (back._name, back.aiType, back.transform.position));
        Assert.Same(first, Players.currentPlayer);
        Frames(2f);
        Assert.NotSame(first, Players.currentPlayer);
        // After 2 more seconds the player is a new object, launched at 30 forward.
        Assert.Equal(30f, Player.rb.velocity.z, 3);
    }
}
