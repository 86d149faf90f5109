// The start: does the engine's part for the game, reading typed commands, one a line, from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Scenes.Start loads the menu before any command is read; the loop ends with standard input,
    /// and each line read prints its result on one line.
    /// </summary>
    static void Main()
    {
        Scenes.Start();
        string line;
        while((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Do(line));
        }
    }

    // click NAME, press KEY, release KEY, wait N; says what came of it.
    public static string Do(string line)
    {
        // RemoveEmptyEntries drops the blanks left by repeated spaces, so "wait   5" still splits
        // into two words.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Find sees only live objects whose name matches exactly, so prefabs cannot be clicked;
        // with no match the line falls through to the later checks and ends as an unknown command.
        GameObject button = words.Length == 2 && words[0] == "click" ? GameObject.Find(words[1]) : null;
        if(button != null)
        {
            // An object that has neither handler still answers clicked.
            button.GetComponent<SetDifficulty>()?.SetDiffi();
            button.GetComponent<StartScript>()?.Starte();
            return "clicked " + words[1];
        }
        // Key names must match the enum's case, and a number also parses, so "press 1" holds
        // UpArrow.
        if(words.Length == 2 && (words[0] == "press" || words[0] == "release") && Enum.TryParse(words[1], out KeyCode key))
        {
            if(words[0] == "press")
            {
                // Only the set changes here; the next Engine.Frame derives GetKeyDown and GetKeyUp
                // from it, so a press followed by a release with no wait between them gives no
                // edge at all.
                Input.held.Add(key);
            }
            else
            {
                Input.held.Remove(key);
            }
            return "held: " + string.Join(",", Input.held);
        }
        // Zero or a negative count runs no frame and only reports the status.
        if(words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out int frames))
        {
            for(int i = 0; i < frames; i++)
            {
                Engine.Frame();
            }
            return Status();
        }
        return "unknown command: " + line;
    }

    // One line of what the screen shows.
    static string Status()
    {
        string time = $"t={Time.time:0.00} difficulty={Di.di.difficulty}";
        // Only the game scene has an object named Hive, so its absence means the menu is showing.
        if(GameObject.Find("Hive") == null)
        {
            IEnumerable<string> moving = Object.FindObjectsByType<MoveRandomly>(FindObjectsSortMode.None).Where(b => b.doit).Select(b => b.gameObject.name);
            return $"{time} menu moving={string.Join(",", moving)}";
        }
        MoveScript robo = GameObject.Find("RoboBee").GetComponent<MoveScript>();
        GameObject hive = GameObject.Find("Hive");
        BeeScript[] bees = Object.FindObjectsByType<BeeScript>(FindObjectsSortMode.None);
        FlowerScript[] flowers = Object.FindObjectsByType<FlowerScript>(FindObjectsSortMode.None);
        // The closest flower to RoboBee that still has pollen; when none has any it is null and
        // prints blank.
        FlowerScript nearest = flowers.Where(f => f.pollencount > 0).OrderBy(f => Vector3.Distance(f.transform.position, robo.transform.position)).FirstOrDefault();
        GameObject camera = GameObject.Find("Main Camera");
        LineRenderer path = GameObject.Find("AttemptedPath").GetComponent<LineRenderer>();
        AudioSource[] sources = Object.FindObjectsByType<AudioSource>(FindObjectsSortMode.None);
        List<string> played = sources.SelectMany(a => a.played).ToList();
        // Each list is emptied after it is read, so each status shows only the sounds played since
        // the previous one.
        foreach(AudioSource a in sources)
        {
            a.played.Clear();
        }
        // Moving arrows, lowest first; next is the lowest one with a visible image, so
        // LeftArrowDrop(Clone) at y -120 reads LeftArrow@-120.
        DanceArrowScript[] arrows = Object.FindObjectsByType<DanceArrowScript>(FindObjectsSortMode.None).Where(a => a.speed != 0).OrderBy(a => a.transform.position.y).ToArray();
        // DefaultIfEmpty(1) keeps Min and Max from throwing when there are no bees.
        float[] buzz = bees.Select(b => b.GetComponent<AudioSource>().pitch).DefaultIfEmpty(1).ToArray();
        // A bee's state shows dead ahead of dying ahead of its own state; GetChild(1).GetChild(2)
        // is the Face under Body in the order Scenes.Bee adds them; lines leaves out
        // AttemptedPath.
        return $"{time} robo={robo.transform.position} pollen={robo.pollen:0.0} dance={robo.state} move={robo.DanceMove}"
            + $" | hive={hive.GetComponent<SpriteRenderer>().sprite.name}{(hive.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled ? "+crown" : "")}"
            + $" health={hive.GetComponent<HiveScript>().health:0.0} slider={GameObject.Find("HiveHealthSlider").GetComponent<Slider>().value:0.0}"
            + $" | bees={GameObject.FindGameObjectsWithTag("Bee").Length} {Count(bees.Select(b => b.GetComponent<MoveScript>().dead ? "dead" : b.GetComponent<MoveScript>().dying ? "dying" : b.state))}"
            + $" faces={Count(bees.Select(b => b.transform.GetChild(1).GetChild(2).GetComponent<SpriteRenderer>().sprite.name))} buzz={buzz.Min():0.00}..{buzz.Max():0.00}"
            + $" lines={Object.FindObjectsByType<LineRenderer>(FindObjectsSortMode.None).Count(l => l != path)} path={(path.enabled ? path.positionCount : 0)}"
            + $" | flowers={flowers.Count(f => f.pollencount > 0)}/{flowers.Length} wilted={flowers.Count(f => f.GetComponent<SpriteRenderer>().sprite == f.sulki)}"
            + $" nearest={nearest?.transform.position} pollen {nearest?.pollencount:0.0}"
            + $" | arrows={arrows.Length} next={arrows.Where(a => a.GetComponent<Image>().enabled).Select(a => a.gameObject.name.Replace("Drop(Clone)", "@") + a.transform.position.y.ToString("0")).FirstOrDefault()}"
            + $" holes={(GameObject.Find("UpArrow").GetComponent<Image>().enabled ? "shown" : "hidden")}"
            + $" | camera={camera.GetComponent<FollowScript>().followed.name} size={camera.GetComponent<Camera>().orthographicSize:0.00}"
            + $" | played={Count(played)}";
    }

    /// <summary>
    /// Equal strings are grouped in first-seen order, and a repeated one gets its count, so idle,
    /// idle, dead gives "idlex2,dead".
    /// </summary>
    static string Count(IEnumerable<string> things)
    {
        return string.Join(",", things.GroupBy(t => t).Select(g => g.Count() > 1 ? $"{g.Key}x{g.Count()}" : g.Key));
    }
}
