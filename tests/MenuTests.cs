/*
 * Drives the menu scene as a player would and checks what it shows, stores and reads back. Each
 * test starts a fresh game through the Game helpers, which write prefs to a new temporary file
 * unless one is passed in. Restarting with the same file is how persistence is checked.
 * Canvas.reset(1) clears progress, and reset(0) grants 1000 money and a 1000 high score.
 * Engine.Run is needed after most actions, because dialogs, animations and saves only take effect
 * as engine time passes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Looks up a named child of the plane's entry in the selection list, such as "Tick" or "lock".
    /// </summary>
    static Transform Item(int plane, string part) => Game.Canvas.planeSelction[plane].transform.Find(part);
    /// <summary>
    /// Builds an opaque colour with no blue. For example, Colour(225, 9) is the red and Colour(225,
    /// 125) the orange that the list uses.
    /// </summary>
    static Color Colour(byte r, byte g) => new Color32(r, g, 0, 255);

    [Fact]
    public void OpeningTapLoadsTheMenuWithTheSavedProgress()
    {
        Game.Start();
        Game.Find<openingscript>("Opening").close();
        Assert.Contains("close", Game.Find<Animator>("Opening").triggers);
        // The Opening object outlives its close animation. It is still there after 0.25 seconds
        // and gone after 0.5 seconds.
        Engine.Run(0.25);
        Assert.NotNull(GameObject.Find("Opening"));
        Engine.Run(0.25);
        Assert.Null(GameObject.Find("Opening"));
        Assert.Equal("MONEY: 0", Game.Label(Game.Canvas.menus[0], "MONEY (1)"));
        Assert.Equal("HighScore: 0", Game.Label(Game.Canvas.menus[0], "Highscore (1)"));
        Assert.Equal(new[] { "Cub", "nothing", "nothing" }, System.Array.ConvertAll(Game.Canvas.parks, p => p.sprite.name));
        Assert.NotNull(GameObject.Find("musicplayer"));
    }

    [Fact]
    public void ProgressIsReadBackAtTheNextStart()
    {
        Game.ToMenu();
        string prefs = PlayerPrefs.file;
        Game.Canvas.reset(0);
        Game.Buy(1);
        // Buying plane index 1 is stored under "plane2", so the key numbers are one higher than
        // the index.
        Assert.Equal(0, PlayerPrefs.GetInt("plane1"));
        Assert.Equal(1, PlayerPrefs.GetInt("plane2"));
        Game.ToMenu(prefs);
        menu c = Game.Controller;
        // Buying Glider for 1000 leaves 0 money. The new plane becomes selected, and the former
        // one moves into lastP.
        Assert.Equal((0, 1000, 1, 0, -1), (c.money, c.highScore, c.SelectedPlane, c.lastP, c.seclastP));
        Assert.Equal(new[] { true, true, false }, c.plans);
        // The parks list shows the newest plane first.
        Assert.Equal(new[] { "Glider", "Cub", "nothing" }, System.Array.ConvertAll(Game.Canvas.parks, p => p.sprite.name));
    }

    [Fact]
    public void MenuScreensOpenAndGoBack()
    {
        Game.ToMenu();
        Animator anim = Game.Find<Animator>("Canvas");
        Game.Canvas.action(1);
        Engine.Run(0.1);
        Assert.True(Game.Canvas.menus[1].activeSelf);
        Assert.Equal(2, anim.integers["menu"]);
        Input.Press("escape");
        Engine.Run(0.1);
        Assert.Equal(1, anim.integers["menu"]);
        Game.Canvas.action(4);
        Engine.Run(0.1);
        Assert.True(Game.Canvas.menus[2].activeSelf);
        Assert.Equal(3, anim.integers["menu"]);
        Input.Press("escape");
        Engine.Run(0.1);
        // Escape has no effect on the screen opened by action(4). Only action(3) leaves it.
        Assert.Equal(3, anim.integers["menu"]);
        Game.Canvas.action(3);
        Engine.Run(0.1);
        Assert.Equal(1, anim.integers["menu"]);
    }

    [Fact]
    public void PlaneListShowsTicksLocksAndPrices()
    {
        Game.ToMenu();
        Game.Canvas.reset(1);
        Game.Canvas.action(1);
        Assert.Equal(Colour(112, 255), Item(0, "Tick").GetComponent<Image>().color);
        Assert.Equal("✖", Item(1, "Tick").Find("Text").GetComponent<Text>().text);
        Assert.Equal(Colour(225, 9), Item(1, "Tick").GetComponent<Image>().color);
        // The affordable-looking price is written with "$", but plane 2's price is shown without
        // one behind a lock sprite.
        Assert.Equal("$1000", Item(1, "lock").Find("Text").GetComponent<Text>().text);
        Assert.Equal(Colour(225, 9), Item(1, "lock").Find("Text").GetComponent<Text>().color);
        Assert.Equal("lock", Item(2, "lock").GetComponent<Image>().sprite.name);
        Assert.Equal("1500", Item(2, "lock").Find("Text").GetComponent<Text>().text);

        Game.Canvas.reset(0);
        Game.Canvas.action(1);
        // At 1000 money, the Glider price turns from red to orange. Plane 2 stays locked.
        Assert.Equal(Colour(225, 125), Item(1, "lock").Find("Text").GetComponent<Text>().color);
        Assert.Equal("lock", Item(2, "lock").GetComponent<Image>().sprite.name);
        Game.Buy(1);
        Assert.Equal(Colour(225, 125), Item(0, "Tick").GetComponent<Image>().color);
        Assert.Equal("✔", Item(0, "Tick").Find("Text").GetComponent<Text>().text);
        // An owned plane has no price text.
        Assert.Equal("", Item(1, "lock").Find("Text").GetComponent<Text>().text);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ConfirmedPurchaseBuysSelectsAndClosesTheDialog(bool online)
    {
        Game.ToMenu();
        // The ad is shown only when the network is reachable. The rest of the purchase is the same
        // either way.
        if (!online) Application.internetReachability = NetworkReachability.NotReachable;
        Game.Canvas.reset(0);
        Game.Canvas.BuyPlane(1);
        Engine.Run(0.3);
        Assert.True(Game.Canvas.conf.activeSelf);
        Assert.Equal("Are you sure you would like to purchase Glider for 1000", Game.Canvas.conf.transform.Find("AreYouSure").Find("Text").GetComponent<Text>().text);
        string output = Game.Output(() => { Game.Canvas.confi(); Engine.Run(0.5); });
        Assert.Equal(online, output.Contains("Advertisement.Show"));
        Assert.False(Game.Canvas.conf.activeSelf);
        menu c = Game.Controller;
        Assert.Equal((0, 1, 0, -1), (c.money, c.SelectedPlane, c.lastP, c.seclastP));
        Assert.True(c.plans[1]);
        Assert.Equal(0, PlayerPrefs.GetInt("Money"));
        Assert.Equal("✔", Item(1, "Tick").Find("Text").GetComponent<Text>().text);
    }

    [Fact]
    public void CancelledLockedAndUnaffordablePurchasesChangeNothing()
    {
        Game.ToMenu();
        Game.Canvas.reset(0);
        Game.Canvas.BuyPlane(1);
        Engine.Run(0.3);
        Game.Canvas.cancl();
        Engine.Run(0.3);
        Assert.False(Game.Canvas.conf.activeSelf);
        // Plane 2 is still locked at 1000 money, so no dialog opens.
        Game.Canvas.BuyPlane(2);
        Engine.Run(0.3);
        Assert.False(Game.Canvas.conf.activeSelf);
        Game.Canvas.reset(1);
        // After reset(1) leaves 0 money, Glider cannot be afforded, so no dialog opens.
        Game.Canvas.BuyPlane(1);
        Engine.Run(0.3);
        Assert.False(Game.Canvas.conf.activeSelf);
        Assert.Equal(new[] { true, false, false }, Game.Controller.plans);
        Assert.Equal(0, Game.Controller.SelectedPlane);
    }

    [Fact]
    public void OwnedPlaneIsSelectedAtNoCostAndANewerPurchaseEndsAnOlderOne()
    {
        Game.ToMenu();
        Game.Canvas.reset(0);
        Game.Canvas.BuyPlane(1);
        Engine.Run(0.3);
        // Opening the dialog twice and confirming once charges only once: 1000 becomes 0.
        Game.Canvas.BuyPlane(1);
        Engine.Run(0.3);
        Game.Canvas.confi();
        Engine.Run(0.5);
        Assert.Equal(0, Game.Controller.money);
        // Plane 0 is already owned, so it is selected with no dialog and no charge. The purchase
        // history shifts to lastP 1 and seclastP 0.
        Game.Canvas.BuyPlane(0);
        Engine.Run(0.3);
        menu c = Game.Controller;
        Assert.Equal((0, 0, 1, 0), (c.money, c.SelectedPlane, c.lastP, c.seclastP));
    }

    [Fact]
    public void ResetGivesTheStartingProgress()
    {
        Game.ToMenu();
        Game.Canvas.reset(0);
        Game.Buy(1);
        Game.Canvas.reset(1);
        menu c = Game.Controller;
        Assert.Equal((0, 0, 0, -1, -1), (c.money, c.highScore, c.SelectedPlane, c.lastP, c.seclastP));
        Assert.Equal(new[] { true, false, false }, c.plans);
        // Reset still writes 1 to "plane1".
        Assert.Equal(1, PlayerPrefs.GetInt("plane1"));
        Assert.Equal("nothing", Game.Canvas.parks[1].sprite.name);
        Game.Canvas.reset(0);
        // The label refreshes only after the engine runs.
        Engine.Run(0.1);
        Assert.Equal(1000, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal("MONEY: 1000", Game.Label(Game.Canvas.menus[0], "MONEY (1)"));
    }

    [Fact]
    public void VolumeFollowsTheSliderAndIsReadBackAtTheNextStart()
    {
        Game.ToMenu();
        string prefs = PlayerPrefs.file;
        Game.Canvas.adjustVolume(0.4f);
        Engine.Run(0.1);
        Assert.Equal(0.4f, Game.Find<AudioSource>("musicplayer").volume);
        // Moving the slider changes the volume at once, but the saved value stays 0 until the save
        // is made some seconds later.
        Assert.Equal(0, PlayerPrefs.GetFloat("musicVolume"));
        Engine.Run(5);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("musicVolume"));
        Game.ToMenu(prefs);
        Assert.Equal(0.4f, Game.Canvas.musslid.value);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Game.ToMenu();
        Game.Canvas.action(2);
        Assert.True(Engine.quit);
    }
}
