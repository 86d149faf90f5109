// The menu and game scenes and the prefabs that Unity's scene files held, with blank placeholder art.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that the scripts look up by name, tag and layer.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are set once in Start and read by Game on every load of scene 1, so Game must not run
    /// before Start.
    /// </summary>
    static GameObject beefab, flowerfab;

    // Registers the menu as scene 0 and the game as scene 1, builds the prefabs and loads the menu.
    public static void Start()
    {
        SceneManager.scenes[0] = Menu;
        SceneManager.scenes[1] = Game;
        // Prefab takes each template out of the live list, so the Awake pass that Build runs after
        // this delegate skips them and Find never returns them.
        Engine.Build(() =>
        {
            beefab = Engine.Prefab(Bee("Bee", 0.06f));
            beefab.tag = "Bee";
            beefab.AddComponent<BeeScript>();
            flowerfab = Engine.Prefab(Obj("Flower", 0, 0, null, "flower"));
            // NameToLayer registers a name on first use; Flower is the first name after Default,
            // so it gets layer 1.
            flowerfab.layer = LayerMask.NameToLayer("Flower");
            flowerfab.AddComponent<CircleCollider2D>().radius = 1;
            flowerfab.AddComponent<FlowerScript>().sulki = Art("sulki");
        });
        SceneManager.LoadScene(0);
    }

    static void Menu()
    {
        // Column i sits at x = i*6-6, so Easy, Medium and Hard land at -6, 0 and 6, each with bees
        // at y -2 and 2 above a button at y -6.
        string[] levels = { "Easy", "Medium", "Hard" };
        for(int i = 0; i < 3; i++)
        {
            GameObject[] bees = new GameObject[2];
            for(int b = 0; b < 2; b++)
            {
                bees[b] = Obj(levels[i] + "Bee" + b, i * 6 - 6, b * 4 - 2, null, "bee");
                bees[b].tag = "MenuBee";
                // Only the Easy bees start moving.
                bees[b].AddComponent<MoveRandomly>().doit = i == 0;
            }
            SetDifficulty button = Obj(levels[i], i * 6 - 6, -6, null, "button").AddComponent<SetDifficulty>();
            button.mydiff = levels[i].ToLower();
            button.mybees = bees;
        }
        Obj("Start", 0, -9, null, "button").AddComponent<StartScript>();
    }

    static void Game()
    {
        GameObject hive = Obj("Hive", 0, 0, null, "hive");
        hive.tag = "Hive";
        hive.layer = LayerMask.NameToLayer("Hive");
        hive.AddComponent<CircleCollider2D>().radius = 1.5f;
        hive.AddComponent<AudioSource>();
        HiveScript hivescript = hive.AddComponent<HiveScript>();
        hivescript.beefab = beefab;
        hivescript.deadsprite = Art("deadhive");
        hivescript.healthysprite = Art("hive");
        // The Crown is the hive's child 0, which Status reads for "+crown"; it starts hidden.
        Obj("Crown", 0, 2, hive, "crown").GetComponent<SpriteRenderer>().enabled = false;

        // RoboBee is built directly rather than cloned, so it stays live, untagged and without
        // BeeScript.
        GameObject robo = Bee("RoboBee", 0.1f);
        // One chained assignment gives both the position and wannago the value (2, -2).
        robo.transform.position = robo.GetComponent<MoveScript>().wannago = new Vector3(2, -2);
        robo.AddComponent<InputScript>();
        for(int i = 0; i < 5; i++)
        {
            // Five clones go on a circle of radius 2 at angles 0 to 4 radians; i = 1 gives about
            // (1.08, 1.68).
            Object.Instantiate(beefab).transform.position = new Vector3(Mathf.Cos(i) * 2, Mathf.Sin(i) * 2);
        }

        GenerateScript generator = new GameObject("Generator").AddComponent<GenerateScript>();
        generator.createds = new[] { flowerfab };
        generator.amounts = new[] { 40 };
        generator.distances = new[] { 30f };

        new GameObject("Main Camera").AddComponent<Camera>().gameObject.AddComponent<FollowScript>().followed = robo;

        GameObject canvas = new GameObject("Canvas");
        Obj("HiveHealthSlider", 0, 300, canvas, null).AddComponent<Slider>();
        GameObject drops = Obj("Drops", 0, 0, canvas, null);
        string[] arrows = { "LeftArrow", "DownArrow", "UpArrow", "RightArrow" };
        for(int i = 0; i < 4; i++)
        {
            // The four holes and drops line up at x -150, -50, 50 and 150; the drops start at y
            // 1000.
            Obj(arrows[i], i * 100 - 150, 0, canvas, null).AddComponent<Image>().enabled = false;
            GameObject drop = Obj(arrows[i] + "Drop", i * 100 - 150, 1000, drops, null);
            drop.AddComponent<Image>();
            drop.AddComponent<DanceArrowScript>();
        }
        // It starts disabled, so Status reports path=0 until it is enabled.
        new GameObject("AttemptedPath").AddComponent<LineRenderer>().enabled = false;
        new GameObject("MusicPlayer").AddComponent<AudioSource>();
    }

    // A bee: 0 shadow, 1 body with two wings and the face, 2 pollen.
    static GameObject Bee(string name, float speed)
    {
        GameObject bee = Obj(name, 0, 0, null, null);
        Obj("Shadow", 0, 0, bee, "shadow");
        // Children are added in order, so Shadow is child 0 and Body child 1, and the Face is
        // Body's third child, which Status reads.
        GameObject body = Obj("Body", 0, 0, bee, "bee");
        Obj("Wing", 0, 0, body, "wing");
        Obj("Wing", 0, 0, body, "wing");
        Obj("Face", 0, 0, body, "neutral");
        Obj("Pollen", 0, 0, bee, "pollen");
        MoveScript move = bee.AddComponent<MoveScript>();
        move.speed = speed;
        move.deadsprite = Art("deadbee");
        bee.AddComponent<FeelingsScript>().facesprites = new[] { Art("happy"), Art("angry"), Art("hmm"), Art("neutral"), Art("extatic") };
        bee.AddComponent<BeeAudioScript>();
        bee.AddComponent<AudioSource>();
        bee.AddComponent<Rigidbody2D>();
        return bee;
    }

    /// <summary>
    /// The position is set before the parent, and the parent setter keeps the world position, so x
    /// and y are world coordinates.
    /// </summary>
    static GameObject Obj(string name, float x, float y, GameObject parent, string sprite)
    {
        GameObject made = new GameObject(name);
        made.transform.position = new Vector3(x, y);
        made.transform.parent = parent?.transform;
        if(sprite != null)
        {
            made.AddComponent<SpriteRenderer>().sprite = Art(sprite);
        }
        return made;
    }

    /// <summary>
    /// Each call makes a new Sprite, so two sprites with the same name are still different objects.
    /// </summary>
    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }
}
