using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void OpeningTapLoadsTheMenuWithTheSavedProgress()
    {
        Game.Start();
        Game.Find<openingscript>("Opening").close();
        Assert.Contains("close", Game.Find<Animator>("Opening").triggers);
        Engine.Run(0.25);
        Assert.NotNull(GameObject.Find("Opening"));
        Engine.Run(0.25);
        Assert.Null(GameObject.Find("Opening"));
        Assert.Equal("MONEY: 0", Game.Label(Game.Canvas.menus[0], "MONEY (1)"));
        Assert.Equal("HighScore: 0", Game.Label(Game.Canvas.menus[0], "Highscore (1)"));
        Assert.Equal(new[] { "Cub", "nothing", "nothing" }, System.Array.ConvertAll(Game.Canvas.parks, p => p.sprite.name));
        Assert.NotNull(GameObject.Find("musicplayer"));
    }
}
