/*
 * Drives the whole game through Program.Do text commands such as "click Hard", "press Space" and
 * "wait 50", then checks scene objects and the text the commands return. Each test gets a fresh
 * constructor run, and the engine's live objects, keys and clock are static, so tests run one at a
 * time. Helpers find the robot bee, hive and camera target by name, move objects directly, and
 * teach bees paths without dancing. Time advances by 0.02 per frame, so "wait 50" is one second of
 * Time.time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the game does, as the host plays it: its scenes, its typed commands, the stand-in's Random seeded.
public class GameTests
{
    public GameTests()
    {
        // Seeding the random generator makes flower placement and bee choices repeat from run to
        // run, so the exact counts and positions asserted below hold.
        Random.InitState(1);
        // Input.held is static, so a key left held by an earlier test would otherwise stay down
        // into this one.
        Input.held.Clear();
        Di.SetDifficulty("easy");
        Scenes.Start();
    }

    static string Play(params string[] lines)
    {
        // Each command's output becomes one line of the result, so tests can search it for
        // "played=" or "camera=" text, or anchor a regex with $ at its end.
        return string.Join("\n", lines.Select(Program.Do));
    }

    static string WaitUntil(Func<bool> done, int most)
    {
        string said = "";
        // Runs one frame at a time and stops as soon as done() holds, so the frame count is only
        // an upper bound.
        for(int i = 0; i < most && !done(); i++)
        {
            said += Program.Do("wait 1");
        }
        // If most frames pass without done() holding, the test fails here instead of checking a
        // later state.
        Assert.True(done());
        return said;
    }

    static T[] All<T>() where T : Object
    {
        return Object.FindObjectsByType<T>(FindObjectsSortMode.None);
    }

    static MoveScript Robo { get { return GameObject.Find("RoboBee").GetComponent<MoveScript>(); } }
    static HiveScript Hive { get { return GameObject.Find("Hive").GetComponent<HiveScript>(); } }
    static GameObject Followed { get { return GameObject.Find("Main Camera").GetComponent<FollowScript>().followed; } }
    /// <summary>
    /// Only arrows with nonzero speed count, ordered lowest first, so Falling[0] is the next one to
    /// reach its hole.
    /// </summary>
    static DanceArrowScript[] Falling { get { return All<DanceArrowScript>().Where(a => a.speed != 0).OrderBy(a => a.transform.position.y).ToArray(); } }
    /// <summary>
    /// Leaves out the line named AttemptedPath, so only lines of other objects are counted.
    /// </summary>
    static int Lines { get { return All<LineRenderer>().Count(l => l.gameObject.name != "AttemptedPath"); } }

    static string Face(Component bee)
    {
        return bee.transform.GetChild(1).GetChild(2).GetComponent<SpriteRenderer>().sprite.name;
    }

    static void Put(MoveScript bee, Vector3 at)
    {
        // The chained assignment gives both the position and wannago the same point.
        bee.transform.position = bee.wannago = at;
    }

    static void Learn(BeeScript bee, params Vector3[] path)
    {
        bee.FollowDance(Robo);
        // Learn(bee, null) binds null to the params array itself, so path is null and
        // RoboStopDance gets null instead of an empty list.
        bee.RoboStopDance(path?.ToList());
    }

    // Draws a path to the right with LeftShift held, a unit each 10 frames.
    static void DrawPath(int frames = 60)
    {
        Play("click Start", "wait 1", "press LeftShift", "wait 1", "press RightArrow", "wait " + frames, "release RightArrow", "release LeftShift", "wait 1");
    }

    // The key and hole of an arrow: "RightArrowDrop(Clone)" falls to "RightArrow".
    static string Key(DanceArrowScript arrow)
    {
        return arrow.gameObject.name.Replace("Drop(Clone)", "");
    }

    static void Hit(DanceArrowScript arrow, float above)
    {
        string key = Key(arrow);
        // Sets the arrow at a fixed height above its hole, then presses and releases with a frame
        // after each, since key edges are only taken at the start of a frame.
        arrow.transform.position = GameObject.Find(key).transform.position + Vector3.up * (above + 7.2f);
        Play("press " + key, "wait 1", "release " + key, "wait 1");
    }

    [Fact]
    public void ChooseDifficulty()
    {
        Assert.Equal("easy", Di.di.difficulty);
        // The $ anchor requires the moving list to end the joined output.
        Assert.Matches("difficulty=hard menu moving=HardBee0,HardBee1$", Play("click Hard", "wait 1"));
        Assert.Equal(30f, Di.di.dancehitmaxoffset);
        Assert.Equal(2.6f, Di.di.generatordistmulti);
        Assert.Equal(new Vector3(-6, -2), GameObject.Find("EasyBee0").transform.position);
        // After one frame the easy bee is still at (-6,-2) while the hard bee is no longer at
        // (6,-2).
        Assert.NotEqual(new Vector3(6, -2), GameObject.Find("HardBee0").transform.position);
        Assert.Matches("difficulty=medium menu moving=MediumBee0,MediumBee1$", Play("click Medium", "wait 1"));
        Assert.Equal(50f, Di.di.dancehitmaxoffset);
        Assert.Equal(1.75f, Di.di.maxmulti);
    }

    [Fact]
    public void StartGameSpreadsFlowersByDifficulty()
    {
        Play("click Hard", "click Start", "wait 1");
        Assert.Null(GameObject.Find("Start"));
        Assert.NotNull(GameObject.Find("RoboBee"));
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Bee").Length);
        Assert.Equal(40, All<FlowerScript>().Length);
        // Every flower lies between 26 and 78 units from the origin; the 0.01 slack absorbs float
        // rounding.
        Assert.All(All<FlowerScript>(), f => Assert.InRange(f.transform.position.magnitude, 26f - 0.01f, 78f + 0.01f));
    }

    [Fact]
    public void FlyAndZoom()
    {
        Play("click Start", "wait 1");
        Vector3 start = Robo.transform.position;
        // Fifty frames is one second of game time; each axis must move between 3 and 4 units.
        Play("press RightArrow", "press UpArrow", "wait 50", "release RightArrow", "release UpArrow", "wait 1");
        Vector3 moved = Robo.transform.position - start;
        Assert.InRange(moved.x, 3f, 4f);
        Assert.InRange(moved.y, 3f, 4f);
        // Vector3.back is (0,0,-1), so the camera sits one unit behind the robot bee.
        Assert.Equal(Robo.transform.position + Vector3.back, GameObject.Find("Main Camera").transform.position);
        // Each F5 press moves to the next size in the order 7, 9, 5, checked after a 90-frame
        // wait.
        foreach(float size in new[] { 7f, 9f, 5f })
        {
            Play("press F5", "wait 1", "release F5", "wait 90");
            Assert.Equal(size, GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize);
        }
    }

    [Fact]
    public void CollectAndDropPollen()
    {
        Play("click Start", "wait 1");
        FlowerScript flower = All<FlowerScript>()[0];
        float before = flower.pollencount;
        Put(Robo, flower.transform.position);
        Play("press A", "wait 1", "release A", "wait 1");
        Assert.Equal(10f, Robo.pollen);
        // The 3 is a precision in decimal places.
        Assert.Equal(before - 10, flower.pollencount, 3);
        float health = Hive.health;
        Put(Robo, new Vector3(1, 1));
        Play("press Z", "wait 1", "release Z", "wait 1");
        Assert.Equal(0, Robo.pollen);
        // The 0.1 slack covers hive decay: from HiveDecaysGrowsAndIsWon, 0.2 × 0.02 × 0.95 =
        // 0.0038 per frame.
        Assert.InRange(Hive.health, health + 19.9f, health + 20);
    }

    [Fact]
    public void PollenIsCappedAndOnlyTakenOrGivenWhereItCan()
    {
        Play("click Start", "wait 1");
        float health = Hive.health;
        // A and Z pressed at the spawn point take nothing and give nothing; health only decays.
        Play("press A", "wait 1", "release A", "press Z", "wait 1", "release Z", "wait 1");
        Assert.Equal(0, Robo.pollen);
        Assert.InRange(Hive.health, health - 0.1f, health);
        FlowerScript[] flowers = All<FlowerScript>();
        // With 4 left, a pickup takes just 4 and the flower shows the "sulki" sprite.
        flowers[0].pollencount = 4;
        Put(Robo, flowers[0].transform.position);
        Play("press A", "wait 1", "release A", "wait 1");
        Assert.Equal(4, Robo.pollen);
        Assert.Equal("sulki", flowers[0].GetComponent<SpriteRenderer>().sprite.name);
        float other = flowers[1].pollencount;
        Put(Robo, flowers[1].transform.position);
        Play("press A", "wait 1", "release A", "wait 1");
        // The second pickup leaves both the robot's pollen and the second flower's count
        // unchanged.
        Assert.Equal(4, Robo.pollen);
        Assert.Equal(other, flowers[1].pollencount);
    }

    [Fact]
    public void DrawAndDanceAPath()
    {
        DrawPath();
        Assert.Equal(5, GameObject.Find("AttemptedPath").GetComponent<LineRenderer>().positionCount);
        Play("press Space", "wait 1", "release Space");
        Assert.True(GameObject.Find("UpArrow").GetComponent<Image>().enabled);
        DanceArrowScript first = Falling[0], last = Falling[2];
        Assert.Equal(3, Falling.Length);
        // Waits until the lowest arrow has fallen to y 5 or below, then presses its key.
        string said = WaitUntil(() => first.transform.position.y <= 5, 500);
        string key = Key(first);
        Play("press " + key, "wait 1", "release " + key);
        // The move is the key's name without "Arrow", lowercased, so "RightArrow" gives "right".
        Assert.Equal(key.Replace("Arrow", "").ToLower(), Robo.DanceMove);
        Assert.InRange(first.error, 0f, 0.05f);
        Assert.False(first.GetComponent<Image>().enabled);
        said += WaitUntil(() => Robo.state == MoveScript.State.Normal, 500);
        Assert.InRange(last.transform.position.y, -207.3f, -200);
        Assert.Contains("played=Lyhytnuotti@1.50", said);
        Assert.Contains("Lyhytnuotti@1.41", said);
        Assert.Empty(Falling);
        Assert.False(GameObject.Find("UpArrow").GetComponent<Image>().enabled);
    }

    [Fact]
    public void HitWindowAndErrorOfAHit()
    {
        Di.SetDifficulty("easy");
        DrawPath();
        Play("press Space", "wait 1", "release Space");
        DanceArrowScript[] arrows = Falling;
        // At 121 above the hole the press is outside the window: the move is "some" and the error
        // is 1.
        Hit(arrows[0], 121);
        Assert.Equal("some", Robo.DanceMove);
        Assert.Equal(1f, arrows[0].error);
        Hit(arrows[0], 80);
        Assert.InRange(arrows[0].error, 0.33f, 0.34f);
        float bad = Robo.GetComponent<InputScript>().lastbadtime;
        // The bad press time falls within the last two frames; the release frame adds 0.02, inside
        // the 0.03 slack.
        Assert.InRange(bad, Time.time - 0.03f, Time.time);
        Hit(arrows[1], 60);
        Assert.Equal(0.25f, arrows[1].error, 3);
        // A press with error 0.25 leaves lastbadtime unchanged.
        Assert.Equal(bad, Robo.GetComponent<InputScript>().lastbadtime);
    }

    [Fact]
    public void SpaceDancesOnlyAPathAndStopsTheDance()
    {
        Play("click Start", "wait 1", "press Space", "wait 1", "release Space", "wait 1");
        Assert.Equal(MoveScript.State.Normal, Robo.state);
        Assert.Empty(Falling);
        DrawPath();
        BeeScript bee = All<BeeScript>()[0];
        bee.FollowDance(Robo);
        // A second Space ten frames after the first stops the dance: the following bee goes
        // "hanging" and learns nothing.
        Play("press Space", "wait 1", "release Space", "wait 10", "press Space", "wait 1", "release Space");
        Assert.Equal(MoveScript.State.Normal, Robo.state);
        Assert.Equal("hanging", bee.state);
        Assert.Empty(bee.InterestingPaths);
        Play("wait 1");
        Assert.Empty(Falling);
    }

    [Fact]
    public void BeesFollowTheDanceAndLearnItsPath()
    {
        DrawPath(100);
        // Draws back left for 100 frames, then holds Space for 150 frames while the dance runs.
        Play("press LeftArrow", "wait 100", "release LeftArrow", "press Space", "wait 150", "release Space");
        BeeScript[] followers = All<BeeScript>().Where(b => b.state == "followingdance").ToArray();
        Assert.NotEmpty(followers);
        WaitUntil(() => Robo.state == MoveScript.State.Normal, 1000);
        Assert.All(followers, b => Assert.Equal(2, b.InterestingPaths.Count));
        Assert.All(followers, b => Assert.Equal("happy", b.GetComponent<FeelingsScript>().feeling));
        // Exactly one extra line exists per follower.
        Assert.Equal(followers.Length, Lines);
        Assert.Equal(followers.Length, All<BeeScript>().Count(b => b.InterestingPaths.Count > 0));
    }

    [Fact]
    public void WhichPathsABeeLearns()
    {
        Play("click Start", "wait 1");
        BeeScript bee = All<BeeScript>()[0];
        // A null path, a two-point path and a path with steps of 3 all leave the bee with no
        // learned path.
        Learn(bee, null);
        Learn(bee, Vector3.zero, new Vector3(10, 0));
        Learn(bee, Vector3.zero, new Vector3(3, 0), new Vector3(6, 0));
        // Called without FollowDance, even the path accepted at the next call adds nothing.
        bee.RoboStopDance(new List<Vector3> { Vector3.zero, new Vector3(4, 0), new Vector3(8, 0) });
        Assert.Empty(bee.InterestingPaths);
        Learn(bee, Vector3.zero, new Vector3(4, 0), new Vector3(8, 0));
        Assert.Equal(2, bee.InterestingPaths.Count);
        // An accepted three-point path adds two entries; the second starts at the path's endpoint
        // (8,0).
        Assert.Equal(new Vector3(8, 0), bee.InterestingPaths[1][0]);
        // A path close to the one already learned adds nothing, while a perpendicular one adds two
        // entries and a second line.
        Learn(bee, Vector3.zero, new Vector3(5, 1), new Vector3(9, 2));
        Assert.Equal(2, bee.InterestingPaths.Count);
        Learn(bee, Vector3.zero, new Vector3(0, 4), new Vector3(0, 8));
        Assert.Equal(4, bee.InterestingPaths.Count);
        Assert.Equal(2, Lines);
    }

    [Fact]
    public void BeesForageOnALearnedPath()
    {
        Play("click Start", "wait 1");
        // Picks the flower nearest the origin and lays the path through its midpoint to it.
        FlowerScript flower = All<FlowerScript>().OrderBy(f => f.transform.position.magnitude).First();
        BeeScript bee = All<BeeScript>()[0];
        Learn(bee, Vector3.zero, flower.transform.position * 0.5f, flower.transform.position);
        float pollen = flower.pollencount;
        // 5000 frames is at most 100 seconds of game time.
        WaitUntil(() => flower.pollencount < pollen, 5000);
        Assert.Equal("extatic", Face(bee));
        Assert.Equal(bee.transform.position, bee.InterestingPaths[0].Last());
        float health = Hive.health;
        WaitUntil(() => Hive.health > health + 1, 5000);
        Assert.True(bee.PathHasBeenOk[0]);
    }

    [Fact]
    public void BeesForgetAFarPathThatGivesNothing()
    {
        Play("click Start", "wait 1");
        foreach(FlowerScript f in All<FlowerScript>())
        {
            // Negative counts on every flower ensure no flower gives pollen on the path.
            f.pollencount = -1000;
        }
        BeeScript bee = All<BeeScript>()[0];
        Learn(bee, Vector3.zero, new Vector3(0, 5), new Vector3(0, 10));
        Assert.Equal(1, Lines);
        float arrived = 0;
        // Records Time.time on the first frame the bee reaches "atinterestingfrompath", then waits
        // until only one path entry remains, so the gap measures how long the bee stayed.
        WaitUntil(() => (arrived = bee.state == "atinterestingfrompath" && arrived == 0 ? Time.time : arrived) > 0 && bee.InterestingPaths.Count == 1, 5000);
        Assert.True(Time.time - arrived > 10);
        Assert.Equal("angry", Face(bee));
        Play("wait 1");
        Assert.Equal(0, Lines);
    }

    [Fact]
    public void HiveDecaysGrowsAndIsWon()
    {
        Play("click Start", "wait 1");
        float health = Hive.health;
        Play("wait 50");
        // Fifty frames of decay: 50 × 0.2 × 0.02 × 0.95 = 0.19, compared to three decimal places.
        Assert.Equal(health - 50 * 0.2f * 0.02f * 0.95f, Hive.health, 3);
        Assert.Equal(Hive.health, GameObject.Find("HiveHealthSlider").GetComponent<Slider>().value);
        Hive.health = 151;
        Play("wait 2");
        // Above 151, two frames raise the tagged bees from five to eight.
        Assert.Equal(8, GameObject.FindGameObjectsWithTag("Bee").Length);
        Hive.health = 1000;
        Assert.Contains("played=Jeevoitit", Play("wait 1"));
        Assert.Equal("Crown", Followed.name);
        Assert.True(Followed.GetComponent<SpriteRenderer>().enabled);
        Assert.InRange(GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize, 9.9f, 10);
        Play("wait 1000");
        // After 1000 more frames the camera returns from the crown to the robot bee.
        Assert.Equal("RoboBee", Followed.name);
    }

    [Fact]
    public void HiveThresholdsFollowTheDifficulty()
    {
        Play("click Hard", "click Start", "wait 1");
        // Hard thresholds are strict: 150 adds no bees but 150.01 does; 2499 does not win but 2500
        // does.
        Hive.health = 150;
        Play("wait 1");
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Bee").Length);
        Hive.health = 150.01f;
        Play("wait 1");
        Assert.Equal(8, GameObject.FindGameObjectsWithTag("Bee").Length);
        Hive.health = 2499;
        Assert.DoesNotContain("Jeevoitit", Play("wait 1"));
        Hive.health = 2500;
        Assert.Contains("Jeevoitit", Play("wait 1"));
        // Restarts the game before testing the low-health end.
        Play("click Start", "wait 1");
        Hive.health = 0.005f;
        Play("wait 1");
        // At 0.005 no bee is dying yet; at 0.001 exactly one is within two frames.
        Assert.Empty(All<MoveScript>().Where(m => m.dying));
        Hive.health = 0.001f;
        Play("wait 2");
        Assert.Single(All<MoveScript>().Where(m => m.dying));
    }

    [Fact]
    public void HiveDiesAndItsBeesWithIt()
    {
        Play("click Start", "wait 1");
        Hive.health = 0.001f;
        Play("wait 2");
        Assert.Equal(All<MoveScript>().Single(m => m.dying).gameObject, Followed);
        string said = WaitUntil(() => GameObject.FindGameObjectsWithTag("Bee").Length == 0 && Followed.name == "RoboBee", 20000);
        Assert.All(All<BeeScript>(), b => Assert.Equal("deadbee", b.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite.name));
        Assert.Contains("angry", said);
        Assert.Contains("camera=Hive", said);
        // Splitting on the word gives one more piece than it occurs, so this asserts exactly one
        // gameoverbuzz.
        Assert.Equal(1, said.Split("gameoverbuzz").Length - 1);
        Assert.Equal("deadhive", Hive.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void BuzzFollowsHiveHealth()
    {
        Play("click Start", "wait 1");
        // Each note n gives the pitch 2^(n/12) and the octave below it; n = 12 gives 2 and 1.
        Func<int[], IEnumerable<float>> scale = notes => notes.SelectMany(n => new[] { Mathf.Pow(2, n / 12f), Mathf.Pow(2, n / 12f) * 0.5f });
        Func<float, HashSet<float>> heard = health =>
        {
            Hive.health = health;
            HashSet<float> pitches = new HashSet<float>();
            // Samples every bee's pitch over 500 frames at the given health.
            for(int i = 0; i < 500; i++)
            {
                Play("wait 1");
                pitches.UnionWith(All<BeeScript>().Select(b => b.GetComponent<AudioSource>().pitch));
            }
            return pitches;
        };
        HashSet<float> low = heard(100);
        // xUnit's Subset checks that the second set lies within the first, so every pitch heard at
        // 100 health must come from this scale.
        Assert.Subset(scale(new[] { -1, 0, 1, 3, 5, 6, 7, 8, 11, 12 }).ToHashSet(), low);
        Assert.True(low.Count > 5);
        HashSet<float> high = heard(600);
        // Pitches already heard at 100 are removed, so only those new at 600 are checked against
        // the second scale.
        high.ExceptWith(low);
        Assert.Subset(scale(new[] { -1, 0, 2, 4, 5, 7, 9, 11, 12 }).ToHashSet(), high);
        Assert.True(high.Count > 5);
    }

    [Fact]
    public void FacesShowTheFeelingThenNeutral()
    {
        Play("click Start", "wait 1");
        BeeScript bee = All<BeeScript>()[0];
        bee.GetComponent<FeelingsScript>().SetFeeling("angry");
        Play("wait 100");
        Assert.Equal("angry", Face(bee));
        Play("wait 1000");
        // After 1100 frames in all, the angry face has gone back to neutral.
        Assert.Equal("neutral", Face(bee));
    }
}
