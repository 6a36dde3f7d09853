/*
 * Tests of a single run: starting, jumping, obstacles, scoring, springs and time warps, stars,
 * death and restart, world completion, pausing, the camera and idle motion. Start opens a new
 * Game, sets how many promos were already shown, moves right to the wanted world and starts a run
 * 1.2 s before returning. Its default of 3 promos matches the rows in which no promo shows at game
 * over, so a death then restarts the run. Checks read the player's Rigidbody2D, transforms, texts
 * and printed lines, and each test ends with NoErrors.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class RunTests {
    static GameController Gc => GameController.gc;

    /// <summary>A run in world w started 1.2 s ago; promo is the promos already shown this session.</summary>
    static Game Start(int w = 0, int promo = 3) {
        Game g = new Game();
        GameMaster.promoCount = promo;
        // Ten stars are given only for a later world; each RightArrow with a 1.5 s wait moves one
        // world to the right.
        if (w > 0) GameMaster.collectedStars = 10;
        g.Do("wait 2");
        for (int i = 0; i < w; i++) g.Do("key RightArrow", "wait 1.5");
        g.Do("click StartButton", "wait 1.2");
        return g;
    }

    static Rigidbody2D Body(Game g) => g.Get<Rigidbody2D>("Player");

    static float Z(Game g, string path) => g.Find(path).transform.localEulerAngles.z;

    [Fact]
    public void StartRun_CountsAttemptSpawnsObstaclesOnTimeWithChosenCharacter() {
        Game g = new Game();
        g.Do("wait 2");
        GameMaster.currentCharName = FriendNameEnum.Friends.lulu;
        g.Do("click StartButton", "wait 1.2");
        Assert.False(Gc.gameover);
        Assert.Equal("Attempts: 1", g.Text("AttemptText"));
        Assert.Equal("luluSprite", g.Get<SpriteRenderer>("MainChar").sprite.name);
        // Obj_1 is out by 1.2 s, Obj_2 appears between 1.2 and 2.7 s and Obj_3 between 2.7 and 4.2
        // s.
        Assert.NotNull(g.Find("Obj_1(Clone)"));
        Assert.Null(g.Find("Obj_2(Clone)"));
        g.Do("wait 1.5");
        Assert.NotNull(g.Find("Obj_2(Clone)"));
        Assert.Null(g.Find("Obj_3(Clone)"));
        g.Do("wait 1.5");
        Assert.NotNull(g.Find("Obj_3(Clone)"));
        Assert.Equal(1, g.Find("PauseButton").transform.localScale.x, 2);
        Assert.True(g.Get<Button>("PauseButton").interactable);
        Assert.False(g.Get<Button>("StartButton").interactable);
        g.NoErrors();
    }

    [Fact]
    public void Jump_DoubleJumpAfterLanding_NotInPause_JetpackWhileSpaceHeld() {
        Game g = Start();
        // Space before the first landing only shows "Go!" and counts no jump; after landing, a
        // jump leaves at speed 5.
        g.Do("key Space");
        Assert.Equal("Go!", g.Text("JumpText"));
        g.Do("hit Ground", "key Space");
        Assert.Equal("Jumps: 1", g.Text("JumpText"));
        Assert.Equal(5, Body(g).velocity.magnitude, 3);
        // Of two more presses in the air only one counts, so the count stops at 2 until the next
        // landing.
        g.Do("key Space", "key Space");
        Assert.Equal("Jumps: 2", g.Text("JumpText"));
        // After a landing, Space during pause counts nothing; once unpaused, the same press makes
        // jump 3.
        g.Do("hit Ground", "key Escape", "key Space");
        Assert.Equal("Jumps: 2", g.Text("JumpText"));
        g.Do("key Escape", "key Space");
        Assert.Equal("Jumps: 3", g.Text("JumpText"));

        // With the jetpack, holding Space sets gravity scale 0.5 and a climb near 10 (precision 0
        // rounds to whole units); the speed still reads 10 half a second later, and no jump is
        // counted.
        CharacterMovement.cm.jetpack = true;
        Body(g).velocity = Vector2.zero;
        g.Do("hold Space 1");
        Assert.Equal(0.5f, Body(g).gravityScale);
        Assert.Equal(10, Body(g).velocity.y, 0);
        g.Do("wait 0.5");
        Assert.Equal(10, Body(g).velocity.y, 0);
        Assert.Equal("Jumps: 3", g.Text("JumpText"));
        g.NoErrors();
    }

    /// <summary>What an obstacle's look is: angle, place, size and its light's colour.</summary>
    static float[] Look(Game g, string obj) {
        Transform t = g.Find(obj + "(Clone)/Body").transform;
        // Uses the Light child's colour when there is one and otherwise the body's own renderer,
        // so obstacles without a light can still be compared.
        Color c = (t.Find("Light") ?? t).GetComponent<SpriteRenderer>().color;
        return new[] { t.localEulerAngles.z, t.localPosition.x, t.localPosition.y, t.localScale.x, c.r, c.g, c.b };
    }

    /// <summary>
    /// Sums the absolute change of every look value, taking the angle through DeltaAngle so a turn
    /// from 359° to 1° counts as 2, not 358.
    /// </summary>
    static float Moved(float[] a, float[] b) {
        float d = Math.Abs(Mathf.DeltaAngle(a[0], b[0]));
        for (int i = 1; i < a.Length; i++) d += Math.Abs(a[i] - b[i]);
        return d;
    }

    /// <summary>
    /// pauses marks obstacles that must freeze in pause, and stops marks those that must settle
    /// after game over; a false value only skips that check. Motion means a summed change above
    /// 0.01, and stillness below 0.5.
    /// </summary>
    [Theory]
    [InlineData(0, "Obj_1", true, true)]
    [InlineData(0, "Obj_2", true, true)]
    [InlineData(1, "Obj_4", true, true)]
    [InlineData(1, "Obj_5", true, true)]
    [InlineData(2, "Obj_7", false, true)]
    [InlineData(2, "Obj_8", false, false)]
    [InlineData(3, "Obj_10", false, false)]
    public void Obstacles_MoveInRun_StopInPauseAndAtGameOver(int world, string obj, bool pauses, bool stops) {
        // No promos shown yet makes the first death a full game over (see the Death_FullGameOver
        // rows), which the later gameover check needs.
        Game g = Start(world, promo: 0);
        g.Do("wait 3");
        float[] a = Look(g, obj);
        g.Do("wait 0.5");
        Assert.True(Moved(a, Look(g, obj)) > 0.01f);
        g.Do("key Escape");
        a = Look(g, obj);
        g.Do("wait 0.5");
        if (pauses) Assert.Equal(a, Look(g, obj));
        g.Do("key Escape", $"hit {obj}(Clone)/Body", "wait 6");
        Assert.True(Gc.gameover);
        a = Look(g, obj);
        g.Do("wait 0.5");
        // Obj_7's light turns red at game over.
        if (obj == "Obj_7") Assert.Equal(Color.red, g.Get<SpriteRenderer>("Obj_7(Clone)/Body/Light").color);
        if (stops) Assert.True(Moved(a, Look(g, obj)) < 0.5f);
        g.NoErrors();
    }

    [Fact]
    public void Pass_ScoresOutOfObstacleCount_ResetOnRestart() {
        Game g = Start();
        // ScoreText keeps a font tag before the passed/total count, here 1/3 after the first
        // obstacle.
        g.Do("hit Obj_1(Clone)/Score");
        Assert.Equal("<font=\"PixelSplitter-Bold SDF\">1/3", g.Text("ScoreText"));
        g.Do("wait 1.5", "hit Obj_2(Clone)/Score");
        Assert.Equal("<font=\"PixelSplitter-Bold SDF\">2/3", g.Text("ScoreText"));
        // With 3 promos already shown and no other rule met, a death restarts within 1.1 s instead
        // of ending the game, and the score goes back to 0/3.
        g.Do("hit Obj_1(Clone)/Body", "wait 1.1");
        Assert.False(Gc.gameover);
        Assert.Equal("<font=\"PixelSplitter-Bold SDF\">0/3", g.Text("ScoreText"));
        g.NoErrors();
    }

    [Fact]
    public void Spring_BouncesAndSpendsJumps_TimeWarp_SlowsForItsTimer() {
        Game g = Start(4);
        // The spring throws the player at speed 7 and spends the jumps, so Space right after only
        // shows "Go!"; the spring itself rises more than 0.3 within 0.18 s and is back in place a
        // second later.
        g.Do("hit Ground", "hit Obj_13(Clone)/Spring");
        Assert.Equal(7, Body(g).velocity.magnitude, 3);
        g.Do("key Space");
        Assert.Equal("Go!", g.Text("JumpText"));
        float y = g.Find("Obj_13(Clone)/Spring").transform.localPosition.y;
        g.Do("wait 0.18");
        Assert.True(g.Find("Obj_13(Clone)/Spring").transform.localPosition.y > y + 0.3f);
        g.Do("wait 1");
        Assert.Equal(y, g.Find("Obj_13(Clone)/Spring").transform.localPosition.y, 3);
        g.NoErrors();

        g = Start(5);
        g.Do("hit Obj_16(Clone)/Warp");
        // A warp sets timeScale to 0.1, and 12 s spent in pause does not use up its timer; it is
        // still slow 5 s later and ended after 6 more. Touching the same warp again does nothing,
        // while another warp slows time again.
        Assert.Equal(0.1f, Time.timeScale);
        g.Do("key Escape", "wait 12", "key Escape");
        Assert.Equal(0.1f, Time.timeScale);
        g.Do("wait 5");
        Assert.Equal(0.1f, Time.timeScale);
        g.Do("wait 6");
        Assert.Equal(1, Time.timeScale);
        g.Do("hit Obj_16(Clone)/Warp");
        Assert.Equal(1, Time.timeScale);
        g.Do("hit Obj_17(Clone)/Warp", "wait 0.1");
        Assert.Equal(0.1f, Time.timeScale);
        g.NoErrors();
    }

    [Fact]
    public void Star_CountsInWorldAndGlobally_SlotClearedAndSaved() {
        Game g = Start();
        // Collecting adds to both the world and the global count, shows "1/2" for world 0, removes
        // the star and clears slot 0.
        g.Do("hit Obj_1(Clone)/StarHolder/Star");
        Assert.Equal(1, GameMaster.worlds[0].collectedStar);
        Assert.Equal(1, GameMaster.collectedStars);
        Assert.Equal("1", g.Text("StarText"));
        Assert.Equal("<font=\"PixelSplitter-Bold SDF\">1/2", g.Text("LevelStarsText"));
        Assert.Null(g.Find("Obj_1(Clone)/StarHolder/Star"));
        Assert.False(GameMaster.worldsStar[0][0]);

        // After the reload slot 0 is still cleared and slot 2 still true, and the next run builds
        // Obj_1's holder without its star.
        g = new Game(data: g.Data);
        Assert.Equal(1, GameMaster.collectedStars);
        Assert.False(GameMaster.worldsStar[0][0]);
        Assert.True(GameMaster.worldsStar[0][2]);
        g.Do("wait 2", "click StartButton", "wait 1.2");
        Assert.NotNull(g.Find("Obj_1(Clone)/StarHolder"));
        Assert.Null(g.Find("Obj_1(Clone)/StarHolder/Star"));
        g.NoErrors();
    }

    [Fact]
    public void StarCap_WorldStarsNeverExceedMax_GlobalStopsRising() {
        Game g = Start();
        // With world 0's two stars already counted, a third raises neither count, and the level
        // reads "Complete!".
        GameMaster.worlds[0].collectedStar = 2;
        GameMaster.collectedStars = 2;
        g.Do("hit Obj_1(Clone)/StarHolder/Star");
        Assert.Equal(2, GameMaster.worlds[0].collectedStar);
        Assert.Equal(2, GameMaster.collectedStars);
        Assert.Equal("Complete!", g.Text("LevelStarsText"));
        Assert.True(GameMaster.worlds[0].completeStars);
        g.NoErrors();
    }

    [Fact]
    public void Death_SavesBestWithFlag_RestartsAfterOneSecond() {
        Game g = Start();
        // The best score is saved and flagged at the moment of death; gameover clears between 0.9
        // and 1.1 s, and the player returns within another second as attempt 2.
        g.Do("hit Obj_1(Clone)/Score", "hit Obj_1(Clone)/Body");
        Assert.True(Gc.gameover);
        Assert.Null(g.Find("Player"));
        Assert.Equal(1, GameMaster.worlds[0].bestScore);
        Assert.Equal("New best!", g.Text("BestText"));
        Assert.NotNull(g.Find("HighScoreFlag"));
        g.Do("wait 0.9");
        Assert.True(Gc.gameover);
        g.Do("wait 0.2");
        Assert.False(Gc.gameover);
        Assert.Null(g.Find("Player"));
        g.Do("wait 1");
        Assert.NotNull(g.Find("Player"));
        Assert.Equal("Attempts: 2", g.Text("AttemptText"));
        g.NoErrors();
        // A reload confirms that the best score was written to the saved data.
        new Game(data: g.Data);
        Assert.Equal(1, GameMaster.worlds[0].bestScore);
    }

    /// <summary>
    /// Each row ends in a full game over by a different rule: with no promos yet the promo service
    /// starts, an unrated fifth game shows the rate panel and a rated tenth game shows an
    /// interstitial; afterwards the start button is usable again.
    /// </summary>
    [Theory]
    [InlineData(0, false, 0, "Promo: service started")]
    [InlineData(4, false, 3, null)]
    [InlineData(9, true, 3, "Ads: interstitial shown")]
    public void Death_FullGameOver_WhenPromoRateOrAdRuleApplies(int played, bool rated, int promo, string printed) {
        Game g = new Game();
        GameMaster.promoCount = promo;
        GameMaster.gamePlayed = played;
        GameMaster.rated = rated;
        g.Do("wait 2", "click StartButton", "wait 1.2", "hit Obj_1(Clone)/Body", "wait 2");
        Assert.True(Gc.gameover);
        Assert.Null(g.Find("Player"));
        Assert.True(g.Get<Button>("StartButton").interactable);
        if (printed == null) Assert.NotNull(g.Find("RatePanel"));
        else Assert.True(g.Printed(printed));
        g.NoErrors();
    }

    [Fact]
    public void CompleteWorld_ConqueredTextAndFlag_OneLife_Reward_NoBlood() {
        Game g = Start();
        GameMaster.life = 3;
        // Passing all three obstacles completes the world and removes the player; the text shows
        // by 2.5 s, the conquered flag is set between 2.5 and 5.5 s, and the game over comes
        // between 5.5 and 10.5 s with one extra life, the reward text and no explosion.
        g.Do("wait 3", "hit Obj_1(Clone)/Score", "hit Obj_2(Clone)/Score", "hit Obj_3(Clone)/Score");
        Assert.True(Gc.completeStat);
        Assert.Null(g.Find("Player"));
        g.Do("wait 2.5");
        Assert.Equal("Earth\nConquered!", g.Text("CompleteText"));
        Assert.False(GameMaster.worlds[0].conquered);
        g.Do("wait 3");
        Assert.True(GameMaster.worlds[0].conquered);
        Assert.False(Gc.gameover);
        g.Do("wait 5");
        Assert.True(Gc.gameover);
        Assert.Equal(4, GameMaster.life);
        Assert.NotNull(g.Find("HighScoreFlag"));
        Assert.Equal("Conqueror's reward", g.Text("RewardText"));
        Assert.Equal("", g.Text("CompleteText"));
        Assert.Null(g.Find("Explode"));
        g.NoErrors();
    }

    [Fact]
    public void Pause_ByEscapeButtonAndLeavingApp_FreezesAndResumes() {
        Game g = Start();
        g.Do("wait 0.5");
        // This velocity must come back unchanged after the body has spent the pause as Static.
        Body(g).velocity = new Vector2(0, 3);
        g.Do("key Escape");
        Assert.True(Gc.pause);
        Assert.NotNull(g.Find("PausePanel"));
        Assert.Null(g.Find("PauseButton"));
        Assert.Equal(RigidbodyType2D.Static, Body(g).bodyType);
        Assert.True(g.Printed("Ads: interstitial shown"));
        g.Do("key Escape");
        Assert.False(Gc.pause);
        Assert.Null(g.Find("PausePanel"));
        Assert.Equal(new Vector2(0, 3), Body(g).velocity);

        g.Do("click PauseButton");
        Assert.True(Gc.pause);
        g.Do("click ResumeButton");
        Assert.False(Gc.pause);
        Assert.NotNull(g.Find("PauseButton"));

        // Clearing Out lets the check below see only lines from leaving and returning to the app;
        // that path pauses with the panel but shows no interstitial.
        g.Out.Clear();
        g.Do("pause on", "pause off");
        Assert.True(Gc.pause);
        Assert.NotNull(g.Find("PausePanel"));
        Assert.False(g.Printed("interstitial"));
        g.Do("click ResumeButton");
        Assert.False(Gc.pause);
        g.NoErrors();
    }

    [Fact]
    public void Camera_ZoomsFollowsAndDriftsToShipWhenIdle() {
        Game g = new Game();
        Transform cam = g.Find("MainCamera").transform;
        // In the menu the camera settles at size 4, stays at x 0 through about 29.5 s of idling,
        // and has drifted past 0.5 by 32.5 s.
        g.Do("wait 2.5");
        Assert.Equal(4, Camera.main.orthographicSize, 2);
        g.Do("wait 27");
        Assert.Equal(0, cam.position.x, 2);
        g.Do("wait 3");
        Assert.True(cam.position.x > 0.5f);

        // Starting zooms in to size 3 and back to 4 within another 1.5 s near the origin; after
        // landing, the distance to the player more than halves in a second while z stays at -10.
        g.Do("click StartButton", "wait 2");
        Assert.Equal(3, Camera.main.orthographicSize, 1);
        g.Do("wait 1.5");
        Assert.Equal(4, Camera.main.orthographicSize, 2);
        Assert.True(((Vector2) cam.position).magnitude < 0.5f);
        g.Do("hit Ground");
        Transform player = g.Find("Player").transform;
        float before = ((Vector2) (cam.position - player.position)).magnitude;
        g.Do("wait 1");
        Assert.True(((Vector2) (cam.position - player.position)).magnitude < before / 2);
        Assert.Equal(-10, cam.position.z, 2);
        g.NoErrors();
    }

    /// <summary>Whether the key icon's notification punch plays within 3 s.</summary>
    static bool Punches(Game g) {
        bool punched = false;
        for (int i = 0; i < 30; i++) {
            g.Do("wait 0.1");
            // Any sampled x scale other than 1 counts, so one punched sample in 30 is enough.
            punched |= g.Find("KeyIcon").transform.localScale.x != 1;
        }
        return punched;
    }

    [Fact]
    public void IdleMotion_WorldSpinsAndCoasts_NotificationsFollowersLighting() {
        Game g = new Game();
        g.Do("wait 2");
        Assert.Equal(Color.white, g.Get<MeshRenderer>("WorldLight").material.color);
        Assert.True(Punches(g));

        // During a run the punch does not play and the world turns about 5° per second; the
        // particle follows the player fully, and the shadow only in x and y.
        g.Do("click StartButton", "wait 1.2");
        Assert.False(Punches(g));
        float z = Z(g, "World");
        g.Do("wait 1");
        Assert.Equal(5, Mathf.DeltaAngle(z, Z(g, "World")), 1);
        Transform player = g.Find("Player").transform;
        Assert.Equal(player.position, g.Find("PlayerParticle").transform.position);
        Assert.Equal((Vector2) player.position, (Vector2) g.Find("PlayerShadow").transform.position);
        // Pause stops the spin; after a death the world only coasts, by less than 0.5° in the next
        // second.
        g.Do("key Escape");
        z = Z(g, "World");
        g.Do("wait 1", "key Escape");
        Assert.Equal(z, Z(g, "World"));

        g.Do("hit Obj_1(Clone)/Body", "wait 4");
        z = Z(g, "World");
        g.Do("wait 1");
        float coast = Mathf.DeltaAngle(z, Z(g, "World"));
        Assert.True(coast > 0 && coast < 0.5f);

        // A paid no-ads purchase sets the notification scale to 1.3 and starts the arrow bobbing.
        IAPButton.answerPaid = true;
        g.Do("click NoAdsButton", "wait 0.6", "click BuyNoAdsButton", "wait 0.6");
        Assert.Equal(1.3f, g.Find("NewNotification").transform.localScale.x, 2);
        Transform arrow = g.Find("NewArrow").transform;
        float y = arrow.localPosition.y;
        g.Do("wait 0.25");
        Assert.NotEqual(y, arrow.localPosition.y);
        g.NoErrors();
    }
}
