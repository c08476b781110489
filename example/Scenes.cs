/*
 * Builds each scene of the example game in code and registers it under its build index. The Host
 * frame loop runs the builder when that scene loads. Boot is built first, because Host starts with
 * scene 0 pending. It makes a GameManager object that holds the achievements, sounds and spawner
 * manager, and a scene changer pointing at 14. Scenes 14, 15 and 16 are menus that show a text and
 * move on when any key is pressed. Scene 1 is the dialog and scene 2 is the shift. Private fields
 * of the game components are filled by name through Host.Set. A field name that does not exist
 * gives a null FieldInfo, so the call throws.
 */
using Characters;
using Dialog;
using GameManager;
using Plants;
using Postprocessing;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CharacterType = Characters.CharacterMovement.CharacterType;

public static class Scenes
{
    /// <summary>
    /// One material is shared by the camera of every scene, so a fade value carries across scene
    /// loads. The tests and Program read it from here.
    /// </summary>
    public static readonly Material FadeMaterial = new Material { name = "CircleFade" };

    public static void Register()
    {
        Host.Scenes[0] = Boot;
        Host.Scenes[14] = () =>
        {
            Menu("Title", "WEED SHIFT - press any key", 15);
            // Only the title scene creates MenuBackground. The how-to-play scene has none.
            new GameObject("MenuBackground").AddComponent<LiveInMenu>();
        };
        Host.Scenes[15] = () => Menu("HowToPlay", "Pull the weeds of your kind and burn them. Press any key", 1);
        Host.Scenes[1] = DialogScene;
        Host.Scenes[2] = Shift;
        Host.Scenes[16] = () => Menu("ShiftOver", "The shift is over. Press any key", 14);
    }

    private static void Boot()
    {
        Camera();
        // Prefab takes the object out of the world list, so it never updates and is never found.
        // It serves only as a template for the spawner manager.
        var angryBossText = Host.Prefab(new GameObject("AngryBossText"));
        angryBossText.AddComponent<TextMeshProUGUI>().text = "JANUSZ IS FURIOUS! The shift starts again.";
        var gameManager = new GameObject("GameManager");
        gameManager.AddComponent<GameManagerController>();
        // The thresholds 1, 3 and 5 are in ascending order. A test reaches 3 at once and expects
        // the 1 and the 3 messages to come one after the other.
        gameManager.AddComponent<ScoreManager>().Set("_achievements", new[]
        {
            new Achievement { ScoreNeeded = 1, Text = "Achievement unlocked: first weed burnt" },
            new Achievement { ScoreNeeded = 3, Text = "Achievement unlocked: three weeds burnt" },
            new Achievement { ScoreNeeded = 5, Text = "Achievement unlocked: five weeds burnt" }
        });
        // Each clip carries a name and a length in seconds. The stub AudioSource prints the name
        // as "~ name ~", which the tests search for in the console output.
        gameManager.AddComponent<SoundPlayer>().Set("sounds", new[]
        {
            Clip("rabbit-noise", .1f), Clip("pigeon-noise", .1f), Clip("lizard-noise", .1f),
            Clip("boss-noise", .1f), Clip("fire-blow-noise", 1.5f), Clip("pick-up-noise", .5f)
        });
        gameManager.AddComponent<SpawnerManager>().Set("AngryBossText", angryBossText);
        new GameObject("SceneChanger").AddComponent<StartSceneChange>().Set("sceneToChange", 14);
    }

    private static void Menu(string name, string text, int nextScene)
    {
        Camera();
        // The menu text's object also carries the AnyKeyToScene component, which receives the
        // index of the scene that follows.
        Text(name, text).gameObject.AddComponent<AnyKeyToScene>().Set("scene", nextScene);
    }

    private static void DialogScene()
    {
        Camera();
        new GameObject("DialogSequencer").AddComponent<DialogSequencer>();
        var clouds = new GameObject[4];
        var texts = new TextMeshProUGUI[4];
        // Each index is cast to CharacterType, so the cloud and text at index i are named after
        // the member with value i. "JanuszCloud" and "JanuszSays" are two of the names the tests
        // look up.
        for (var speaker = 0; speaker < 4; speaker++)
        {
            clouds[speaker] = new GameObject((CharacterType)speaker + "Cloud");
            texts[speaker] = Text((CharacterType)speaker + "Says", "");
            // The text sits under its cloud, so hiding a cloud also hides its text through
            // activeInHierarchy.
            texts[speaker].transform.parent = clouds[speaker].transform;
        }

        // Set returns the component, so the calls chain. nextSceneIndex 2 is the shift scene
        // registered above.
        new GameObject("Dialog").AddComponent<DialogController>()
            .Set("messageClouds", clouds).Set("messagesTextes", texts).Set("nextSceneIndex", 2)
            .Set("dialogSequence", new[]
            {
                new DialogController.Dialog { character = CharacterType.Janusz, text = "Weeds again! Burn them all." },
                new DialogController.Dialog { character = CharacterType.Bunny, text = "Carrots first, boss." },
                new DialogController.Dialog { character = CharacterType.Lizard, text = "The fire is hot today." }
            });
    }

    private static void Shift()
    {
        Camera().AddComponent<CameraController>();
        new GameObject("SpawnerSpeed").AddComponent<SpawnerSpeedSetter>().Set("valueToSet", 3f);
        // The plant template is taken out of the world and its controller gets three sprites. Each
        // spawner receives the same template.
        var plant = Host.Prefab(new GameObject("Plant"));
        plant.AddComponent<PlantController>().Set("plantSprites", new[] { Art("carrot"), Art("grain"), Art("cactus") });
        plant.AddComponent<SpriteRenderer>();
        plant.AddComponent<Animator>();
        // Five spawner positions, all distinct, which a test counts once plants fill them.
        foreach (var position in new[] { new Vector3(-4, 3), new Vector3(0, 4), new Vector3(4, 3), new Vector3(-4, -3), new Vector3(4, -3) })
        {
            new GameObject("Spawner").AddComponent<PlantSpawner>().Set("plantPrefab", plant).transform.position = position;
        }

        var fireplace = new GameObject("Fireplace").transform;
        fireplace.position = new Vector3(0, -3);
        // Child starts the fire inactive. The same fire object is handed to all three workers.
        var fire = Child(fireplace, "Fire");
        // The workers stand at x -2, 0 and 2 and are selected with H, J and K.
        Worker(CharacterType.Bunny, KeyCode.H, -2, fireplace, fire);
        Worker(CharacterType.Pigeon, KeyCode.J, 0, fireplace, fire);
        Worker(CharacterType.Lizard, KeyCode.K, 2, fireplace, fire);

        var canvas = new GameObject("Canvas").transform;
        new GameObject("AngrinessSlider").AddComponent<Slider>().transform.parent = canvas;
        var timer = Text("ShiftTimer", "");
        timer.transform.parent = canvas;
        // The shift lasts 30 seconds and is followed by the shift-over scene 16. The copy below
        // gets the timer so it can mirror its text.
        timer.gameObject.AddComponent<ShiftEndController>().Set("shiftLength", 30f).Set("sceneAfterShift", 16);
        var timerCopy = Text("ShiftTimerCopy", "");
        timerCopy.transform.parent = canvas;
        timerCopy.gameObject.AddComponent<TextCopier>().Set("textToCopy", timer);
    }

    private static void Worker(CharacterType type, KeyCode key, float x, Transform fireplace, GameObject fire)
    {
        var worker = new GameObject(type.ToString());
        worker.transform.position = new Vector3(x, 0);
        worker.AddComponent<SpriteRenderer>();
        worker.AddComponent<Animator>();
        // The pulling slider and the Holds and Waits indicators are children created inactive.
        // Program and the tests find them by these names only once they are shown.
        var pullingSlider = Child(worker.transform, type + "PullingSlider");
        pullingSlider.AddComponent<Slider>();
        worker.AddComponent<CharacterMovement>().Set("activationKey", key).Set("characterType", type)
            .Set("speed", 3f).Set("fireplace", fireplace).Set("putInFireObject", fire)
            .Set("holdingIndicator", Child(worker.transform, type + "Holds")).Set("pullingSlider", pullingSlider)
            .Set("activationIndicator", Child(worker.transform, type + "Waits"));
    }

    private static GameObject Camera()
    {
        var camera = new GameObject("MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        // Every scene's camera gets the shared fade material twice: once for the image-effect
        // component and once for the fade controller.
        camera.AddComponent<CameraImageShaderAdder>().Set("materialToAdd", FadeMaterial);
        camera.AddComponent<FadeController>().Set("circleShaderMaterial", FadeMaterial);
        camera.AddComponent<FadeInInvoker>();
        return camera;
    }

    private static TextMeshProUGUI Text(string name, string text)
    {
        var textMesh = new GameObject(name).AddComponent<TextMeshProUGUI>();
        textMesh.text = text;
        return textMesh;
    }

    private static GameObject Child(Transform parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent;
        // The position is copied once. In these stubs a transform does not follow its parent when
        // the parent moves later.
        child.transform.position = parent.position;
        child.AddComponent<SpriteRenderer>().sprite = Art(name);
        // The child starts inactive, so GameObject.Find and FindObjectsOfType skip it until it is
        // activated.
        child.SetActive(false);
        return child;
    }

    /// <summary>
    /// A sprite here is just a named object with no image.
    /// </summary>
    private static Sprite Art(string name) => new Sprite { name = name };

    private static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };
}
