/*
 * Covers the in-app store wrapper, the loss offer, the daily reward timing, the time since the
 * last session, skins and the social-page rewards. Console output is captured into log so the
 * store's printed messages can be asserted, the clock is pinned to one moment, and listeners count
 * rewards and skin purchases; Dispose, which xUnit calls after each test, puts all of this back.
 * Shop stocks the store before its first frame so prices and amounts are shown at start. StubStore
 * sets prices, makes start-up fail and completes purchases.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SaveLoad;
using TMPro;
using UnbiasedTimeManager;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static DemoScene;

public class PurchaseSkinRewardTests : GameTest, IDisposable
{
    /// <summary>
    /// The fixed moment the pinned clock returns.
    /// </summary>
    static readonly DateTime day = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);
    /// <summary>
    /// The same moment in milliseconds from 1900-01-01 UTC, the unit lastTimeReward is stored in.
    /// </summary>
    static readonly ulong dayMs = (ulong)(day - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// The real output, restored in Dispose.
    /// </summary>
    readonly TextWriter console = Console.Out;
    int rewards, skinsBought;

    public PurchaseSkinRewardTests()
    {
        Console.SetOut(log);
        FirebaseManager.Events.Clear();
        UnbiasedTime.Clock = () => day;
        // These events are static, so the listeners are removed in Dispose; otherwise counts would
        // leak into later tests.
        EventManager.OnReward.AddListener(CountReward);
        SkinController.OnSkinPurchased.AddListener(CountSkin);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        UnbiasedTime.Clock = () => DateTime.UtcNow;
        UnbiasedTime.ForceFailure = false;
        LevelManager.Cave = 0;
        EventManager.OnReward.RemoveListener(CountReward);
        SkinController.OnSkinPurchased.RemoveListener(CountSkin);
    }

    void CountReward() => rewards++;
    void CountSkin() => skinsBought++;

    static TextMeshProUGUI Tmp()
    {
        TextMeshProUGUI t = Make<TextMeshProUGUI>("Text", null);
        // "?" marks a text that nothing has written yet.
        t.text = "?";
        return t;
    }

    static TextMeshProUGUI[] Texts(int n) => Enumerable.Range(0, n).Select(i => Tmp()).ToArray();

    // The demo shop stocked before it starts, a "you got" panel and a closed craft panel (woken, then hidden).
    static DemoScene Shop(out YouGotPanel got)
    {
        DemoScene s = DemoScene.Build();
        Purchaser p = s.purchaser;
        // Two gold packs: the first gives 100 gold and 10 tools, the second 500 gold and no tools.
        p.IAPName = new[] { "gold1", "gold2" }; p.IAPgoldValues = new[] { 100, 500 }; p.IAPtoolsValues = new[] { 10, 0 };
        p.coinsValueText = Texts(2); p.toolsValueText = Texts(2); p.priceCosts = Texts(2);
        p.extraslotCost.text = p.sub01Cost.text = "?";
        p.offerPanel.SetActive(false);
        // "ability1" is the product id that later buys a level of the clicked ability.
        BuyEverythingForAnything.Instance.ids = new[] { "", "ability1" };

        got = Make<YouGotPanel>("YouGot", null);
        got.gold = Tmp(); got.tools = Tmp();
        got.goldImage = Make("GoldImage", null); got.toolsImage = Make("ToolsImage", null);
        got.panel = Make("Panel", null);
        got.panel.SetActive(false);

        GameObject craft = Make("Craft", null);
        craft.SetActive(false);
        CraftPanel panel = Make<CraftPanel>("CraftPanel", craft.transform);
        Make("Back", panel.transform, typeof(SpriteRenderer));
        panel.selector = Make("Selector", craft.transform).transform;
        panel.levelUpVFX = Make("LevelUpVfx", craft.transform).transform;
        panel.AutoFillButton = Make<Button>("AutoFill", craft.transform);
        // Switching the craft panel on and straight off lets it wake while staying hidden.
        craft.SetActive(true);
        craft.SetActive(false);
        Host.RunFrames(1);
        return s;
    }

    [Fact]
    public void Shop_ShowsAmountsAndPrices_AndAPaidGoldPackIsGranted()
    {
        // Only gold1 and the subscription get prices; products without a set price show $0.99.
        StubStore.SetPrice("gold1", "$1.99");
        StubStore.SetPrice(Purchaser.sub01, "$4.99");
        Purchaser p = Shop(out YouGotPanel got).purchaser;
        Assert.Equal(new[] { "100", "500", "10", "0" }, p.coinsValueText.Concat(p.toolsValueText).Select(t => t.text));
        Assert.Equal(new[] { "$1.99", "$0.99", "$0.99", "$0.99" }, p.priceCosts.Concat(new[] { p.extraslotCost, p.noAdsCost }).Select(t => t.text));
        // Subscription prices get a "/week" suffix on both labels.
        Assert.Equal(new[] { "$4.99/week", "$4.99/week" }, new[] { p.sub01Cost.text, p.sub01Cost1.text });

        Assert.Equal(PurchaseProcessingResult.Complete, StubStore.CompletePurchase("gold1"));
        Assert.Equal(100, GoldCounter.Gold);
        Assert.Equal(10, ToolsCounter.Tools);
        Assert.True(got.panel.activeSelf && got.gold.text == "+100" && got.tools.text == "+10");
        // Each granted purchase records an event named after its id.
        Assert.Equal(new[] { "IAP gold1" }, FirebaseManager.Events);
    }

    [Fact]
    public void APurchaseTheGameStarts_StaysUnpaid_AndGrantsNothing()
    {
        Purchaser p = Shop(out YouGotPanel got).purchaser;
        // Selects an ability so the ability1 purchase has a target.
        ASlots.GetASlot(AbilityType.ballsCount).Click();
        p.BuyConsumable("gold2");
        p.BuyNonConsumable(Purchaser.extraslot);
        p.BuySubscription(Purchaser.sub01);
        p.BuyConsumable(Purchaser.noads);
        p.BuyConsumable("ability1");
        p.BuyConsumable("unknown");
        Host.RunSeconds(1);

        // Five known products are declined; the unknown id fails before reaching the store and
        // prints its own message.
        Assert.Equal(5, Regex.Matches(log.ToString(), "', PurchaseFailureReason: PaymentDeclined").Count);
        Assert.Contains("BuyProductID: FAIL", log.ToString());
        Assert.Equal(0, GoldCounter.Gold + ToolsCounter.Tools);
        Assert.DoesNotContain(true, LoadingData.rewards);
        Assert.False(p.sub01hasReceipt || p.NoAdsIsPurchased || got.panel.activeSelf);
        Assert.Equal(0, ASlots.GetASlot(AbilityType.ballsCount).aData.level + ASlots.GetASlot(AbilityType.inventorySlots).aData.level);
        Assert.Empty(FirebaseManager.Events);
    }

    [Fact]
    public void ACompletedPurchase_GrantsWhatItsIdSays()
    {
        DemoScene s = Shop(out _);
        SmelterBooster booster = UnityEngine.Object.FindObjectOfType<SmelterBooster>();
        // The banner is shown before any purchase.
        Assert.True(AppodealInitializer.BannerShown);

        StubStore.CompletePurchase(Purchaser.sub01);
        // The subscription marks reward index 4 and the tested and receipt flags, and hides the
        // banner.
        Assert.True(LoadingData.rewards[4] && s.purchaser.sub01tested && s.purchaser.sub01hasReceipt);
        Assert.False(AppodealInitializer.BannerShown);
        booster.BoostIndex = 0;
        // While the subscription is owned, a BoostIndex set to 0 reads back as 2.
        Assert.Equal(2, booster.BoostIndex);

        StubStore.CompletePurchase(Purchaser.extraslot);
        Assert.Equal(1, ASlots.GetASlot(AbilityType.inventorySlots).aData.level);

        StubStore.CompletePurchase(Purchaser.noads);
        Assert.True(LoadingData.rewards[5] && s.purchaser.NoAdsIsPurchased);

        ASlots.GetASlot(AbilityType.ballsCount).Click();
        StubStore.CompletePurchase("ability1");
        Assert.Equal(1, ASlots.GetASlot(AbilityType.ballsCount).aData.level);
        // The ability purchase records two extra events besides its IAP event.
        Assert.Equal(new[] { "IAP sub01", "IAP extraslot", "IAP noads", "IAP ability1", "ItemsPurchased real_ability1", "ItemsPurchased ability1 real" },
            FirebaseManager.Events);
    }

    [Fact]
    public void AFailedStoreStart_BlanksThePrices_AndBuyingFails()
    {
        StubStore.FailInit(InitializationFailureReason.NoProductsAvailable);
        Purchaser p = Shop(out _).purchaser;
        // A failed start leaves price labels blank instead of "?".
        Assert.All(p.priceCosts.Concat(new[] { p.extraslotCost, p.sub01Cost }), t => Assert.Equal("", t.text));
        Assert.Equal("InitProblem", p.GetRealCost("gold1"));
        p.BuyConsumable("gold1");
        Assert.Contains("BuyProductID FAIL. Not initialized.", log.ToString());
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, "RestorePurchases FAIL. Not supported")]
    [InlineData(RuntimePlatform.IPhonePlayer, "RestorePurchases continuing: True")]
    public void RestorePurchases_ActsOnlyOnApplePlatforms(RuntimePlatform platform, string said)
    {
        Purchaser p = Shop(out _).purchaser;
        Host.SetPlatform(platform);
        // Only the iPhone run continues the restore; Android prints that it is not supported.
        p.RestorePurchases();
        Assert.Contains(said, log.ToString());
    }

    static void Lose()
    {
        // The stage goes back to start before each loss, so every call counts as a fresh loss.
        LevelManager.LevelStage = LevelStage.start;
        // Taking away all current HP causes the loss.
        HPBar.Instance.AddHp(-HPBar.Instance.HP);
    }

    [Fact]
    public void OnALoss_TheOfferOpensEverySecondTimePastCave5_UnlessTriedBefore()
    {
        LoadingData.enters = 1;
        DemoScene s = Shop(out _);
        GameObject offer = s.purchaser.offerPanel;
        LevelManager.Cave = 5;
        Lose();
        // A loss in cave 5 never opens the offer.
        Assert.False(offer.activeSelf);
        LevelManager.Cave = 6;
        Lose();
        Assert.False(offer.activeSelf);
        Lose();
        // In cave 6 the second loss opens it, the first does not.
        Assert.True(offer.activeSelf);

        offer.SetActive(false);
        s.purchaser.sub01tested = true;
        // Once the subscription has been tried, two more losses open nothing.
        Lose(); Lose();
        Assert.False(offer.activeSelf);
    }

    static ServerTime Launch()
    {
        ServerTime time = Make<ServerTime>("ServerTime", null);
        // A new ServerTime object with two frames acts as a fresh launch.
        Host.RunFrames(2);
        return time;
    }

    [Fact]
    public void DailyReward_FirstTimeIsStored_MoreThanADayLaterRewards()
    {
        Launch();
        // The first launch only stores the current time and gives no reward.
        Assert.Equal(dayMs, LoadingData.levelData.lastTimeReward);
        Assert.True(UnbiasedTime.Instance == null);

        UnbiasedTime.Clock = () => day.AddDays(1).AddSeconds(1);
        Launch();
        // One day and one second later a reward is given and the stamp moves to the new time:
        // 86,400,000 ms per day plus 1,000 gives 86,401,000.
        Assert.Equal(1, rewards);
        Assert.Equal(dayMs + 86_401_000, LoadingData.levelData.lastTimeReward);
    }

    [Fact]
    public void NoDailyReward_AtExactlyADay_WithoutTheTime_OrInTheTutorial()
    {
        // Exactly one day before the pinned moment.
        LoadingData.levelData.lastTimeReward = dayMs - ServerTime.oneDayInMs;
        // Exactly one day is not enough: no reward.
        Launch();
        UnbiasedTime.Clock = () => day.AddDays(2);
        // Two days later, but the time cannot be obtained, so again no reward.
        UnbiasedTime.ForceFailure = true;
        Launch();
        Assert.True(UnbiasedTime.Instance != null);

        UnbiasedTime.ForceFailure = false;
        Make("Hand", null, typeof(HandCursor));
        GameObject spots = Make("Spots", null);
        spots.SetActive(false);
        TutorialSpot spot = Make<TutorialSpot>("Spot", spots.transform);
        spot.spot = Make("Inner", spot.transform);
        spots.SetActive(true);
        // With a tutorial present a launch gives no reward either.
        Make("Tutorial", null, typeof(TutorialManager));
        Launch();
        Assert.Equal(0, rewards);
        // None of the three launches moved the stamp.
        Assert.Equal(dayMs - ServerTime.oneDayInMs, LoadingData.levelData.lastTimeReward);
    }

    [Fact]
    public void MinutesSinceLastSession_AreWorkedOutOnAwake_AndSavedOnPauseAndQuit()
    {
        double now = (DateTime.Now - new DateTime(2001, 1, 1)).TotalMinutes;
        // Session time is counted in minutes from the same local epoch the test uses; 90 minutes
        // ago should read back as about 90.
        LoadingData.levelData.lastTimeSession = now - 90;
        Assert.InRange(Launch().minutesPastFromLastGame, 89.9, 91);

        foreach (Action leave in new Action[] { () => Host.Pause(true), Host.Quit })
        {
            LoadingData.levelData.lastTimeSession = 0;
            leave();
            // Both pausing and quitting store the current time.
            Assert.InRange(LoadingData.levelData.lastTimeSession, now, now + 1);
        }
    }

    static SpriteSkin Skinned(bool active)
    {
        GameObject go = Make("Skinned", null, typeof(SpriteRenderer));
        go.SetActive(active);
        SpriteSkin skin = go.AddComponent<SpriteSkin>();
        // Sprites follow skin order: 0 default, 1 bee, 2 silver; skin 3 has none.
        skin.sprites = new[] { new Sprite { name = "default" }, new Sprite { name = "bee" }, new Sprite { name = "silver" } };
        return skin;
    }

    static string Shown(SpriteSkin skin) => skin.GetComponent<SpriteRenderer>().sprite?.name;

    [Fact]
    public void BuySkin_OwnsIt_SwitchesEverySkin_SetSkinSwitches_SellAllClearsOwnership()
    {
        SpriteSkin shown = Skinned(true), hidden = Skinned(false);
        SkinController skins = Make<SkinController>("Skins", null);
        skins.BuySkin(2);
        // Owning skin 2 sets only that index in the four-entry list.
        Assert.Equal(new[] { false, false, true, false }, LoadingData.skins);
        Assert.Equal(SkinType.skinSilver, Skin.SkinType);
        // The inactive object switches too.
        Assert.Equal(new[] { "silver", "silver" }, new[] { Shown(shown), Shown(hidden) });
        Assert.Equal(1, skinsBought);

        skins.SetSkin(3);
        // Skin 3 has no sprite, so none is shown.
        Assert.Null(Shown(shown));
        skins.SetSkin(1);
        Assert.Equal(new[] { "bee", "bee" }, new[] { Shown(shown), Shown(hidden) });
        Assert.Equal(1, LoadingData.chosenSkin);
        // Choosing a skin saves it without counting as a purchase.
        Assert.Equal(1, skinsBought);
        skins.SellAllSkins();
        Assert.DoesNotContain(true, LoadingData.skins);
    }

    static TwitterSubscribeButton Follow(bool firstPage)
    {
        GameObject root = Make("Social", null);
        // The root stays off until the fields are set, so the button wakes with them in place.
        root.SetActive(false);
        TwitterSubscribeButton button = Make<TwitterSubscribeButton>("Follow", root.transform);
        button.ownedIndicator = Make("Unclaimed", button.transform);
        // The flag picks which of two pages the button stands for; the test shows they open
        // different links.
        button.isIceStorm = firstPage;
        root.SetActive(true);
        return button;
    }

    [Fact]
    public void SocialButton_OpensItsPage_AndGrants25ToolsOncePerPage()
    {
        TwitterSubscribeButton button = Follow(true);
        Assert.True(button.ownedIndicator.activeSelf);
        Host.Click(button.gameObject);
        Assert.Equal(button.twitterPath, Host.LastOpenedUrl);
        // The first click opens the page and grants 25 tools, marking reward index 2.
        Assert.Equal(25, ToolsCounter.Tools);
        Assert.True(LoadingData.rewards[2]);
        Assert.False(button.ownedIndicator.activeSelf);

        TwitterSubscribeButton again = Follow(true);
        // A new button for the same page starts already claimed, and clicking it adds nothing.
        Assert.False(again.ownedIndicator.activeSelf);
        Host.Click(again.gameObject);
        Assert.Equal(25, ToolsCounter.Tools);

        TwitterSubscribeButton other = Follow(false);
        Assert.True(other.ownedIndicator.activeSelf);
        Host.Click(other.gameObject);
        Assert.NotEqual(button.twitterPath, Host.LastOpenedUrl);
        // The other page is claimed separately under reward index 3, for another 25.
        Assert.Equal(50, ToolsCounter.Tools);
        Assert.True(LoadingData.rewards[3]);
    }
}
