// The host's part of the scenes: Unity would load them from scene files; here they are built in code,
// with blank placeholder sprites and the names the scripts look up.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Index 0 is what the host loads first; Application.LoadLevel(string) finds an index by these
    /// names, so renaming an entry means changing the name the scripts pass as well.
    /// </summary>
    public static void Register() => Engine.scenes = new List<(string, Action)> { ("Opening", Opening), ("Menu", Menu), ("SampleScene", Flight) };

    /// <summary>
    /// The object joins Engine.objects when it is constructed. SetParent comes first so that x and
    /// y are world coordinates, which the position setter then turns into local ones under a
    /// parent.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.position = new Vector3(x, y);
        return g;
    }

    /// <summary>
    /// Returns the component, not the new child object that holds it.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static void Opening()
    {
        GameObject player = Make("musicplayer");
        player.tag = "mp";
        // Each script field is wired to a component on the same object, where the Inspector would
        // set it.
        player.AddComponent<music>().MusicPlayer = player.AddComponent<AudioSource>();
        GameObject opening = Make("Opening");
        opening.AddComponent<openingscript>().anim = opening.AddComponent<Animator>();
    }

    static void Menu()
    {
        GameObject controller = Make("Controller");
        controller.tag = "control";
        menu c = controller.AddComponent<menu>();
        // The arguments are name, cost, unlo, turns and wingd. planePrefabs, planesprites and
        // plans share their indexes, and only plan 0 starts true.
        c.planePrefabs = new[] { Plane("Cub", 0, 0, false, true), Plane("Glider", 1000, 0, true, false), Plane("Jet", 800, 1500, false, false) };
        c.planesprites = new[] { new Sprite("Cub"), new Sprite("Glider"), new Sprite("Jet") };
        c.locksprite = new Sprite("lock");
        c.nothingsprite = new Sprite("nothing");
        c.plans = new[] { true, false, false };
        c.lastP = -1;
        c.seclastP = -1;

        GameObject canvas = Make("Canvas");
        menu2 m = canvas.AddComponent<menu2>();
        m.anim = canvas.AddComponent<Animator>();
        GameObject main = Make("MainMenu", canvas.transform);
        // Tests read these labels by name through Game.Label, so each name must stay exactly as
        // written, spaces and digits included.
        Add<Text>("MONEY (1)", main.transform);
        Add<Text>("Highscore (1)", main.transform);
        m.parks = new[] { Add<Image>("Park0", main.transform), Add<Image>("Park1", main.transform), Add<Image>("Park2", main.transform) };
        GameObject list = Make("PlaneList", canvas.transform);
        Add<Text>("MONEY", list.transform);
        Add<Text>("Highscore", list.transform);
        // There is one selection row per prefab, each holding a Tick and a lock image with a Text
        // under it.
        m.planeSelction = new GameObject[c.planePrefabs.Length];
        for (int i = 0; i < m.planeSelction.Length; i++)
        {
            m.planeSelction[i] = Make("Plane" + i, list.transform);
            Add<Text>("Text", Add<Image>("Tick", m.planeSelction[i].transform).transform);
            Add<Text>("Text", Add<Image>("lock", m.planeSelction[i].transform).transform);
        }
        GameObject settings = Make("Settings", canvas.transform);
        m.musslid = Add<Slider>("Volume", settings.transform);
        m.menus = new[] { main, list, settings };
        // Make leaves everything active, so the plane list, the settings and the Confirm dialog
        // are switched off only after their children exist; MainMenu alone starts visible.
        list.SetActive(false);
        settings.SetActive(false);
        m.conf = Make("Confirm", canvas.transform);
        Add<Text>("Text", Make("AreYouSure", m.conf.transform).transform);
        m.conf.SetActive(false);
    }

    /// <summary>
    /// Gravity scale 0 keeps the engine's gravity off. The Rigidbody2D also makes this box one that
    /// the engine tests against the others, so collisions reach the plane's scripts.
    /// </summary>
    static GameObject Plane(string name, int cost, int unlo, bool turns, bool wingd)
    {
        GameObject g = Make(name);
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<Rigidbody2D>().gravityScale = 0;
        g.AddComponent<BoxCollider2D>().size = new Vector2(1, 0.5f);
        player p = g.AddComponent<player>();
        p.PlayerName = name;
        p.cost = cost;
        p.unlo = unlo;
        p.turns = turns;
        p.wingd = wingd;
        p.moveSpeed = 0.1f;
        p.turnSpeed = turns ? 1 : 0.05f;
        p.wait = 0.2f;
        // Wing planes get neutral, up and down sprites, and the others get two numbered frames;
        // tests check names such as "Cub up" and "Glider 1".
        p.sprites = wingd ? new[] { new Sprite(name + " neutral"), new Sprite(name + " up"), new Sprite(name + " down") } : new[] { new Sprite(name + " 1"), new Sprite(name + " 2") };
        Make("Particle System", g.transform).AddComponent<ParticleSystem>();
        // The prefab is removed from the scene together with its particle child, so it runs no
        // frames; only copies made by Instantiate join the scene.
        return Engine.Prefab(g);
    }

    static void Flight()
    {
        GameObject canvas = Make("Canvas");
        GameObject cam = Make("Camera");
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        ParallaxCamera pc = cam.AddComponent<ParallaxCamera>();
        pc.anim = cam.AddComponent<Animator>();
        pc.FarBackground = Make("FarBackground").transform;
        pc.NearBackground = Make("NearBackground").transform;
        pc.FarCloudLayer = Make("FarCloudLayer").transform;
        pc.NearCloudLayer = Make("NearCloudLayer").transform;
        // These are divisors of the camera's motion: the scenery test expects each layer to shift
        // by minus the camera's step over its level.
        pc.zlevel = 4;
        pc.zlevelb2 = 2;
        pc.zlevelc = 3;
        pc.zlevelc2 = 1.5f;
        pc.FarCloudColor = new Color(1, 1, 1, 0.5f);
        pc.NearCloudColor = new Color(1, 1, 1, 0.8f);
        pc.NearBackgroundColor = new Color(0.6f, 0.7f, 0.6f);
        pc.Backgrounds1 = new[] { Piece("Hills"), Piece("Forest") };
        pc.CloudPrefabs = new[] { Piece("Cloud"), Piece("Cloudbank") };
        pc.activeBgs1 = new List<BackgroundSlot>();
        pc.activeBgs2 = new List<BackgroundSlot>();
        pc.activeCgs1 = new List<BackgroundSlot>();
        pc.activeCgs2 = new List<BackgroundSlot>();
        pc.bgSize = 20;
        pc.cSize = 8;
        pc.CountSpeed = 2;
        // The crash tests read these texts under Retry by name.
        pc.TDist = Add<Text>("Distance", canvas.transform);
        pc.retry = Make("Retry", canvas.transform);
        pc.Score = Add<Text>("Score", pc.retry.transform);
        pc.HighScore = Add<Text>("HighScore", pc.retry.transform);
        pc.Money = Add<Text>("Earnings", pc.retry.transform);
        pc.totMoney = Add<Text>("TotalMoney", pc.retry.transform);
        pc.dobleE = Make("DoubleCoins", pc.retry.transform);
        pc.notouch = Make("NoTouch", canvas.transform);

        mapper map = Make("Mapper").AddComponent<mapper>();
        map.CameraTransform = cam.transform;
        // Obstacles stand at ColumnIndex times this, so column 5 sits at x 50.
        map.zoneSize = 10;
        map.activeObs = new List<SpawnSlot>();
        // The gate has no box of its own. Its two children get six-unit boxes and are made before
        // Engine.Prefab, which takes them out of the scene along with the gate.
        GameObject gate = Obstacle("Gate", 0, null);
        Obstacle("ggg", 6, gate.transform);
        Obstacle("gg", 6, gate.transform);
        map.obstacles = new[] { Engine.Prefab(gate), Engine.Prefab(Obstacle("Rock", 4, null)), Engine.Prefab(Obstacle("Tower", 8, null)) };
        pc.ZoneMapper = map;

        GameObject line = Make("Line");
        LineBetweenTargets l = line.AddComponent<LineBetweenTargets>();
        l.TargetLine = line.AddComponent<LineRenderer>();
        l.StartPoint = cam.transform;
        // The line test expects the renderer's second point at this root object's (0, 4).
        l.EndPoint = Make("LineEnd", null, 0, 4).transform;
    }

    static GameObject Piece(string name)
    {
        GameObject g = Make(name);
        g.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        // The piece has a sprite and no collider, so scenery never takes part in collisions.
        return Engine.Prefab(g);
    }

    /// <summary>Tagged "Obstacle", with a box collider of that height (none for 0).</summary>
    static GameObject Obstacle(string name, float height, Transform parent)
    {
        GameObject g = Make(name, parent);
        g.tag = "Obstacle";
        g.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        if (height > 0) g.AddComponent<BoxCollider2D>().size = new Vector2(1, height);
        return g;
    }
}
