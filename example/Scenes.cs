// The two scenes, built from the game's own classes with their serialized fields set by
// reflection, as Unity's inspector would. Materials and clips are named placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    static readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();
    static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    public static void Register()
    {
        LayerMask.names = new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", "Ground", "Interactable" };
        Host.RegisterScene("MainMenu", MainMenu);
        Host.RegisterScene("GameScene", GameScene);
    }

    static Material Mat(string name) =>
        materials.TryGetValue(name, out Material m) ? m : materials[name] = new Material { name = name };

    static AudioClip Clip(string name) =>
        clips.TryGetValue(name, out AudioClip c) ? c : clips[name] = new AudioClip { name = name };

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        GameObject o = parent != null && parent.transform is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) o.transform.SetParent(parent.transform);
        o.transform.localPosition = new Vector3(x, y, z);
        o.SetActive(active);
        return o;
    }

    /// <summary>A solid box with a renderer, on the given layer.</summary>
    static GameObject Box(string name, GameObject parent, float x, float y, float z, float sx, float sy, float sz, string layer = "Interactable", string material = "Grey")
    {
        GameObject o = Obj(name, parent, x, y, z);
        o.layer = LayerMask.NameToLayer(layer);
        Add<BoxCollider>(o, "size", new Vector3(sx, sy, sz));
        Add<MeshRenderer>(o, "material", Mat(material));
        return o;
    }

    /// <summary>Adds a component and sets its fields by name; null UnityEvents get an instance, as serialization gives them.</summary>
    static T Add<T>(GameObject o, params object[] fields) where T : Component, new()
    {
        T c = o.AddComponent<T>();
        for (Type t = typeof(T); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (f.GetValue(c) == null && f.FieldType.Name.StartsWith("UnityEvent")) f.SetValue(c, Activator.CreateInstance(f.FieldType));
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo f = null;
            for (Type t = typeof(T); f == null; t = t.BaseType)
                f = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            f.SetValue(c, fields[i + 1]);
        }
        return c;
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text = "") => Add<TextMeshProUGUI>(Obj(name, parent), "text", text);

    static (Slider, Slider) Sliders(GameObject panel) =>
        (Add<Slider>(Obj("VolumeSlider", panel)), Add<Slider>(Obj("SensitivitySlider", panel)));

    static void MainMenu()
    {
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        GameObject main = Obj("MainPanel", canvas), settings = Obj("SettingsPanel", canvas);
        (Slider volume, Slider sensitivity) = Sliders(settings);
        GameObject menu = Obj("Menu");
        Add<MenuController>(menu, "mainPanel", main, "settingsPanel", settings);
        Add<SettingsManager>(menu, "volumeSlider", volume, "sensitivitySlider", sensitivity);
    }

    static void GameScene()
    {
        Box("Floor", null, 0, -0.5f, 0, 40, 1, 40, "Ground", "Concrete");

        // The HUD.
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        TextMeshProUGUI prompt = Text("Prompt", canvas), subtitles = Text("Subtitles", canvas), counter = Text("Counter", canvas);
        GameObject helmet = Obj("HelmetOverlay", canvas, active: false);
        GameObject mapUI = Obj("MapUI", canvas, active: false);
        GameObject checkPanel = Obj("SkillCheckPanel", canvas);
        Add<Image>(Obj("Needle", checkPanel));
        Image zone1 = Add<Image>(Obj("Zone1", checkPanel)), zone2 = Add<Image>(Obj("Zone2", checkPanel));
        GameObject pausePanel = Obj("PausePanel", canvas), pauseSettings = Obj("PauseSettings", canvas);
        (Slider volume, Slider sensitivity) = Sliders(pauseSettings);
        GameObject endScreen = Obj("EndScreen", canvas);
        CanvasGroup endGroup = Add<CanvasGroup>(endScreen);
        TextMeshProUGUI toBeContinued = Text("ToBeContinued", endScreen, "Продолжение следует...");
        TMP_Dropdown dropdownA = Add<TMP_Dropdown>(Obj("DropdownA", canvas), "value", 0);
        TMP_Dropdown dropdownB = Add<TMP_Dropdown>(Obj("DropdownB", canvas), "value", -1);
        TextMeshProUGUI dropdownResult = Text("DropdownResult", canvas);

        // The player: body with the controller, camera with the interaction, hold points.
        GameObject player = Obj("Player", null, 0, 1, 0);
        player.tag = "Player";
        CharacterController body = Add<CharacterController>(player);
        GameObject groundCheck = Obj("GroundCheck", player, 0, -1, 0);
        GameObject camera = Obj("Main Camera", player, 0, 0.8f, 0);
        camera.tag = "MainCamera";
        Camera cam = Add<Camera>(camera);
        GameObject hand = Obj("HandHoldPoint", camera, 0.3f, -0.3f, 0.6f), grabPoint = Obj("GrabHoldPoint", camera, 0, 0, 1.5f);
        PlayerController controller = Add<PlayerController>(player, "controller", body, "playerCamera", camera.transform,
            "groundCheck", groundCheck.transform, "groundMask", (LayerMask)LayerMask.GetMask("Ground"));

        AudioSource voice = Add<AudioSource>(Obj("Voice"), "playOnAwake", false);
        MeshRenderer questScreen = Add<MeshRenderer>(Obj("QuestScreen", null, 0, 2.6f, 3.5f), "material", Mat("Screen_Off"));
        GameObject terminal = Obj("Terminal", null, 3, 1.5f, 1.5f);
        MeshRenderer terminalScreen = Add<MeshRenderer>(Obj("TerminalScreen", terminal), "material", Mat("Terminal_Off"));
        GameObject warningLights = Obj("WarningLights", terminal, 0, 1, 0, false);

        // Quest steps, each started by the one before through nextTriggerObject.
        GameObject keypadStep = Obj("KeypadStep", null, -0.7f, 1.4f, 3, false);
        GameObject tempStep = Obj("TempStep", null, 0.4f, 1.4f, 3, false);
        GameObject valveStep = Obj("ValveStep", null, 1.2f, 1.5f, 3, false);
        GameObject doorStep = Obj("DoorStep", null, 0, 1, 3.2f, false);
        GameObject resetZone = Obj("ResetZone", null, 0, 1, -4, false);
        GameObject combinerStep = Obj("CombinerStep", null, -2, 1.35f, -2, false);
        foreach (GameObject step in new[] { tempStep, valveStep, doorStep, resetZone, combinerStep })
            Add<MeshRenderer>(step, "material", Mat("Panel_Dark"));
        Material lit = Mat("Panel_Lit");

        TextMeshPro input = Add<TextMeshPro>(Obj("InputText", keypadStep, 0, 0.5f, 0));
        TextMeshPro code = Add<TextMeshPro>(Obj("CodeText", keypadStep, 0, 0.7f, 0), "text", "4712");
        string[] keys = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", "Enter" };
        KlickTokeycap keycap0 = null;
        for (int i = 0; i < keys.Length; i++)
        {
            GameObject key = Box(keys[i], keypadStep, (i % 4 - 1.5f) * 0.2f, 0.2f - i / 4 * 0.2f, 0, 0.15f, 0.15f, 0.05f);
            if (keys[i] != "Enter") { KlickTokeycap k = Add<KlickTokeycap>(key, "input", input); if (keys[i] == "0") keycap0 = k; }
            else Add<Enter>(key, "input", input, "kod", code, "nextTriggerObject", tempStep, "subtitleText", subtitles,
                "voiceAudioSource", voice, "voiceClip", Clip("KeypadVoice"), "Next", tempStep.GetComponent<MeshRenderer>(), "origMaterial", lit,
                "targetRenderer", questScreen, "newMaterial", Mat("Screen_Keypad"), "dialogueLine", "Код принят");
        }

        TextMeshPro display = Add<TextMeshPro>(Obj("TempDisplay", tempStep, 0, 0.5f, 0));
        TextMeshPro needed = Add<TextMeshPro>(Obj("TempNeeded", tempStep, 0, 0.7f, 0), "text", "23");
        GameObject plus = Box("TempPlus", tempStep, 0, 0.2f, 0, 0.15f, 0.15f, 0.05f), minus = Box("TempMinus", tempStep, 0, -0.1f, 0, 0.15f, 0.15f, 0.05f);
        TemperatureController temperature = Add<TemperatureController>(tempStep, "temperatureText", display,
            "NeedtemperatureText", needed, "targetCollider1", plus.GetComponent<Collider>(), "targetCollider2", minus.GetComponent<Collider>(),
            "nextTriggerObject", valveStep, "subtitleText", subtitles, "voiceAudioSource", voice, "voiceClip", Clip("TempVoice"),
            "Next", valveStep.GetComponent<MeshRenderer>(), "origMaterial", lit, "targetRenderer", questScreen, "newMaterial", Mat("Screen_Temp"));
        Add<TemperatureButton>(plus, "controller", temperature, "temperatureChange", 1, "voiceAudioSource", voice, "voiceClip", Clip("Click"));
        Add<TemperatureButton>(minus, "controller", temperature, "temperatureChange", -1, "voiceAudioSource", voice, "voiceClip", Clip("Click"));

        GameObject valveObj = Box("Valve", valveStep, 0, 0, 0, 0.3f, 0.3f, 0.05f, material: "Metal");
        RotatableHandle valve = Add<RotatableHandle>(valveObj, "nextTriggerObject", doorStep, "subtitleText", subtitles, "voiceAudioSource", voice,
            "voiceClip", Clip("ValveVoice"), "Next", doorStep.GetComponent<MeshRenderer>(), "origMaterial", lit,
            "targetCollider3", valveObj.GetComponent<Collider>(), "targetRenderer", questScreen, "newMaterial", Mat("Screen_Valve"));
        valve.enabled = false;

        GameObject skillCheck = Obj("SkillCheck");
        SkillCheckManager check = Add<SkillCheckManager>(skillCheck, "skillCheckPanel", checkPanel,
            "needleTransform", checkPanel.transform.Find("Needle"), "successZoneImage1", zone1, "successZoneImage2", zone2,
            "voiceAudioSource", voice, "voiceSuc", Clip("HitBeep"));
        BrokenDoorInteractable door = Add<BrokenDoorInteractable>(Box("QuarantineDoor", doorStep, 0, 0, 0, 0.6f, 2, 0.2f, material: "Door"),
            "skillCheck", check, "Next", resetZone.GetComponent<MeshRenderer>(), "origMaterial", lit, "nextTriggerObject", resetZone,
            "subtitleText", subtitles, "voiceAudioSource", voice, "voiceSuc", Clip("DoorVoice"), "voiceFail", Clip("FailVoice"),
            "targetRenderer", questScreen, "newMaterial", Mat("Screen_Door"));
        door.enabled = false;

        SoundController lamp1 = Lamp("Lamp1", -1.5f, true), lamp2 = Lamp("Lamp2", 1.5f, false);
        Add<BoxCollider>(resetZone, "size", new Vector3(2, 2, 2));
        Add<TerminalResetTrigger>(resetZone, "screenRenderer", terminalScreen, "QW", questScreen, "originalMaterial", Mat("Terminal_Normal"),
            "Next", combinerStep.GetComponent<MeshRenderer>(), "origMaterial", lit, "nextTriggerObject", combinerStep,
            "subtitleText", subtitles, "voiceAudioSource", voice, "voiceClip", Clip("ResetVoice"),
            "targetRenderer", questScreen, "newMaterial", Mat("Screen_Reset"), "lamp1", lamp1, "lamp2", lamp2);

        GameObject boltA = Box("BoltA", combinerStep, 0, 0.15f, 0, 0.15f, 0.15f, 0.15f, material: "Metal");
        GameObject boltB = Box("BoltB", combinerStep, 0, -0.15f, 0, 0.15f, 0.15f, 0.15f, material: "Metal");
        GameObject hatch = Obj("Hatch", null, -2, 0.5f, -3, false);
        GameObject spawn = Obj("HatchSpawn", null, -2, 1.35f, -2.5f);
        DoubleObjectCombiner combiner = Add<DoubleObjectCombiner>(Obj("Combiner"), "firstObject", boltA, "secondObject", boltB,
            "thirdObject", hatch, "spawnPoint", spawn.transform, "subtitleText", subtitles, "voiceAudioSource", voice,
            "voice", Clip("ToolVoice"), "voiceClip", Clip("CombineVoice"), "targetRenderer", questScreen, "newMaterial", Mat("Screen_Combined"), "T", keycap0);

        // Free parts: tools, screws and cover, litter, boxes, locker, map.
        Item<ScrewdriverItem>(Box("Screwdriver", null, -2, 0.05f, -0.5f, 0.1f, 0.1f, 0.3f, material: "Metal"));
        Item<ToolItem>(Box("Crowbar", null, -1.5f, 0.05f, 1.5f, 0.1f, 0.1f, 0.6f, material: "Metal"));
        GameObject vacuum = Box("VacuumTool", null, 1.5f, 0.1f, -1.5f, 0.2f, 0.2f, 0.6f, material: "Plastic");
        vacuum.tag = "Tool";
        Add<Rigidbody>(vacuum);
        GameObject cover = Box("FuseCover", null, -2.5f, 1.5f, 1, 0.05f, 0.6f, 0.6f, material: "Metal");
        cover.SetActive(false);
        CoverController fuseCover = Add<CoverController>(cover, "voiceAudioSource", voice, "voiceClip", Clip("CoverOpen"));
        foreach ((string name, float z) in new[] { ("Screw1", -0.2f), ("Screw2", 0.2f) })
            Add<ScrewInteractable>(Box(name, cover, 0.05f, 0.25f, z, 0.05f, 0.08f, 0.08f, material: "Metal"), "targetCover", fuseCover,
                "voiceAudioSource", voice, "voiceClip", Clip("Unscrew"));
        foreach ((string name, float x, float z) in new[] { ("Litter1", 1.5f, 1f), ("Litter2", 2f, 0.5f), ("Litter3", 1f, 2f) })
        {
            GameObject litter = Box(name, null, x, 0.05f, z, 0.1f, 0.1f, 0.1f, material: "Dirt");
            litter.tag = "Collectible";
            Add<CollectibleItem>(litter);
        }
        foreach ((string name, float x, float z) in new[] { ("Crate1", 2.5f, -2f), ("Crate2", -1f, -2.5f) })
        {
            GameObject crate = Box(name, null, x, 0.25f, z, 0.5f, 0.5f, 0.5f, material: "Wood");
            crate.tag = "Grabbable";
            Add<Rigidbody>(crate);
            Add<GrabbableObject>(crate);
        }
        Add<Skaf>(Box("SpacesuitLocker", null, 3, 1, -1, 0.6f, 2, 0.6f, material: "Locker"), "audioSource", voice, "equipClip", Clip("SuitEquip"),
            "Next1", questScreen, "origMaterial", Mat("Screen_Suit"), "helmetOverlayUI", helmet, "I", controller);
        Box("MapBoard", null, 2.5f, 1.5f, 0, 0.05f, 0.6f, 0.8f, "Default", "Map").tag = "MapObject";
        Add<MapInteraction>(Obj("MapController"), "mapUI", mapUI, "playerController", controller);

        Add<PlayerInteraction>(camera, "playerCamera", cam, "interactableLayer", (LayerMask)LayerMask.GetMask("Interactable", "Ground"),
            "grabHoldPoint", grabPoint.transform, "counterText", counter, "interactionPromptText", prompt,
            "handHoldPoint", hand.transform, "combiner", combiner);

        Add<TerminalController>(terminal, "currentState", TerminalController.TerminalState.CriticalFailure, "screenRenderer", terminalScreen,
            "normalMaterial", Mat("Terminal_Normal"), "glitchMaterial", Mat("Terminal_Glitch"), "audioSource", Add<AudioSource>(terminal, "playOnAwake", false),
            "alarmSirenClip", Clip("Siren"), "sparkShortCircuitClip", Clip("Spark"), "quarantineDoor", door, "fuseCover", fuseCover,
            "pressureValve", valve, "warningLightsRoot", warningLights);
        GameObject music = Obj("Music");
        Add<AudioSource>(music);
        Add<MusicManager>(music, "normalAmbient", Clip("NormalAmbient"), "failureAlarmMusic", Clip("AlarmMusic"));
        GameObject end = Obj("EndCutscene");
        Add<EndGameCutscene>(end, "screenCanvasGroup", endGroup, "tobeContinuedText", toBeContinued,
            "audioSource", Add<AudioSource>(end, "playOnAwake", false), "dramaticHitClip", Clip("DramaticHit"));
        Add<DropdownSample>(Obj("DropdownSample"), "text", dropdownResult, "dropdownWithoutPlaceholder", dropdownA, "dropdownWithPlaceholder", dropdownB);
        GameObject pause = Obj("PauseMenu");
        Add<PauseMenuController>(pause, "pauseMenuUI", pausePanel, "settingsMenuUI", pauseSettings, "mapUI", mapUI);
        Add<SettingsManager>(pause, "volumeSlider", volume, "sensitivitySlider", sensitivity);

        IntroDialogueManager dialogue = Add<IntroDialogueManager>(Obj("IntroDialogue"), "subtitleText", subtitles, "voiceAudioSource", voice,
            "introVoiceClip", Clip("IntroVoice"), "qwe", keycap0, "Terminal", terminalScreen, "newTerminal", Mat("Terminal_Quest"), "nextTriggerObject", keypadStep);
        // Last, so that its Start stops time after the pause menu's and the player's Start.
        Add<SimpleIntroScreen>(Obj("IntroScreen", canvas), "dialogueManager", dialogue);
    }

    static SoundController Lamp(string name, float x, bool on)
    {
        GameObject lamp = Obj(name, null, x, 2.5f, -4);
        Add<AudioSource>(lamp, "clip", on ? Clip("LampHum") : null, "playOnAwake", on, "loop", true);
        Obj("Point Light", lamp, active: on);
        return Add<SoundController>(lamp, "soundClip", Clip("LampHum"));
    }

    static void Item<T>(GameObject o) where T : Component, new()
    {
        Add<Rigidbody>(o);
        Add<T>(o);
    }
}
