/*
 * Tests the splash, remote settings, house ads, featured and interstitial banners, the more-games
 * button and JalmevanAPI logging. Settings come from a database file that tests edit through
 * Database or replace through the FIREBASE_DATABASE variable, and ANDROID_INSTALLED_PACKAGES sets
 * which example games count as installed. Most checks read Output, where opened URLs, sounds and
 * analytics events appear as tagged lines in call order, so several assertions match a multi-line
 * block with carriage returns removed.
 */
using System;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenveTec;

public class SdkTests : GameTest
{
    [Fact]
    public void SplashReadsRemoteSettingsIntoTheConfigAndOpensTheClawMachine()
    {
        // Scene index 0 is the Splash; one second in, the remote settings have already filled
        // EasyConfigFile, and 2.5 seconds later it moves on.
        Run("load 0", "wait 1");
        EasyConfigFile config = EasyConfigFile.Instance;
        Assert.Equal("com.example.clawmachine", config.bundleIdAndroid);
        Assert.Equal("sample-android-banner", config.adUnitIdAndroid);
        Assert.Equal("https://play.example.com/store/apps/dev?id=sample-publisher", config.androidPublisherURL);
        Assert.True(config.replaceInterstitialAdWithBanner);
        Assert.True(config.hzReady);
        Assert.True(MoreGamesManager.enabledOnServer);
        Assert.True(DatabaseManager.IsInitialized);
        Assert.Equal("Splash", Scene);
        Run("wait 2.5");
        Assert.Equal("ClawMachineScene", Scene);
        // JalmevanAPI.Ads resolves to the same AdManager component found in the claw machine
        // scene.
        Assert.Same(Get<AdManager>("AdManager"), JalmevanAPI.Ads);
    }

    [Fact]
    public void WithoutTheDatabaseTheSplashStillOpensTheClawMachine()
    {
        // Pointing the database at a file that does not exist makes both settings reads fail; the
        // game still reaches the claw machine, and the house ad gets no texture.
        Environment.SetEnvironmentVariable("FIREBASE_DATABASE", folder + "/missing.json");
        StartGame();
        Assert.Contains("Error loading global values", Output);
        Assert.Contains("Error getting the changed values", Output);
        Assert.False(DatabaseManager.IsInitialized);
        Assert.Equal("ClawMachineScene", Scene);
        Assert.Null(Get<RawImage>("HouseAds").texture);
    }

    [Fact]
    public void HouseAdsShowAGameNotInstalledAndATapOpensAndLogsThatGame()
    {
        Environment.SetEnvironmentVariable("ANDROID_INSTALLED_PACKAGES", "com.example.bubblepop");
        StartGame();
        // Texture names start with the game name before a dash; with bubblepop installed only
        // fruitmatch and racingcar remain, so next is whichever of them is not shown.
        string shown = Get<RawImage>("HouseAds").texture.name.Split('-')[0], next = shown == "fruitmatch" ? "racingcar" : "fruitmatch";
        Assert.True(Get<RawImage>("HouseAds").enabled);
        Assert.True(Find("HouseAdsLabel").activeSelf);
        Assert.Null(Find("HouseAdsLoading"));
        float scale = Find("HouseAds").transform.localScale.x;
        Run("wait 0.2");
        // The scale differs after 0.2 seconds, so the house ad pulses while shown.
        Assert.NotEqual(scale, Find("HouseAds").transform.localScale.x);
        // The player installs the game shown, so the tap picks the other one next.
        Environment.SetEnvironmentVariable("ANDROID_INSTALLED_PACKAGES", "com.example.bubblepop,com.example." + shown);
        Run("press HouseAds");
        // The tap opens the store page of the shown game, logs the click under two events, then
        // shows the one game still not installed.
        Assert.Contains($"[open url] market://details?id=com.example.{shown}\n[analytics] house_ads click=com.example.{shown}\n"
            + $"[analytics] promotion_banner_click bundle_id=com.example.{shown}\n[analytics] house_ads show=com.example.{next}", Output.Replace("\r", ""));
    }

    [Fact]
    public void HouseAdsShowNothingWhenEveryGameIsInstalled()
    {
        Environment.SetEnvironmentVariable("ANDROID_INSTALLED_PACKAGES", "com.example.bubblepop,com.example.racingcar,com.example.fruitmatch");
        StartGame();
        Assert.False(Get<RawImage>("HouseAds").enabled);
        // With all three example games installed nothing is shown, and the event names the claw
        // machine's own bundle id.
        Assert.Contains("[analytics] house_ads installed_all_games=com.example.clawmachine", Output);
    }

    [Fact]
    public void WhenTheSettingsDisableMoreGamesNeitherButtonNorHouseAdsShow()
    {
        Database(db => db["app-settings"]["global"]["enableMoreGames"] = false);
        StartGame();
        Assert.False(Find("MoreGamesButton").activeSelf);
        Assert.False(Find("HouseAds").activeSelf);
        // The same setting also disables the interstitial, which logs a refusal instead of
        // showing.
        Run("send InterstitialBanner Load", "wait 0.1", "send InterstitialBanner Show");
        Assert.Contains("Interstitial is disabled", Output);
    }

    [Fact]
    public void TheMoreGamesButtonOpensThePublisherPageAndLogs()
    {
        // Per-app settings sit under the bundle id with dots replaced by dashes.
        Database(root => root["app-settings"]["com-example-clawmachine"]["showMoreGamesAndroidURL"] = "https://play.example.com/store/apps/dev?id=claw-publisher");
        StartGame();
        Run("press MoreGamesButton");
        Assert.Contains("[analytics] click_more_games_button\n[open url] https://play.example.com/store/apps/dev?id=claw-publisher", Output.Replace("\r", ""));
    }

    [Fact]
    public void TheFeaturedBannerShowsItsGameLogsOnceAndIgnoresNewDataForTenSeconds()
    {
        Environment.SetEnvironmentVariable("ANDROID_INSTALLED_PACKAGES", "com.example.racingcar");
        StartGame();
        // Only racingcar is installed here, so bubblepop is a game to promote and gets its install
        // button.
        Run("send FeaturedBanner SetData com.example.bubblepop", "send FeaturedBanner SetActive true", "wait 0.1");
        Assert.Equal("bubblepop-banner.png", Get<RawImage>("FeaturedImage").texture.name);
        Assert.False(Find("FeaturedLoading").activeSelf);
        Assert.True(Find("InstallButton").activeSelf);
        // Data sent right after is ignored, so install still opens bubblepop.
        Run("send FeaturedBanner SetData com.example.racingcar", "press InstallButton");
        Assert.Contains("[open url] market://details?id=com.example.bubblepop", Output);
        Run("wait 10", "send FeaturedBanner SetData com.example.bubblepop");
        // Split yields one more part than there are matches, so 2 means the show event was logged
        // once; resending bubblepop after ten seconds adds no log.
        Assert.Equal(2, Output.Split("promotion_feature_show").Length);
        Run("wait 10", "send FeaturedBanner SetData com.example.racingcar");
        // Twenty seconds in, racingcar is accepted; being installed, it shows no install button,
        // and the show count rises to two.
        Assert.False(Find("InstallButton").activeSelf);
        Assert.Equal(3, Output.Split("promotion_feature_show").Length);
    }

    [Fact]
    public void TheInterstitialLoadsArtForItsOrientationShowsWhenReadyHidesAndOpensTheStore()
    {
        Environment.SetEnvironmentVariable("ANDROID_INSTALLED_PACKAGES", "com.example.bubblepop");
        StartGame();
        InterstitialBanner banner = Get<InterstitialBanner>("InterstitialBanner");
        banner.Load(CommonOrientation.Portrait);
        // Show right after Load finds no art yet and is refused; 0.1 seconds later the same call
        // shows the banner.
        banner.Show();
        Assert.Contains("Interstitial is not ready", Output);
        Assert.False(Find("InterstitialBanner").activeSelf);
        Run("wait 0.1", "send InterstitialBanner Show");
        Assert.True(Find("InterstitialBanner").activeSelf);
        Assert.False(Find("InterstitialLoading").activeSelf);
        Assert.EndsWith("-portrait.png", Get<RawImage>("InterstitialImage").texture.name);
        // Portrait art is sized 700 by 1000.
        Assert.Equal(new Vector2(700, 1000), Get<RectTransform>("InterstitialImage").sizeDelta);
        Run("press InterstitialInstall");
        Assert.Contains("[analytics] promotion_portrait_click", Output);
        Run("press InterstitialClose");
        Assert.False(Find("InterstitialBanner").activeSelf);
    }

    [Fact]
    public void PanelsFillBetweenSiblingsAndTheLoadingIconSpinsUntilTheImageHasATexture()
    {
        // Emptying the small more-games list still lets the banner data load.
        Database(db => db["more-games"]["small"] = new JsonArray());
        Environment.SetEnvironmentVariable("ANDROID_INSTALLED_PACKAGES", "com.example.bubblepop");
        StartGame();
        // These sizes are the space left between sibling elements inside their parent panels.
        Assert.Equal(new Vector2(800, 635), Get<RectTransform>("PanelMiddle").sizeDelta);
        Assert.Equal(new Vector2(485, 100), Get<RectTransform>("RowRight").sizeDelta);
        Assert.Contains("Loaded banner data", Output);
        float angle = Find("HouseAdsLoading").transform.localEulerAngles.z;
        Run("wait 0.5");
        // With no texture yet, the loading icon turns 30 degrees clockwise in half a second,
        // compared to three decimal places.
        Assert.Equal(angle - 30, Find("HouseAdsLoading").transform.localEulerAngles.z, 3);
    }

    [Fact]
    public void JalmevanApiEventsAndScreensReachAnalytics()
    {
        StartGame();
        JalmevanAPI.LogEvent("level_start");
        JalmevanAPI.LogEvent("level_end", "score", "20");
        JalmevanAPI.LogScreen("Shop");
        // Parameters follow the event name as name=value, and screens are logged as "screen"
        // followed by the screen name.
        Assert.Contains("[analytics] level_start\n[analytics] level_end score=20\n[analytics] screen Shop\n", Output.Replace("\r", ""));
    }
}
