/*
 * xUnit tests that drive a scripted Game through command strings passed to Do. They then check the
 * static GameMaster state, on-screen texts and printed output lines for daily rewards, keys, the
 * character store, the paid no-ads item and lives, rating, social links, life refill, saving and
 * reloading, achievements and the choice of ad at game over. Most tests build their game through
 * Start and end in Done. A reload passes the earlier game's Data to a new Game, so the saved
 * values are read back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class RewardTests {
    /// <summary>
    /// Computed once, when the class is first used, in the current culture's short date format; the
    /// asserts expect collectRewardDays to hold dates in this same form.
    /// </summary>
    static readonly string Today = DateTime.Now.Date.ToShortDateString();

    /// <summary>Starts a fresh game whose first deaths make a full game over.</summary>
    static Game Start(SystemLanguage language = SystemLanguage.English) {
        Game g = new Game(1, language);
        // Two seconds let the menu finish opening before the test changes any state.
        g.Do("wait 2");
        return g;
    }

    /// <summary>Every click and hit reached a shown object, and no script threw.</summary>
    static void Done(Game g) {
        // Fails on any output line reporting a click or hit on an object that was hidden or
        // disabled.
        Assert.DoesNotContain(g.Out, l => l.EndsWith("not interactable") || l.EndsWith("not on screen"));
        g.NoErrors();
    }

    /// <summary>
    /// Puts the save into the state of a new day: the key count is set, the last play date moves
    /// back one day and every claimed day is forgotten, so the next resume ("pause off") checks for
    /// a reward again.
    /// </summary>
    static void NewDay(int keys) {
        GameMaster.collectedKeys = keys;
        GameMaster.LastPlayDate = DateTime.Now.AddDays(-1);
        GameMaster.collectRewardDays.Clear();
    }

    [Fact]
    public void DailyRewardGivesAKeyOnceADayAndANoticeAtTheCap() {
        Game g = Start();
        // The first start of the day already records today, so no claim panel appears until NewDay
        // rewinds the date.
        Assert.Null(g.Find("ClaimRewardPanel"));
        Assert.Contains(Today, GameMaster.collectRewardDays);

        NewDay(0);
        g.Do("pause off", "wait 0.6");
        Assert.Equal("Your daily reward", g.Text("RewardText"));
        g.Do("click ClaimButton", "wait 1.2");
        Assert.Equal(1, GameMaster.collectedKeys);
        Assert.Equal("1", g.Text("KeyText"));
        Assert.Null(g.Find("ClaimRewardPanel"));
        // A second resume on the same day after claiming must not offer the reward again.
        g.Do("pause off", "wait 0.6");
        Assert.Null(g.Find("ClaimRewardPanel"));

        // At the 99-key cap the panel shows only a notice with no claim button, yet the day still
        // counts as collected, and closing the panel leaves the keys unchanged.
        NewDay(99);
        g.Do("pause off", "wait 0.6");
        Assert.Equal("You hold the most keys you can carry", g.Text("RewardText"));
        Assert.Null(g.Find("ClaimButton"));
        Assert.Contains(Today, GameMaster.collectRewardDays);
        g.Do("click BackButton", "wait 0.6");
        Assert.Equal(99, GameMaster.collectedKeys);
        Assert.Null(g.Find("ClaimRewardPanel"));
        Done(g);
    }

    /// <summary>
    /// GetKey adds a signed count and clamps the result to 0..99, with "MAX" shown at the top; for
    /// example 97 + 5 = 102 is clamped to 99 and 3 - 5 = -2 to 0.
    /// </summary>
    [Theory]
    [InlineData(0, 3, 3, "3")]
    [InlineData(10, -4, 6, "6")]
    [InlineData(97, 5, 99, "MAX")]
    [InlineData(99, 1, 99, "MAX")]
    [InlineData(3, -5, 0, "0")]
    public void KeysAddSpendAndClampToMax(int keys, int count, int expected, string label) {
        Game g = Start();
        GameMaster.collectedKeys = keys;
        GameController.gc.GetKey(count);
        Assert.Equal(expected, GameMaster.collectedKeys);
        Assert.Equal(label, g.Text("KeyText"));
        Done(g);
    }

    [Fact]
    public void StoreBuysACharacterWithKeysAndEquipsIt() {
        Game g = Start();
        GameMaster.collectedKeys = 7;
        // zyzo costs 5 keys, shown as "X5", so buying it from 7 leaves 2; the purchase also equips
        // it, moves the tick and reports its achievement.
        g.Do("click StoreButton", "wait 1", "click zyzo");
        Assert.Equal("X5", g.Text("PriceText"));
        g.Do("click BuyCharacterButton");
        Assert.Equal(2, GameMaster.collectedKeys);
        Assert.Contains(FriendNameEnum.Friends.zyzo, GameMaster.buyedCharacters);
        Assert.Equal(FriendNameEnum.Friends.zyzo, GameMaster.currentCharName);
        Assert.NotNull(g.Find("zyzo/Tick"));
        Assert.Null(g.Find("bobo/Tick"));
        Assert.True(g.Printed("Achievements: ach_char_zyzo reported"));

        // Choosing an owned character shows SelectText and the buy button then selects it, so the
        // last choice, zyzo, is the sprite the next run uses.
        g.Do("click bobo");
        Assert.NotNull(g.Find("SelectText"));
        g.Do("click BuyCharacterButton", "click zyzo", "click BuyCharacterButton", "click CloseStoreButton", "wait 1",
            "click StartButton", "wait 0.2");
        Assert.Equal("zyzoSprite", g.Get<SpriteRenderer>("MainChar").sprite.name);
        Done(g);
    }

    /// <summary>
    /// lulu costs 10 keys and is refused with 9; maxx, feta and nana stay locked even at 99 keys
    /// and show their unlock reason instead of a price.
    /// </summary>
    [Theory]
    [InlineData("lulu", 9, "X10")]
    [InlineData("maxx", 99, "Rate to unlock")]
    [InlineData("feta", 99, "Share to unlock")]
    [InlineData("nana", 99, "Buy No Ads to unlock")]
    public void StoreRefusesLockedOrUnaffordableCharacters(string name, int keys, string shown) {
        Game g = Start();
        GameMaster.collectedKeys = keys;
        g.Do("click StoreButton", "wait 1", "click " + name);
        // A locked character has no PriceText, so the shown text is read from LockReasonText
        // instead.
        Assert.Equal(shown, g.Find("PriceText") != null ? g.Text("PriceText") : g.Text("LockReasonText"));
        g.Do("click BuyCharacterButton");
        Assert.Equal(keys, GameMaster.collectedKeys);
        // bobo is the only character owned at the start, so the list must be unchanged after the
        // refused purchase.
        Assert.Equal(new[] { FriendNameEnum.Friends.bobo }, GameMaster.buyedCharacters);
        Assert.NotNull(g.Find(name + "/Lock"));
        Done(g);
    }

    [Fact]
    public void NoAdsPurchaseGrantsOnlyWhenPaid() {
        Game g = Start();
        // IAPButton.answerPaid is a static switch for the store's answer; while it is false the
        // purchase is reported unpaid and grants nothing.
        g.Do("click NoAdsButton", "wait 1", "click BuyNoAdsButton");
        Assert.True(g.Printed("Store: answered unpaid for no_ads; nothing granted"));
        Assert.Equal(0, GameMaster.collectedKeys);
        Assert.False(GameMaster.purchased);
        Assert.NotNull(g.Find("PanelWithAd"));

        // Once paid, no-ads grants 20 keys, sets purchased, swaps the panel and, by the next store
        // visit, gives ownership of nana and tisa.
        IAPButton.answerPaid = true;
        g.Do("click BuyNoAdsButton");
        Assert.Equal(20, GameMaster.collectedKeys);
        Assert.True(GameMaster.purchased);
        Assert.NotNull(g.Find("PanelNoAd"));
        Assert.Null(g.Find("PanelWithAd"));
        g.Do("click ClosePurchaseButton", "wait 1", "click StoreButton", "wait 1");
        Assert.Contains(FriendNameEnum.Friends.nana, GameMaster.buyedCharacters);
        Assert.Contains(FriendNameEnum.Friends.tisa, GameMaster.buyedCharacters);
        Assert.Null(g.Find("nana/Lock"));
        Done(g);
    }

    [Fact]
    public void RatingFromThePopupUnlocksMaxx() {
        Game g = Start();
        // With four games played, the coming game over is the fifth, which shows the rate panel to
        // a player who has not rated (compare the rows of the game-over theory below).
        GameMaster.gamePlayed = 4;
        g.Do("focus on");
        Assert.False(GameMaster.rated);
        g.Do("click StartButton", "wait 1.2", "hit Obj_1(Clone)/Body", "wait 0.6", "click RateButton");
        Assert.True(g.Printed("OpenURL https://play.google.com/store/apps/details?id=com.example.game"));
        // Returning focus after opening the store page marks the game rated; the panel closes,
        // maxx's achievement is reported and the new-item notification appears.
        g.Do("focus on", "wait 0.6");
        Assert.True(GameMaster.rated);
        Assert.Null(g.Find("RatePanel"));
        Assert.NotNull(g.Find("NewNotification"));
        Assert.True(g.Printed("Achievements: ach_char_maxx reported"));
        g.Do("click StoreButton", "wait 1");
        Assert.Contains(FriendNameEnum.Friends.maxx, GameMaster.buyedCharacters);

        // Shown again after the store hid it, the arrow keeps one bob of 5 units (10% overshoot).
        IAPButton.answerPaid = true;
        g.Do("click CloseStoreButton", "wait 1.25", "click NoAdsButton", "wait 0.6", "click BuyNoAdsButton");
        Transform arrow = g.Find("NewArrow").transform;
        // Samples the arrow 60 times at 0.02 s, 1.2 s in all; the 5.6 bound leaves room for the
        // 5.5 peak of a 10% overshoot on a 5-unit bob.
        for (int i = 0; i < 60; i++) {
            g.Do("wait 0.02");
            Assert.InRange(arrow.localPosition.y, 0, 5.6f);
        }
        Done(g);
    }

    /// <summary>
    /// Simplified Chinese opens a different page, while Traditional Chinese falls back to the same
    /// page as English.
    /// </summary>
    [Theory]
    [InlineData(SystemLanguage.English, "https://www.facebook.com/examplestudio/")]
    [InlineData(SystemLanguage.ChineseSimplified, "https://weibo.com/examplestudio")]
    [InlineData(SystemLanguage.ChineseTraditional, "https://www.facebook.com/examplestudio/")]
    public void LikeOpensThePageForTheLanguage(SystemLanguage language, string url) {
        Game g = Start(language);
        g.Do("click LikeButton");
        Assert.True(g.Printed("OpenURL " + url));
        Done(g);
    }

    [Fact]
    public void VideoRefuelsAndABoughtLifeRaisesTheMaximum() {
        Game g = Start();
        // With no lives left, the death offers the video, which refuels to 5; an unpaid life
        // purchase leaves maxLife at 5, and a paid one raises both maxLife and life to 6.
        GameMaster.life = 0;
        g.Do("click StartButton", "wait 1.2", "hit Obj_1(Clone)/Body", "wait 1", "click VideoButton");
        Assert.Equal(5, GameMaster.life);
        g.Do("click BuyLifeButton");
        Assert.Equal(5, GameMaster.maxLife);
        IAPButton.answerPaid = true;
        g.Do("wait 1", "click BuyLifeButton");
        Assert.Equal(6, GameMaster.maxLife);
        Assert.Equal(6, GameMaster.life);
        Assert.Equal(1, g.Find("Lives").transform.childCount);
        Done(g);
    }

    /// <summary>
    /// The rows fit fillCount = overdue / 6 + 1 (integer division) when the due time has passed and
    /// life is below 5, with life capped at 5: 13 minutes gives 2 + 1 = 3, so 2 lives become 5; 60
    /// minutes gives 11; a due time one minute ahead gives 0; and at 5 lives nothing is filled.
    /// </summary>
    [Theory]
    [InlineData(2, 13, 3, 5)]
    [InlineData(2, 5, 1, 3)]
    [InlineData(0, 30, 6, 5)]
    [InlineData(0, 60, 11, 5)]
    [InlineData(2, -1, 0, 2)]
    [InlineData(5, 13, 0, 5)]
    public void LivesRefillOnePerSixMinutesOverdue(int life, int overdue, int fill, int after) {
        Game g = Start();
        GameMaster.life = life;
        GameMaster.time = DateTime.Now.AddMinutes(-overdue);
        LifeManager.lm.StartCheck();
        Assert.Equal(fill, LifeManager.lm.fillCount);
        Assert.Equal(after, GameMaster.life);
        Done(g);
    }

    [Fact]
    public void ASecondStartShowsWhatTheFirstSaved() {
        Game g = Start();
        // Collects both stars of world 0 and passes one obstacle before dying, so the reload
        // should see 2 stars and a best score of 1.
        g.Do("click StartButton", "wait 1.2", "hit Obj_1(Clone)/StarHolder/Star", "hit Obj_1(Clone)/Score", "wait 3",
            "hit Obj_3(Clone)/StarHolder/Star", "hit Obj_3(Clone)/Body", "wait 1");
        GameMaster.collectedKeys = 7;
        g.Do("click StoreButton", "wait 1", "click zyzo", "click BuyCharacterButton", "click CloseStoreButton", "wait 1",
            "click SettingButton", "wait 1", "click MusicButton", "key RightArrow", "wait 2", "click StartButton", "wait 0.2");
        Done(g);

        g = new Game(data: g.Data);
        g.Do("wait 2");
        Assert.Equal("2", g.Text("StarText"));
        Assert.Equal("2", g.Text("KeyText"));
        Assert.Equal(1, GameMaster.worlds[0].bestScore);
        // The two collected stars clear slots 0 and 2, and slot 1 of world 0 is false by default
        // (as the merge test shows), so all three read false.
        Assert.Equal(new[] { false, false, false }, GameMaster.worldsStar[0]);
        Assert.Equal(FriendNameEnum.Friends.zyzo, GameMaster.currentCharName);
        Assert.Contains(FriendNameEnum.Friends.zyzo, GameMaster.buyedCharacters);
        Assert.True(g.Get<AudioSource>("Music").mute);
        Assert.Equal(1, ChangeWorld.change.worldIndex);
        Done(g);
    }

    [Fact]
    public void StarTableMergesTheSavedValuesIntoTheLevels() {
        Game g = Start();
        // Saved lists of other lengths are merged slot by slot: a one-entry list for world 0 keeps
        // the level defaults for slots 1 and 2, a cleared slot in world 1 stays cleared, and world
        // 2's fourth entry is dropped, so each world keeps three slots.
        GameMaster.worldsStar[0] = new List<bool> { false };
        GameMaster.worldsStar[1][2] = false;
        GameMaster.worldsStar[2] = new List<bool> { false, true, false, true };
        GameMaster.gameMaster.Save();

        g = new Game(data: g.Data);
        Assert.Equal(new[] { false, false, true }, GameMaster.worldsStar[0]);
        Assert.Equal(new[] { true, false, false }, GameMaster.worldsStar[1]);
        Assert.Equal(new[] { false, true, false }, GameMaster.worldsStar[2]);
        Done(g);
    }

    [Fact]
    public void AchievementsAreReportedOnceAtTheirMilestones() {
        Game g = Start();
        // Two runs each end in death, the first after taking a star, so the first-game-over and
        // first-star milestones are each reached once, and the second game over must not report
        // them again.
        g.Do("click StartButton", "wait 1.2", "hit Obj_1(Clone)/StarHolder/Star", "hit Obj_1(Clone)/Body", "wait 1",
            "click StartButton", "wait 1.2", "hit Obj_1(Clone)/Body", "wait 1");
        Assert.Equal(2, GameMaster.gameOverCount);
        Assert.Single(g.Out, l => l == "Achievements: ach_gameover_1 reported at 100%");
        Assert.Single(g.Out, l => l == "Achievements: ach_stars_1 reported at 100%");
        Assert.False(g.Printed("ach_gameover_10"));
        Assert.False(g.Printed("ach_stars_6"));
        Done(g);
    }

    [Fact]
    public void AdsShowBannerAtGameOverInterstitialOnPauseAndPromos() {
        Game g = Start();
        // The banner is hidden during the run and pausing shows an interstitial; a death after
        // resuming brings the banner back at the bottom and starts the promo service, and the next
        // death shows a promo.
        g.Do("click StartButton", "wait 1.7");
        Assert.True(g.Printed("Ads: banner hidden"));
        g.Do("click PauseButton");
        Assert.True(g.Printed("Ads: interstitial shown"));
        Assert.NotNull(g.Find("PausePanel"));
        g.Do("click ResumeButton", "hit Obj_1(Clone)/Body");
        Assert.False(GameController.gc.pause);
        Assert.True(g.Printed("Ads: banner shown at the bottom"));
        Assert.True(g.Printed("Promo: service started"));
        g.Do("wait 1", "click StartButton", "wait 1.2", "hit Obj_1(Clone)/Body");
        Assert.True(g.Printed("Promo: promo shown"));
        Assert.Equal(2, GameMaster.promoCount);
        Done(g);
    }

    /// <summary>
    /// The rows set the order: an unrated player at 5 or 10 games sees the rate panel; a rated one
    /// at 10 or 20 sees an interstitial even with no promos shown yet; otherwise a promo shows
    /// while fewer than 3 have been shown, and at 3 nothing shows.
    /// </summary>
    [Theory]
    [InlineData(5, false, 0, "rate")]
    [InlineData(10, false, 0, "rate")]
    [InlineData(10, true, 0, "interstitial")]
    [InlineData(20, true, 3, "interstitial")]
    [InlineData(5, true, 0, "promo")]
    [InlineData(7, false, 2, "promo")]
    [InlineData(7, false, 3, "none")]
    public void GameOverShowsRateThenInterstitialThenPromo(int played, bool rated, int promos, string shown) {
        Game g = Start();
        // Set one below played because the run's own game over counts as a game.
        GameMaster.gamePlayed = played - 1;
        GameMaster.rated = rated;
        GameMaster.promoCount = promos;
        g.Do("click StartButton", "wait 1.2", "hit Obj_1(Clone)/Body", "wait 0.6");
        Assert.Equal(shown == "rate", g.Find("RatePanel") != null);
        Assert.Equal(shown == "interstitial", g.Printed("Ads: interstitial shown"));
        Assert.Equal(shown == "promo", g.Printed("Promo:"));
        Done(g);
    }
}
