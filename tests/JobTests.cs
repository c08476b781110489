/*
 * Runs the example game through the stub frame loop and checks scene flow, fading, dialog, worker
 * control, plant growth and pulling, burning, achievements, the angry boss and the shift timer.
 * The constructor sends console output into a writer, so printed sounds and achievement texts can
 * be asserted. It then registers the scenes, resets Host and steps two frames, after which the
 * first test expects the title scene, 14. Time is counted in frames of 0.02 seconds, so every wait
 * and key press is rounded to whole frames.
 */
using System;
using System.IO;
using System.Linq;
using GameManager;
using Plants;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using CharacterType = Characters.CharacterMovement.CharacterType;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    private readonly StringWriter _heard = new StringWriter();

    public JobTests()
    {
        Console.SetOut(_heard);
        Scenes.Register();
        // Reset destroys every object, kept ones included, and sets scene 0 pending again, so each
        // test boots afresh.
        Host.Reset();
        Host.Step(2);
    }

    private static int Scene => SceneManager.GetActiveScene().buildIndex;

    /// <summary>
    /// Reads the shared fade material's factor, which is 0 until something sets it.
    /// </summary>
    private static float Fade => Scenes.FadeMaterial.GetFloat(Shader.PropertyToID("_FadeFactor"));

    private static PlantController[] Plants => Object.FindObjectsOfType<PlantController>();

    private static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        // LoadScene only records the index. The next frame tears down unkept roots and builds the
        // scene at its start.
        Host.Step();
    }

    private static void Wait(float seconds)
    {
        // Rounds to frames: 2.3 s gives 115 frames and 0.02 s gives 1.
        Host.Step((int)Math.Round(seconds / Time.deltaTime));
    }

    private static void Press(float seconds, KeyCode key)
    {
        // Hold also marks the key as pressed down, which lasts only for the first frame. Later
        // frames see it only as held until Release.
        Host.Hold(key);
        Wait(seconds);
        Host.Release();
    }

    private static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// Throws if the object is inactive, because Find then returns null.
    /// </summary>
    private static string Text(string name) => Program.Visible(GameObject.Find(name).GetComponent<TextMeshProUGUI>());

    private static Transform Reach(PlantController plant, CharacterType kind)
    {
        plant.plantType = kind;
        var pigeon = GameObject.Find("Pigeon").transform;
        // Puts the pigeon 0.5 units above the plant, after giving the plant the wanted kind.
        pigeon.position = plant.transform.position + Vector3.up * .5f;
        return pigeon;
    }

    [Fact]
    public void BootGoesToTheTitleAndTheGameManagerOutlivesEveryScene()
    {
        Assert.Equal(14, Scene);
        Load(1);
        Load(2);
        // The GameManager survives loads of scenes 1 and 2, while the other roots are torn down.
        Assert.True(Shown("GameManager"));
    }

    [Fact]
    public void AKeyInAMenuFadesOutThenTheNextSceneFadesIn()
    {
        Wait(1f);
        Assert.True(Fade > .9f);
        Press(.5f, KeyCode.Space);
        Assert.Equal(14, Scene);
        // Half a second after the key the scene has not changed yet and the fade is part way down.
        Assert.InRange(Fade, .3f, .5f);
        Wait(.5f);
        var fadeAtLoad = Fade;
        Wait(.2f);
        Assert.Equal(15, Scene);
        // After scene 15 loads, the fade rises again from where it stood at the load.
        Assert.True(Fade > fadeAtLoad);
    }

    [Fact]
    public void TheMenuObjectLivesThroughTheMenusOnly()
    {
        Load(15);
        Assert.True(Shown("MenuBackground"));
        Load(1);
        Assert.False(Shown("MenuBackground"));
    }

    [Fact]
    public void EachFrameIsDrawnThroughTheFadeMaterial()
    {
        Load(2);
        Assert.Same(Scenes.FadeMaterial, Host.Screen.drawnWith);
    }

    [Fact]
    public void DialogLinesGrowInTheSpeakersCloudWithTheirVoiceThenTheShiftLoads()
    {
        Load(1);
        Wait(2.3f);
        // After 2.3 s the first line shows two letters, and a tenth of a second later a third
        // letter.
        Assert.Equal("We", Text("JanuszSays"));
        Wait(.1f);
        Assert.Equal("Wee", Text("JanuszSays"));
        Assert.Contains("~ boss-noise ~", _heard.ToString());
        Assert.DoesNotContain("~ rabbit-noise ~", _heard.ToString());
        Wait(3f);
        Assert.False(Shown("JanuszCloud"));
        Assert.True(Shown("BunnyCloud"));
        Assert.Contains("~ rabbit-noise ~", _heard.ToString());
        Wait(7f);
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void AWorkersKeyMakesItTheOnlyOneThatMoves()
    {
        Load(2);
        // A one-frame K press selects the lizard. Then 0.5 s of UpArrow at speed 3 moves it 3 ×
        // 0.5 = 1.5 units, while the others stay put.
        Press(.02f, KeyCode.K);
        Press(.5f, KeyCode.UpArrow);
        Assert.Equal(1.5f, GameObject.Find("Lizard").transform.position.y, 2);
        Assert.Equal(0f, GameObject.Find("Pigeon").transform.position.y);
        Assert.True(Shown("PigeonWaits") && Shown("BunnyWaits"));
        Assert.False(Shown("LizardWaits"));
    }

    [Fact]
    public void ArrowsMoveTheActiveWorkerAndTheCameraFollowsWithinTheMap()
    {
        Load(2);
        Press(4f, KeyCode.RightArrow);
        var pigeon = GameObject.Find("Pigeon");
        // The pigeon starts active at x 0 and moves 3 × 4 = 12 units in 4 seconds. The camera
        // stops short of it at 3.4.
        Assert.Equal(12f, pigeon.transform.position.x, 2);
        Assert.True(pigeon.GetComponent<SpriteRenderer>().flipX);
        Assert.True(pigeon.GetComponent<Animator>().GetBool("run"));
        Assert.Equal(-2f, GameObject.Find("Bunny").transform.position.x);
        Assert.Equal(3.4f, GameObject.Find("MainCamera").transform.position.x);
    }

    [Fact]
    public void PlantsGrowAtFreeSpawnersAtTheSetInterval()
    {
        Load(2);
        // The test expects no plant at 2.5 s, one by 3.5 s, and after 15.5 s one on each of the
        // five distinct spawner positions.
        Wait(2.5f);
        Assert.Empty(Plants);
        Wait(1f);
        Assert.Single(Plants);
        Wait(12f);
        Assert.Equal(5, Plants.Select(plant => plant.transform.position).Distinct().Count());
    }

    [Fact]
    public void SpaceNearAPlantOfTheWorkersKindPullsIt()
    {
        Load(2);
        Wait(3.5f);
        var plant = Plants.Single();
        var pigeon = Reach(plant, CharacterType.Lizard);
        // First the plant is of the wrong kind. Then it is the right kind, but the pigeon stands
        // 1.5 units away. Neither attempt may leave the pigeon holding the plant.
        Press(2.5f, KeyCode.Space);
        plant.plantType = CharacterType.Pigeon;
        pigeon.position += Vector3.up;
        Press(2.5f, KeyCode.Space);
        Assert.False(Shown("PigeonHolds"));
        Reach(plant, CharacterType.Pigeon);
        Press(1f, KeyCode.Space);
        Assert.True(Shown("PigeonPullingSlider") && pigeon.GetComponent<Animator>().GetBool("pull"));
        // After 1 s of holding Space the pull is still running. By 2.1 s the pigeon holds the
        // plant and the spawner is free.
        Wait(1.1f);
        Assert.True(Shown("PigeonHolds"));
        Assert.False(plant.Spawner.Occupied);
        Assert.Contains("~ pick-up-noise ~", _heard.ToString());
        Wait(.5f);
        // The plant is gone half a second later. The overloaded == makes a destroyed object equal
        // null.
        Assert.True(plant == null);
    }

    [Fact]
    public void SpaceAtTheFireplaceWhileHoldingBurnsThePlant()
    {
        Load(2);
        Wait(3.5f);
        var pigeon = Reach(Plants.Single(), CharacterType.Pigeon);
        Press(2.1f, KeyCode.Space);
        var score = Object.FindObjectOfType<ScoreManager>();
        Press(.1f, KeyCode.Space);
        // Pressing Space while holding the plant away from the fireplace leaves the score at 0.
        Assert.Equal(0, score.ScoreValue);
        pigeon.position = GameObject.Find("Fireplace").transform.position;
        // A one-frame press at the fireplace burns the plant: the score becomes 1 and the fire
        // shows.
        Press(.02f, KeyCode.Space);
        Assert.Equal(1, score.ScoreValue);
        Assert.True(Shown("Fire"));
        Assert.False(Shown("PigeonHolds"));
        Assert.Contains("~ fire-blow-noise ~", _heard.ToString());
    }

    [Fact]
    public void EachThresholdUnlocksOnceAndTheyAreAnnouncedThreeSecondsApart()
    {
        var score = Object.FindObjectOfType<ScoreManager>();
        score.ScoreValue = 3;
        Wait(2.9f);
        // Setting the score to 3 in one step announces only the first achievement within 2.9 s.
        // Nothing else may be printed in that time.
        Assert.Equal(new[] { "Achievement unlocked: first weed burnt" }, _heard.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
        Wait(.2f);
        score.ScoreValue = 4;
        Wait(3.1f);
        Assert.EndsWith("three weeds burnt", _heard.ToString().Trim());
        // Splitting on "Achievement" gives one more piece than its count, so 3 pieces means 2
        // announcements. The score of 4 adds none.
        Assert.Equal(2, _heard.ToString().Split("Achievement").Length - 1);
    }

    [Fact]
    public void FilledSpawnersAngerTheBossWhoStopsTheTimerAndRestartsTheShift()
    {
        Load(2);
        var spawners = Object.FindObjectsOfType<PlantSpawner>();
        // Spawn is called directly rather than waiting for the interval. The test expects two
        // filled spawners to give an anger of 0.25.
        spawners[0].Spawn();
        spawners[1].Spawn();
        Host.Step();
        Assert.Equal(.25f, GameObject.Find("AngrinessSlider").GetComponent<Slider>().value, 3);
        foreach (var spawner in spawners.Skip(2))
        {
            spawner.Spawn();
        }

        Host.Step();
        var timer = Text("ShiftTimer");
        Wait(1.5f);
        Assert.True(Shown("AngryBossText(Clone)"));
        // The timer text is unchanged 1.5 s later, so the angry boss has stopped it.
        Assert.Equal(timer, Text("ShiftTimer"));
        Wait(2f);
        Assert.Equal(2, Scene);
        Assert.False(Shown("AngryBossText(Clone)"));
        // The shift scene is rebuilt, so the old spawners are destroyed and compare equal to null.
        Assert.True(spawners[0] == null);
    }

    [Fact]
    public void TheShiftTimerCountsDownOnItsCopyAndAtZeroTheShiftEnds()
    {
        Load(2);
        // The shift is shortened to 2 s after the scene has loaded. After 1 s both the timer and
        // its copy show "1".
        Object.FindObjectOfType<ShiftEndController>().Set("shiftLength", 2f);
        Wait(1f);
        Assert.Equal("1", Text("ShiftTimer"));
        Assert.Equal("1", Text("ShiftTimerCopy"));
        Wait(2.5f);
        Assert.Equal(16, Scene);
    }
}
