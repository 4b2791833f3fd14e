// The host's part: builds the scene and every prefab that the scripts look up, all art and sound blank.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// With worldPositionStays false, the zero local position stays, so a child starts at its
    /// parent's position.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Registers the object with Resources under that path, so scripts can load it by the path. The
    /// object itself is still returned for further use.
    /// </summary>
    static GameObject Prefab(string path, GameObject go)
    {
        Resources.Add(path, go);
        return go;
    }

    /// <summary>
    /// The center is an offset from the object's position, and the size is the box's full width,
    /// height and depth.
    /// </summary>
    static Collider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
    {
        Collider box = go.AddComponent<Collider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static AudioClip Clip(string name, float seconds)
    {
        // Blank stereo at 44100 samples a second: 30 seconds gives 1,323,000 samples, which sets
        // how long the clip plays before it loops or stops.
        return AudioClip.Create(name, (int)(seconds * 44100), 2, 44100, false);
    }

    static Material Paint(Color color)
    {
        return new Material { color = color };
    }

    static Text Label(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    static TextMeshShadow Caption(GameObject go, string text)
    {
        TextMeshShadow caption = go.AddComponent<TextMeshShadow>();
        caption.text = text;
        // The shadow sits a little right of and below the text.
        caption.shadowOffset = new Vector3(0.05f, -0.05f, 0);
        caption.offsetZ = 0.1f;
        caption.font = new Font { name = "Font" };
        caption.fontMaterial = Paint(Color.white);
        return caption;
    }

    // A blank pickup: a trigger tagged and named as Level and Bounce expect.
    static GameObject Pickup(string name, bool animated)
    {
        // Both the tag and the name equal the pickup's name, e.g. "Seed".
        GameObject pickup = Make(name, null, name);
        // A 0.6 cube trigger centered on the pickup's position.
        Box(pickup, Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f), true);
        if (animated)
        {
            pickup.AddComponent<Animator>();
            // Animated pickups get the "Spin" state to start in.
            pickup.AddComponent<RandomAnimTime>().StateName = "Spin";
        }
        return Prefab("Pickups/" + name, pickup);
    }

    static GameObject Effect(string path, float duration)
    {
        // The object's name is the part after the first slash: "Prefabs/SparkleBurst" gives
        // "SparkleBurst".
        GameObject effect = Make(path.Substring(path.IndexOf('/') + 1));
        // The particle system's duration is what ParticleSystemAutoDestroy is given to wait on.
        effect.AddComponent<ParticleSystem>().duration = duration;
        effect.AddComponent<ParticleSystemAutoDestroy>();
        return Prefab(path, effect);
    }

    static GameObject Cutscene(string name, MusicManager.MusicState music)
    {
        GameObject scene = Make(name);
        // Each cutscene carries the music state to switch to when it starts.
        scene.AddComponent<MusicTrigger>().OnStart = music;
        return Prefab("Cutscenes/" + name, scene);
    }

    static void LevelPrefab(int number, GameObject linked, GameObject petal, GameObject points)
    {
        GameObject level = Make("Level" + number);
        // Each level spawns five of its own platform-linked pickup, three petals and eight point
        // pickups.
        level.AddComponent<Level>().SpawnTable = new[] {
            new Level.SpawnEntry { Count = 5, PlatformLinked = true, Model = linked },
            new Level.SpawnEntry { Count = 3, Model = petal },
            new Level.SpawnEntry { Count = 8, Model = points },
        };
        Prefab("Levels/Level" + number, level);
    }

    public static void Build()
    {
        // The fader is an object with only an Animator, named "Fader".
        Make("Fader").AddComponent<Animator>();

        // Tagged MainCamera, and placed 10 units back and 2 up from the origin.
        GameObject cameraObject = Make("Camera", null, "MainCamera");
        cameraObject.transform.position = new Vector3(0, 2, -10);
        cameraObject.AddComponent<Camera>();
        CameraFollow follow = cameraObject.AddComponent<CameraFollow>();
        // The camera follows the player across and up.
        follow.FollowX = follow.FollowY = true;
        cameraObject.AddComponent<CameraAutoFOV>();

        Make("Master").AddComponent<Master>();

        GameObject pickupText = Make("PickupAnim");
        pickupText.AddComponent<DestroyOnEvent>();
        Label("Text", pickupText.transform);
        // The pickup animation prefab is a DestroyOnEvent holder with a child Text label, and
        // GameState gets it as PickupAnim.
        Make("GameState").AddComponent<GameState>().PickupAnim = Prefab("Prefabs/PickupAnim", pickupText);

        Make("Highscores").AddComponent<Highscores>();
        MusicManager music = Make("MusicManager").AddComponent<MusicManager>();
        // Intro runs 30 seconds, each level 60, the ending 50 and game over 5.
        music.Intro = Clip("Intro", 30);
        music.Level1 = Clip("Level1", 60);
        music.Level2 = Clip("Level2", 60);
        music.Level3 = Clip("Level3", 60);
        music.Level4 = Clip("Level4", 60);
        music.End = Clip("End", 50);
        music.GameOver = Clip("GameOver", 5);

        Transform hud = Make("HUD").transform;
        // Each HUD counter is a Text with the script that fills it on the same object.
        Label("Score", hud).gameObject.AddComponent<Text_Score>();
        Label("Seeds", hud).gameObject.AddComponent<Text_Seeds>();
        Label("Sun", hud).gameObject.AddComponent<Text_Sun>();
        Label("Stars", hud).gameObject.AddComponent<Text_Stars>();
        Label("Petals", hud).gameObject.AddComponent<Text_Petals>();
        GameObject specialObject = Make("Special", hud);
        Text_Special special = specialObject.AddComponent<Text_Special>();
        // The special display has an image and a text on one object, with a named blank texture
        // for seed, sun, star and transparent.
        special.ImageTarget = specialObject.AddComponent<RawImage>();
        special.TextTarget = specialObject.AddComponent<Text>();
        special.SeedTexture = new Texture { name = "SeedTexture" };
        special.SunTexture = new Texture { name = "SunTexture" };
        special.StarTexture = new Texture { name = "StarTexture" };
        special.TransparentTexture = new Texture { name = "Transparent" };
        GameObject sunflowerObject = Make("Sunflowers", hud);
        Text_Sunflowers sunflowers = sunflowerObject.AddComponent<Text_Sunflowers>();
        sunflowers.Left = Make("Left", sunflowerObject.transform).AddComponent<RawImage>();
        // Only Left gets the sunflower sheet. Center and Right start without a texture.
        sunflowers.Left.texture = new Texture { name = "SunflowerSheet" };
        sunflowers.Center = Make("Center", sunflowerObject.transform).AddComponent<RawImage>();
        sunflowers.Right = Make("Right", sunflowerObject.transform).AddComponent<RawImage>();
        // The same transparent texture object is used by both HUD parts.
        sunflowers.Transparent = special.TransparentTexture;
        Label("Bonus", hud).gameObject.AddComponent<Text_Bonus>();
        Label("Perfect", hud).gameObject.AddComponent<Text_Perfect>();

        // The event system holds the current selection, which SetSelectedOnActivate sets and the
        // type command reads.
        Make("EventSystem").AddComponent<EventSystem>();
        GameObject pauseObject = Make("PauseMenu");
        PauseMenu pause = pauseObject.AddComponent<PauseMenu>();
        pause.MainMenu = Make("MainMenu", pauseObject.transform);
        // The main menu's own Selectable is the target SetSelectedOnActivate is given.
        pause.MainMenu.AddComponent<SetSelectedOnActivate>().Target = pause.MainMenu.AddComponent<Selectable>();
        pause.HighScoreMenu = Make("HighScoreMenu", pauseObject.transform);
        GameObject row = Make("Row");
        Transform panel = Make("Panel", row.transform).transform;
        Label("Number", panel);
        Label("Name", panel);
        Label("Score", panel);
        // The row prototype is Row > Panel > Number, Name, Score, registered as a prefab for
        // PopulateHighScores.
        pause.HighScoreMenu.AddComponent<PopulateHighScores>().RowPrototype = Prefab("Prefabs/HighScoreRow", row);
        pause.EnterNameMenu = Make("EnterNameMenu", pauseObject.transform);
        InputField field = Make("NameField", pause.EnterNameMenu.transform).AddComponent<InputField>();
        pause.EnterNameMenu.AddComponent<SetHighScoreName>().input = field;
        // The name field is the target SetSelectedOnActivate is given, and SetHighScoreName uses
        // it as its input, so the type command has a field to fill.
        pause.EnterNameMenu.AddComponent<SetSelectedOnActivate>().Target = field;
        // All three menus start hidden, so the status line shows "menus none" until one is
        // activated.
        foreach (GameObject menu in new[] { pause.MainMenu, pause.HighScoreMenu, pause.EnterNameMenu }) menu.SetActive(false);

        Light light = Make("Light").AddComponent<Light>();
        GameObject sky = Make("Sky");
        sky.AddComponent<Renderer>().material = Paint(Color.white);
        // The sky's tint is set under "_Tint" with alpha zero.
        sky.GetComponent<Renderer>().material.SetColor("_Tint", new Color(0.5f, 0.7f, 1f, 0));
        SkyboxFade fade = sky.AddComponent<SkyboxFade>();
        fade.LightComponent = light;
        fade.MaxHeight = 950;
        fade.LightColor1 = new Color(1f, 0.9f, 0.7f);
        fade.FogColor0 = new Color(0.8f, 0.8f, 0.9f);
        fade.FogColor1 = new Color(0.4f, 0.6f, 1f);
        sky.AddComponent<AnimateUV>().OffsetVelocity = new Vector2(0.01f, 0);
        // The Robin orbits a center 15 units ahead on z, set with gap size 10 and offsets 3 to 8.
        Robin robin = Make("Robin").AddComponent<Robin>();
        robin.gameObject.AddComponent<Animator>();
        robin.OrbitCenter = Make("RobinCenter").transform;
        robin.OrbitCenter.position = new Vector3(0, 0, 15);
        robin.GapSize = 10;
        robin.MinOffset = 3;
        robin.MaxOffset = 8;

        BuildPrefabs();
    }

    static void BuildPrefabs()
    {
        AudioClip blank = Clip("Sfx", 0.5f);
        GameObject sprink = Make("Sprink");
        sprink.transform.position = new Vector3(0, 1, 0);
        sprink.AddComponent<Rigidbody>();
        Box(sprink, new Vector3(0, 0.5f, 0), new Vector3(0.8f, 1, 0.8f));
        // Sprink starts in the Idle state.
        sprink.AddComponent<Animator>().Play("Idle");
        Bounce bounce = sprink.AddComponent<Bounce>();
        // Every public field of type Bounce.SfxSet gets a set holding one blank half-second clip,
        // found by reflection, so a field added later is filled too.
        foreach (FieldInfo f in typeof(Bounce).GetFields())
        {
            if (f.FieldType == typeof(Bounce.SfxSet)) f.SetValue(bounce, new Bounce.SfxSet { Clip = new[] { blank } });
        }
        // Fall is added disabled.
        sprink.AddComponent<Fall>().enabled = false;
        sprink.AddComponent<VelocityLimiter>().LimitLinearY = 30;
        // The Exclaim child starts hidden.
        Make("Exclaim", sprink.transform).SetActive(false);
        Prefab("Characters/Sprink", sprink);

        GameObject terrain = Make("Terrain");
        Terrain ground = terrain.AddComponent<Terrain>();
        ground.terrainData = new TerrainData { name = "TerrainData" };
        ground.materialTemplate = Paint(Color.white);
        TerrainColor seasons = terrain.AddComponent<TerrainColor>();
        seasons.Winter = new Color(0.9f, 0.95f, 1f);
        seasons.Spring = new Color(0.5f, 0.9f, 0.4f);
        seasons.Summer = new Color(0.3f, 0.7f, 0.2f);
        seasons.Fall = new Color(0.8f, 0.5f, 0.2f);
        seasons.ColorScale = new Color(0.9f, 0.9f, 0.9f);
        RandomTerrain hills = terrain.AddComponent<RandomTerrain>();
        hills.TileSize = 4;
        hills.HeightScale = 0.3f;
        hills.TileSize2 = 16;
        hills.DeltaX2 = 7;
        hills.HeightScale2 = 0.05f;
        // The start platform is tagged SetScene1, and its 10x1x10 box, centered 0.5 down, has its
        // top face at the terrain's origin.
        Box(Make("StartPlatform", terrain.transform, "SetScene1"), new Vector3(0, -0.5f, 0), new Vector3(10, 1, 10));
        Prefab("Prefabs/Terrain", terrain);

        GameObject bigCloud = Make("BigCloud");
        GameObject platform = Make("Platform", bigCloud.transform, "Platform");
        platform.AddComponent<Renderer>().material = Paint(Color.white);
        // A 10 by 4 platform tagged Platform, whose top face is level with its position.
        Box(platform, new Vector3(0, -0.5f, 0), new Vector3(10, 1, 4));
        Prefab("Prefabs/BigCloud", bigCloud);

        GameObject end = Make("EndGameCollider", null, "SetScene5");
        // A trigger tagged SetScene5, placed 958 units up.
        end.transform.position = new Vector3(0, 958, 0);
        Box(end, Vector3.zero, new Vector3(10, 4, 4), true);
        Prefab("Prefabs/EndGameCollider", end);

        GameObject dialog = Make("RobinDialog");
        dialog.AddComponent<Animator>();
        dialog.AddComponent<RobinPoseSwitcher>();
        // The escaped backslash leaves a backslash and an n in the text, not a line break.
        Caption(Make("Text", dialog.transform), "Keep\\nclimbing!");
        Prefab("Characters/RobinDialog", dialog);

        // Petal and Points are made once and shared by all three level prefabs.
        GameObject petal = Pickup("Petal", true);
        GameObject points = Pickup("Points", false);
        GameObject seed = Pickup("Seed", true);
        seed.AddComponent<PickupSeed>();
        LevelPrefab(1, seed, petal, points);
        LevelPrefab(2, Pickup("Sun", true), petal, points);
        GameObject star = Pickup("Star", false);
        // Stars get an Orbiter prefab. Seeds get PickupSeed, and Sun is plain.
        star.AddComponent<AnimateStar>().Orbiter = Prefab("Prefabs/Orbiter", Make("Orbiter"));
        LevelPrefab(3, star, petal, points);

        GameObject cloud = Make("Cloud");
        GameObject solid = Make("Solid", cloud.transform, "Cloud");
        solid.AddComponent<Renderer>().material = Paint(Color.white);
        solid.AddComponent<CloudFade>();
        // The cloud's solid child is tagged Cloud, with a 2x0.5x1 box whose top face is level with
        // its position.
        Box(solid, new Vector3(0, -0.25f, 0), new Vector3(2, 0.5f, 1));
        Prefab("Prefabs/Cloud", cloud);

        Effect("Prefabs/SparkleBurst", 1);
        Effect("Prefabs/PointBurst", 1);
        Effect("Prefabs/Rescue", 2);
        GameObject zzz = Make("Zzz");
        zzz.AddComponent<AnimateZzz>();
        Prefab("Prefabs/Zzz", zzz);

        Caption(Cutscene("Title", MusicManager.MusicState.INTRO), "Bounce up!\\nPress Jump");
        // Scene1 to Scene4 take the music state whose value is i − 1 above LEVEL1.
        for (int i = 1; i <= 4; i++) Cutscene("Scene" + i, MusicManager.MusicState.LEVEL1 + i - 1);
        // The ending scene also gets FadeToWhite, and GameOver gets SetNextGameState.
        Cutscene("Scene5", MusicManager.MusicState.END).AddComponent<FadeToWhite>();
        Cutscene("GameOver", MusicManager.MusicState.GAMEOVER).AddComponent<SetNextGameState>();
    }
}
