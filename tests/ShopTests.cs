/*
 * Drives the character shop carousel: which neighbouring skins are shown, and how locked,
 * unlocked, new and upgraded skins look. It also covers holding an arrow, selecting a skin or the
 * random slot, buying through the store and upgrading with coins. The Shop helper sets each
 * space-separated key to true in ObscuredPrefs, runs the optional before-script, then opens the
 * shop and waits 0.2 s. Numeric keys act as unlock flags and isUpgradedN keys as upgrade flags, as
 * the purchase and upgrade tests confirm. Each name reads RUNNER n for index n-1, and the random
 * slot sits to the left of index 0.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    static Image Image(Play play, string name) => play["Shop/" + name].GetComponent<Image>();

    static string Text(Play play, string name) => play["Shop/" + name].GetComponent<Text>().text;

    static Play Shop(string setup = "", string before = "")
    {
        var play = new Play();
        // RemoveEmptyEntries makes the default empty setup mark nothing at all.
        foreach (string key in setup.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)) ObscuredPrefs.SetBool(key, true);
        play.Do(before + "activate Shop\nwait 0.2");
        return play;
    }

    [Fact]
    public void ShopShowsTheCharactersAroundTheCurrentOne()
    {
        using var play = Shop();
        // With nothing unlocked the shop opens at index 0. That skin is shown in gray with a clear
        // spotlight and GetNow instead of Select, its left neighbour is the random slot, and
        // nothing lies further left.
        Assert.Equal("front0", Image(play, "Character").sprite.name);
        Assert.Equal("random", Image(play, "LeftImage").sprite.name);
        Assert.False(Image(play, "LeftLeftImage").enabled);
        Assert.Equal("front1", Image(play, "RightImage").sprite.name);
        Assert.Equal("front2", Image(play, "RightRightImage").sprite.name);
        Assert.Equal("RUNNER 1", Text(play, "Name"));
        Assert.Equal("SHOOTER", Text(play, "SpecialName"));
        Assert.True(play["Shop/GetNow"].activeSelf);
        Assert.False(play["Shop/Select"].activeSelf);
        Assert.Equal("GrayScale", Image(play, "Character").material.name);
        Assert.Equal(Color.clear, Image(play, "Spotlight").color);

        play.Do("send Shop RightButton");
        Assert.Equal("random", Image(play, "LeftLeftImage").sprite.name);
        // From index 1, two lefts reach the random slot, where the left arrow hides and the unlock
        // info appears.
        play.Do("send Shop LeftButton\nsend Shop LeftButton");
        Assert.Equal("random", Image(play, "Character").sprite.name);
        Assert.Equal("RANDOM\nCHARACTER", Text(play, "Name"));
        Assert.False(play["Shop/Left"].activeSelf);
        Assert.True(play["Shop/CharactersUnlockedInfo"].activeSelf);
    }

    [Fact]
    public void LooksFollowLockedUnlockedNewAndUpgraded()
    {
        // Skins 0, 1 and 2 are unlocked and skin 2 is upgraded, and skin 1 is started once before
        // the reload. At 0 the shop shows the new badge, full colour and a white spotlight. Skin 1
        // shows no new badge, and skin 2 shows the upgraded badge with a gold spotlight and no
        // upgrade button.
        using var play = Shop("0 1 2 isUpgraded2", "send PlayerSpawner SelectSkin 1\nsend Menu StartGame\nsend PlayerSpawner SelectSkin 0\nreload\n");
        Assert.True(play["Shop/NewBadge"].activeSelf);
        Assert.True(play["Shop/Select"].activeSelf);
        Assert.Null(Image(play, "Character").material);
        Assert.Equal(Color.white, Image(play, "Spotlight").color);
        play.Do("send Shop RightButton");
        Assert.False(play["Shop/NewBadge"].activeSelf);
        play.Do("send Shop RightButton");
        Assert.True(play["Shop/UpgradedBadge"].activeSelf);
        Assert.False(play["Shop/UpgradeSuperMove"].activeSelf);
        Assert.Equal(new Color(1f, 0.85f, 0.2f), Image(play, "Spotlight").color);
    }

    [Fact]
    public void HoldingAnArrowStepsFasterAndStopsAtTheEnd()
    {
        using var play = Shop();
        // Holding steps faster over time: the first step comes by 0.55 s, the next 0.25 s later
        // and the next 0.2 s after that. It stops at RUNNER 31, index 30, where the right arrow
        // and right image hide. Holding left for 20 s ends on the random slot.
        play.Do("send Shop RightButtonDown\nwait 0.55");
        Assert.Equal("RUNNER 2", Text(play, "Name"));
        play.Do("wait 0.25");
        Assert.Equal("RUNNER 3", Text(play, "Name"));
        play.Do("wait 0.2");
        Assert.Equal("RUNNER 4", Text(play, "Name"));
        play.Do("wait 6");
        Assert.Equal("RUNNER 31", Text(play, "Name"));
        Assert.False(play["Shop/Right"].activeSelf);
        Assert.False(Image(play, "RightImage").enabled);
        play.Do("send Shop LeftButtonDown\nwait 20");
        Assert.Equal("RANDOM\nCHARACTER", Text(play, "Name"));
        Assert.False(play["Shop/Left"].activeSelf);
    }

    [Fact]
    public void SelectAppliesTheCharacterOrARandomUnlockedOne()
    {
        using var play = Shop("0 3 7");
        // With skins 0, 3 and 7 unlocked, three rights reach index 3, and Select saves it, plays
        // its sound and spawns Player3. Four lefts then reach the random slot, and two Selects set
        // RandomCharacter.
        play.Do("wait 1\nsend SoundManager UnMuteSFX\nsend Shop RightButton\nsend Shop RightButton\nsend Shop RightButton\nsend Shop SelectButton");
        Assert.Equal(3, ObscuredPrefs.GetInt("currentSkin"));
        Assert.True(play.Saw("sound character_selected3"));
        Assert.Equal("Player3(Clone)", AppSettings.PlayerObject.name);
        for (int i = 0; i < 4; i++) play.Do("send Shop LeftButton");
        play.Do("send Shop SelectButton\nsend Shop SelectButton");
        Assert.True(ObscuredPrefs.GetBool("RandomCharacter"));
        Assert.Equal("RANDOM\nCHARACTER", Text(play, "Name"));
        play.Do("send Shop RightButton");
        Assert.Equal("RUNNER 1", Text(play, "Name"));
        // Each time the shop is reopened with random chosen, Select must land on one of the
        // unlocked skins 0, 3 or 7.
        for (int i = 0; i < 10; i++)
        {
            play.Do("deactivate Shop\nactivate Shop\nsend Shop SelectButton");
            Assert.Contains(AppSettings.ActualPlayerSkin, new[] { 0, 3, 7 });
        }
    }

    [Fact]
    public void GetNowUnlocksOnlyWhenTheStoreIsPaid()
    {
        using var play = Shop();
        play.Do("send Shop RightButton\nsend Shop GetNowButton\nwait 0.05");
        Assert.True(play.Saw("not paid"));
        Assert.False(ObscuredPrefs.GetBool("1"));
        Assert.True(play["Shop/GetNow"].activeSelf);

        // The store request id is the second word of the last printed "store: " line. Paying it
        // lets the next GetNow unlock skin 1 and swap GetNow for Select.
        AppStore.Pay(Engine.Printed.FindLast(l => l.StartsWith("store: ")).Split(' ')[1]);
        play.Do("send Shop GetNowButton\nwait 0.05");
        Assert.True(ObscuredPrefs.GetBool("1"));
        Assert.True(play["Shop/Select"].activeSelf);
        Assert.False(play["Shop/GetNow"].activeSelf);
    }

    [Fact]
    public void UpgradeCostsFourThousandCoins()
    {
        using var play = Shop("0 4 isUpgraded4");
        // At 3999 coins, one short of the cost, the upgrade button is disabled with the locked
        // sprite and no upgrade happens.
        ObscuredPrefs.SetInt("coins", 3999);
        play.Do("send Shop ShowUpgradePopUp\nsend Shop UpgradeHero");
        Assert.False(play["Shop/UpgradePopUp/UpgradeButton"].GetComponent<Button>().interactable);
        Assert.Equal("button_locked", play["Shop/UpgradePopUp/UpgradeButton"].GetComponent<Image>().sprite.name);
        Assert.False(ObscuredPrefs.GetBool("isUpgraded0"));

        ObscuredPrefs.SetInt("coins", 4000);
        ObscuredPrefs.SetInt("gamesplayed", 9);
        // At 4000 coins the upgrade takes all of them. The analytics line counts skins 0 and 4 as
        // unlocked, and skin 4 plus the newly upgraded skin 0 as upgraded.
        play.Do("send Shop ShowUpgradePopUp\nsend Shop UpgradeHero\nwait 0.3");
        Assert.Equal(0, ObscuredPrefs.GetInt("coins"));
        Assert.True(ObscuredPrefs.GetBool("isUpgraded0"));
        Assert.True(play.Saw("analytics Upgrading_Hero games_played=9, games_since_last_upgrade=9, unlocked_characters=2, upgraded_characters=2"));
        Assert.False(play["Shop/UpgradePopUp"].activeSelf);
        Assert.True(play["Shop/UpgradedBadge"].activeSelf);
    }
}
