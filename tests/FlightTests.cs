/*
 * Flight tests that set up a menu or a flight through the Game helper and push input through
 * Input.Press, Input.held and Input.mouse, as the host does. They then step the engine with
 * Engine.Frame or Engine.Run and check positions, sprite names, the texts under Retry, PlayerPrefs
 * and tagged objects. Crash scores follow the number given: Crash with 300 gives score 30 and
 * total money 10, and a later crash with 100 raises money to 13.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightTests
{
    /// <summary>
    /// Reads a Text under the Retry panel by its name from Scenes.Flight.
    /// </summary>
    static string Label(string name) => Game.Label(Game.Camera.retry, name);

    [Fact]
    public void StartingAFlightPlacesTheSelectedPlane()
    {
        Game.ToMenu();
        double start = Engine.time;
        // Frames run until the flight scene's Camera exists, which must take at least 0.3 seconds
        // of game time, or 18 frames at 60 fps.
        Game.Canvas.action(0);
        while (GameObject.Find("Camera") == null) Engine.Frame();
        Assert.True(Engine.time - start >= 0.3);
        // The scene is built at the end of a frame, so one more frame runs its Awake and Start.
        Engine.Frame();
        Assert.Equal("Cub(Clone)", Game.Camera.plane.gameObject.name);
        Assert.Equal((0f, 0f), (Game.Camera.plane.position.x, Game.Camera.plane.position.y));
    }

    [Fact]
    public void KeysAndMouseSteerAWingPlane()
    {
        Transform t = Game.Fly(0).transform;
        SpriteRenderer look = t.GetComponent<SpriteRenderer>();
        Vector3 before = t.position;
        Input.Press("w");
        Engine.Frame();
        // One frame with w held moves the Cub up 0.05 and right 0.1, its moveSpeed from
        // Scenes.Plane.
        Assert.Equal(before.y + 0.05f, t.position.y, 4);
        Assert.Equal(before.x + 0.1f, t.position.x, 4);
        Assert.Equal("Cub up", look.sprite.name);
        // Clearing held leaves only the next key down, and every frame empties pressed.
        Input.held.Clear();
        Input.Press("s");
        Engine.Frame();
        Assert.Equal(before.y, t.position.y, 4);
        Assert.Equal("Cub down", look.sprite.name);
        Input.held.Clear();
        Input.mouse = true;
        Input.mousePosition = new Vector3(Camera.screenWidth / 2, 100);
        Engine.Frame();
        Assert.Equal(before.y, t.position.y, 4);
        Assert.Equal("Cub neutral", look.sprite.name);
        // At x 400, the screen centre, the plane holds level; at 100 it climbs like w, and at 700
        // it dives like s.
        Input.mousePosition = new Vector3(100, 100);
        Engine.Frame();
        Assert.Equal(before.y + 0.05f, t.position.y, 4);
        Input.mousePosition = new Vector3(700, 100);
        Engine.Frame();
        Assert.Equal(before.y, t.position.y, 4);
        Assert.Equal(t.position.x + 2 - 0.1f, Game.Camera.transform.position.x, 4);
        Assert.Equal(Game.Camera.distance + "miles", Game.Camera.TDist.text);
    }

    [Fact]
    public void ATurningPlaneFliesAlongItsHeadingAndCyclesItsSprites()
    {
        player p = Game.Fly(1);
        HashSet<string> shown = new HashSet<string>();
        Input.Press("w");
        for (int i = 0; i < 30; i++)
        {
            Engine.Frame();
            shown.Add(p.GetComponent<SpriteRenderer>().sprite.name);
        }
        // Thirty frames of w turn the glider 30 degrees while both numbered sprites appear.
        Assert.Equal(30, p.transform.angle, 3);
        Assert.True(p.transform.position.y > 0.5f);
        Assert.Equal(new[] { "Glider 1", "Glider 2" }, shown.OrderBy(s => s));
        Game.Crash(p, 300);
        Engine.Run(0.5);
        Assert.Equal(ParticleSystemSimulationSpace.World, p.transform.Find("Particle System").GetComponent<ParticleSystem>().simulationSpace);
    }

    [Fact]
    public void MapperPlacesOneObstacleAColumnFromColumnFourAndClearsBehind()
    {
        player p = Game.Fly(0);
        p.transform.position = new Vector3(0, 20);
        mapper map = Game.Find<mapper>("Mapper");
        for (int i = 0; i < 900; i++)
        {
            Engine.Frame();
            // center is the camera's x over zoneSize, rounded: a camera x of 57 gives 6, which
            // allows columns 5 to 7, but never below 4.
            int center = (int)Mathf.Round(map.CameraTransform.position.x / map.zoneSize);
            List<int> columns = map.activeObs.Select(s => s.ColumnIndex).ToList();
            Assert.Equal(columns.Count, columns.Distinct().Count());
            Assert.All(columns, c => Assert.InRange(c, System.Math.Max(4, center - 1), center + 1));
            foreach (SpawnSlot s in map.activeObs)
            {
                Assert.Equal(s.ColumnIndex * map.zoneSize, s.Instance.transform.position.x);
                Transform top = s.Instance.transform.Find("ggg");
                // The gate's ggg child must sit at a local y from 3.8 to 5.4.
                if (top != null) Assert.InRange(top.localPosition.y, 3.8f, 5.4f);
            }
        }
        Assert.Equal(3, map.activeObs.Count);
    }

    [Fact]
    public void SceneryLayersDriftAndRefillAroundTheCamera()
    {
        player p = Game.Fly(0);
        p.transform.position = new Vector3(0, 20);
        ParallaxCamera pc = Game.Camera;
        float camera = pc.transform.position.x, far = pc.FarBackground.position.x, near = pc.NearCloudLayer.position.x;
        Engine.Run(5);
        float step = pc.transform.position.x - camera;
        Assert.Equal(-step / pc.zlevel, pc.FarBackground.position.x - far, 2);
        Assert.Equal(-step / pc.zlevelc2, pc.NearCloudLayer.position.x - near, 2);
        // Sorting orders -51 and -101 mark the pieces of the second background layer and the
        // second cloud layer.
        for (int i = pc.atzone - 1; i < pc.atzone + 2; i++)
        {
            Assert.Contains(pc.activeBgs1, s => s.ColumnIndex == i);
            Assert.Contains(pc.activeBgs2, s => s.ColumnIndex == i && s.Instance.GetComponent<SpriteRenderer>().sortingOrder == -51);
        }
        Assert.DoesNotContain(pc.activeBgs1, s => s.ColumnIndex < pc.atzone - 1);
        for (int i = pc.CurrentCloud - 1; i < pc.CurrentCloud + 4; i++)
        {
            Assert.Contains(pc.activeCgs1, s => s.ColumnIndex == i && s.Instance.GetComponent<SpriteRenderer>().color.Equals(pc.FarCloudColor));
            Assert.Contains(pc.activeCgs2, s => s.ColumnIndex == i && s.Instance.GetComponent<SpriteRenderer>().sortingOrder == -101);
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ACrashShowsTheScoreAndPaysAThirdOfTheDistanceOnce(bool online)
    {
        player p = Game.Fly(0);
        // Offline, the crash leaves the double-coins button hidden.
        if (!online) Application.internetReachability = NetworkReachability.NotReachable;
        Game.Crash(p, 300);
        Assert.True(p.isDead);
        Assert.True(Game.Camera.retry.activeSelf);
        Assert.Equal("SCORE:30", Label("Score"));
        Assert.Equal("HIGH SCORE:30", Label("HighScore"));
        Assert.Equal("TOTAL MONEY: 10", Label("TotalMoney"));
        Assert.Equal(online, Game.Camera.dobleE.activeSelf);
        Vector3 at = p.transform.position;
        // One second after the crash, the plane has only fallen and the earnings label is
        // mid-count; by 2.5 seconds it shows 10, which is saved.
        Engine.Run(1);
        Assert.Equal(at.x, p.transform.position.x);
        Assert.True(p.transform.position.y < at.y);
        Assert.NotEqual("EARNINGS: 0", Label("Earnings"));
        Assert.NotEqual("EARNINGS: 10", Label("Earnings"));
        Engine.Run(1.5);
        Assert.Equal("EARNINGS: 10", Label("Earnings"));
        Assert.Equal(10, Game.Controller.money);
        Assert.Equal(10, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void DoubleCoinsPaysTheEarningsOnceMore()
    {
        Game.Crash(Game.Fly(0), 300);
        Engine.Run(2.5);
        Assert.Contains("Advertisement.Show", Game.Output(() => { Game.Camera.doubleCoin(); Engine.Run(0.2); }));
        Assert.False(Game.Camera.dobleE.activeSelf);
        Assert.Equal("EARNINGS: 20", Label("Earnings"));
        Assert.Equal("TOTAL MONEY: 20", Label("TotalMoney"));
        Assert.Equal(20, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void RestartFliesAgainAndQuitReturnsToTheMenu()
    {
        Game.Crash(Game.Fly(0), 300);
        Game.Camera.restart();
        Assert.Contains("again", Game.Find<Animator>("Camera").triggers);
        Engine.Run(0.8);
        player second = Game.Camera.plane.GetComponent<player>();
        Assert.False(second.isDead);
        Assert.Single(GameObject.FindGameObjectsWithTag("control"));
        Game.Crash(second, 100);
        // The high score stays 30 after the lower 10, and money gains 3 to reach 13.
        Assert.Equal("HIGH SCORE:30", Label("HighScore"));
        Assert.Equal("TOTAL MONEY: 13", Label("TotalMoney"));
        Game.Camera.Quit();
        Engine.Run(0.5);
        Assert.Equal("MONEY: 13", Game.Label(Game.Canvas.menus[0], "MONEY (1)"));
        Assert.Equal("HighScore: 30", Game.Label(Game.Canvas.menus[0], "Highscore (1)"));
        // Menu builds a new Controller on each load, yet only one object tagged control may remain
        // after returning.
        Assert.Single(GameObject.FindGameObjectsWithTag("control"));
        Assert.Single(GameObject.FindGameObjectsWithTag("mp"));
    }

    [Fact]
    public void TheLineFollowsItsTwoTargets()
    {
        Game.Fly(0);
        LineRenderer line = Game.Find<LineRenderer>("Line");
        Engine.Run(0.5);
        Assert.Equal(Game.Camera.transform.position.x, line.points[0].x);
        // The first point follows the camera, and the second follows LineEnd at (0, 4).
        Assert.Equal((0f, 4f), (line.points[1].x, line.points[1].y));
    }
}
