// One test for each job of the game, played from the start's scenes and commands.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class JobTests
{
    [Fact]
    public void MainMenuSwapsPanelsStartsTheGameAndExits()
    {
        Menu();
        Assert.True(Active("MainPanel"));
        Assert.False(Active("SettingsPanel"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Run("call Menu OnSettingsButtonClick");
        Assert.False(Active("MainPanel"));
        Assert.True(Active("SettingsPanel"));
        Run("call Menu OnBackFromSettingsButtonClick");
        Assert.True(Active("MainPanel"));
        Assert.Contains("Выход из игры...", Run("call Menu OnExitButtonClick"));
        Assert.True(Host.QuitRequested);
        Menu();
        Run("call Menu OnStartButtonClick");
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SettingsAreSavedAndSteerTheMouseAfterARestart()
    {
        Menu();
        // Play.Menu deletes all PlayerPrefs first, so these are the sliders' starting values on a
        // fresh start: volume 1 and sensitivity 2.
        Assert.Equal(1f, Get<UnityEngine.UI.Slider>("VolumeSlider").value);
        Assert.Equal(2f, Get<UnityEngine.UI.Slider>("SensitivitySlider").value);
        // The test expects a sensitivity slide of 50 to leave MouseSensitivity at 10 and a volume
        // slide of 0.5 to set the listener volume directly.
        Run("slide VolumeSlider 0.5", "slide SensitivitySlider 50");
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.Equal(10f, SettingsManager.MouseSensitivity);
        // Shutdown and Start are called directly instead of Menu(), so PlayerPrefs are not
        // cleared, and the values read back here must have been saved by the slides above.
        Host.Shutdown();
        Host.Start("MainMenu");
        // "wait 0" lets the new scene's start-up run before the sliders are read; Menu() does the
        // same.
        Run("wait 0");
        Assert.Equal(0.5f, Get<UnityEngine.UI.Slider>("VolumeSlider").value);
        Assert.Equal(10f, SettingsManager.MouseSensitivity);
        // After the restart, a sideways mouse move of 3 at the saved sensitivity of 10 should turn
        // the player 3 × 10 = 30 degrees about y.
        Run("call Menu OnStartButtonClick", "key Return", "mouse 3 0");
        Assert.Equal(30f, Get<Transform>("Player").eulerAngles.y, 2);
    }

    [Fact]
    public void IntroScreenHoldsThePlayerUntilReturn()
    {
        Menu();
        // The walk is issued while the intro screen is up, so it shows whether movement is held
        // back.
        Run("call Menu OnStartButtonClick", "walk 0 1 0.5");
        Assert.True(Active("IntroScreen"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // With the intro up and timeScale at 0, the half-second walk must leave the player at z =
        // 0.
        Assert.Equal(0f, Get<Transform>("Player").position.z);
        Run("key Return");
        Assert.False(Active("IntroScreen"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Return closes the intro and starts the first subtitle line straight away.
        Assert.StartsWith("Внимание.", Text("Subtitles"));
    }

    [Fact]
    public void IntroDialogueShowsItsLinesThenOpensTheKeypad()
    {
        Menu();
        // Run returns console output, so the voice clip is checked through its printed "Voice
        // plays" line.
        Assert.Contains("Voice plays IntroVoice", Run("call Menu OnStartButtonClick", "key Return"));
        // The waits add up: at 4.6 s the second line shows, at 9.6 s the third, and at 13.6 s the
        // subtitles are empty and the keypad step is on.
        Run("wait 4.6");
        Assert.StartsWith("Найдите инструмент", Text("Subtitles"));
        Run("wait 5");
        Assert.StartsWith("Любая ошибка", Text("Subtitles"));
        // The keypad must stay hidden until the dialogue has finished.
        Assert.False(Active("KeypadStep"));
        Run("wait 4");
        Assert.Equal("", Text("Subtitles"));
        Assert.True(Active("KeypadStep"));
        Assert.Equal("Terminal_Quest", Material("TerminalScreen"));
    }

    [Fact]
    public void PlayerWalksTurnsJumpsAndStopsWhenPaused()
    {
        Game();
        // The expected z of 3 after walking forward for 0.5 s works out to 6 units per second.
        Run("walk 0 1 0.5");
        Assert.Equal(3f, Get<Transform>("Player").position.z, 1);
        // At the default sensitivity of 2, a sideways move of 45 gives 45 × 2 = 90 degrees of yaw.
        // The vertical move of −100 would give 200 degrees, but the test expects the camera pitch
        // to stop at 90.
        Run("mouse 45 0", "mouse 0 -100");
        Assert.Equal(90f, Get<Transform>("Player").eulerAngles.y, 1);
        Assert.Equal(90f, Get<Transform>("Main Camera").localEulerAngles.x, 0);
        // 0.3 s into the jump, the player's height is expected to lie between 2.5 and 4.1.
        Run("key Space", "wait 0.3");
        Assert.InRange(Get<Transform>("Player").position.y, 2.5f, 4.1f);
        // The player now faces 90 degrees, so an unpaused forward walk would change x. Landing
        // back at y = 1 with x still 0 shows the jump ended and the pause stopped the walk.
        Run("wait 2", "key Escape", "walk 0 1 0.5");
        Assert.Equal(1f, Get<Transform>("Player").position.y, 2);
        Assert.Equal(0f, Get<Transform>("Player").position.x, 2);
    }

    [Fact]
    public void PauseMenuPausesResumesAndLeaves()
    {
        Game();
        Run("key Escape");
        Assert.True(Active("PausePanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // Escape from the pause settings goes back one level, to the pause panel, and does not
        // resume the game. Only the next Escape resumes.
        Run("call PauseMenu OpenSettings", "key Escape");
        Assert.True(Active("PausePanel"));
        Assert.False(Active("PauseSettings"));
        Run("key Escape");
        Assert.False(Active("PausePanel"));
        Assert.Equal(1f, Time.timeScale);
        // Leaving to the main menu from a paused game must put timeScale back to 1. Otherwise the
        // menu and the next game would stay frozen.
        Run("key Escape", "call PauseMenu LoadMainMenu");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        // The game is started again so that QuitGame is called on a live pause menu. Its quit
        // message and QuitRequested match the main menu's exit.
        Run("call Menu OnStartButtonClick", "key Return");
        Assert.Contains("Выход из игры...", Run("call PauseMenu QuitGame"));
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void LookAtShowsPromptsAndOneItemFitsInTheHand()
    {
        Game();
        // The map board is expected to show no prompt text at all, while the screwdriver shows its
        // pick-up prompt.
        Run("aim MapBoard");
        Assert.Equal("", Text("Prompt"));
        Run("aim Screwdriver");
        Assert.Equal("Нажмите [E], чтобы взять отвёртку", Text("Prompt"));
        // With the screwdriver in hand, aiming at the crowbar gives the hands-full prompt instead
        // of a pick-up prompt.
        Run("key E", "aim Crowbar");
        Assert.Equal("Руки заняты! Нажмите [G], чтобы сбросить предмет", Text("Prompt"));
        Vector3 before = Get<Transform>("Screwdriver").position;
        // A drop releases the item: it is unparented and its collider is back on. One second later
        // it must be more than 0.3 units from where it was held.
        Run("key G", "wait 1");
        Assert.Null(Get<Transform>("Screwdriver").parent);
        Assert.True(Get<Collider>("Screwdriver").enabled);
        Assert.True(Vector3.Distance(before, Get<Transform>("Screwdriver").position) > 0.3f);
    }

    [Fact]
    public void KeypadTakesTheCodeAndOpensTheTemperatureStep()
    {
        Menu();
        // Quest plays the README quest from the game start up to, but not including, the first
        // matching command. If the command is not there, IndexOf gives −1 and Take(−1) plays
        // nothing.
        Run(Quest("aim TempPlus"));
        Assert.Equal("Screen_Keypad", Material("QuestScreen"));
        Assert.Equal("Код принят", Text("Subtitles"));
        Assert.True(Active("TempStep"));
        Assert.Equal("Panel_Lit", Material("TempStep"));
        // After an accepted code the typed digits are cleared, and the code display is left
        // holding a single space.
        Assert.Equal("", Text("InputText"));
        Assert.Equal(" ", Text("CodeText"));
        // Four and a half seconds later the "code accepted" subtitle has gone.
        Run("wait 4.5");
        Assert.Equal("", Text("Subtitles"));
    }

    [Fact]
    public void TemperatureButtonsReachTheNeededValue()
    {
        Menu();
        Run(Quest("aim TempPlus"));
        // One click moves the display from its start up to 21°C and pushes the button in along
        // negative local z. The button is back at z = 0 within 0.2 s.
        Run("aim TempPlus", "click");
        Assert.Equal("21°C", Text("TempDisplay"));
        Assert.True(Get<Transform>("TempPlus").localPosition.z < 0f);
        Run("wait 0.2");
        Assert.Equal(0f, Get<Transform>("TempPlus").localPosition.z);
        // Two more clicks reach 23°C. That value ends the step: both buttons' colliders are turned
        // off, the quest screen changes, the valve step opens and the needed-temperature text is
        // cleared.
        Run("click", "click");
        Assert.Equal("23°C", Text("TempDisplay"));
        Assert.False(Get<Collider>("TempPlus").enabled);
        Assert.False(Get<Collider>("TempMinus").enabled);
        Assert.Equal("Screen_Temp", Material("QuestScreen"));
        Assert.True(Active("ValveStep"));
        Assert.Equal("", Text("TempNeeded"));
    }

    [Fact]
    public void ValveCountsTurnsFromCirclingTheCamera()
    {
        Menu();
        // The quest commands before the first release hold the valve and circle the camera. This
        // must total at least 720 degrees, reported as two turns.
        string log = Run(Quest("release"));
        Assert.Contains("Вентиль успешно провёрнут на 2 оборота(ов)!", log);
        Assert.True(Get<RotatableHandle>("Valve").TotalTurnedDegrees >= 720f);
        Assert.NotEqual(0f, Get<Transform>("Valve").localEulerAngles.z);
        Assert.True(Active("DoorStep"));
        Assert.False(Get<Collider>("Valve").enabled);
        // After release and ResetTurnCounter, a mouse move without a hold must add nothing to the
        // turn total.
        Run("release", "call Valve ResetTurnCounter", "mouse 2 2");
        Assert.Equal(0f, Get<RotatableHandle>("Valve").TotalTurnedDegrees);
    }

    [Fact]
    public void DoorHackNeedsThreeHitsInTheZones()
    {
        Menu();
        // The quest stops before the first aim at the door, and the door is then aimed at and E is
        // pressed here to open the skill check.
        Run(Quest("aim QuarantineDoor"));
        Run("aim QuarantineDoor", "key E");
        Assert.True(Active("SkillCheckPanel"));
        // The needle starts at 360 − 220/60 ≈ 356.3 degrees, that is, a small negative z turn read
        // back in the 0–360 range.
        Assert.Equal(360f - 220f / 60f, Get<Transform>("Needle").localEulerAngles.z, 1);
        // The clicks fall at 0.55 s (two) and at 1.2 s (one). The log must show the partial count
        // and then all three hits.
        string log = Run("wait 0.55", "click", "click", "wait 0.65", "click");
        Assert.Contains("Попадание: 2 из 3", log);
        Assert.Contains("Все 3 попаданий засчитаны!", log);
        Assert.True(Active("ResetZone"));
        Assert.Equal("Screen_Door", Material("QuestScreen"));
        Assert.False(Get<Collider>("QuarantineDoor").enabled);
    }

    [Fact]
    public void SpacesuitIsPutOnOnce()
    {
        Game();
        // The first press on the locker puts the suit on: the suit voice and the alarm music play,
        // the helmet overlay shows and the jump height rises to 6.
        string log = Run("aim SpacesuitLocker", "click");
        Assert.Contains("Voice plays SuitEquip", log);
        Assert.Contains("Music plays AlarmMusic", log);
        Assert.True(Active("HelmetOverlay"));
        Assert.Equal("Screen_Suit", Material("QuestScreen"));
        Assert.Equal(6f, Get<PlayerController>("Player").jumpHeight);
        Assert.False(Active("SpacesuitLocker"));
        // The locker is inactive after use, so a second Press must print no line marked [audio].
        Assert.DoesNotContain("[audio]", Run("call SpacesuitLocker Press"));
    }

    [Fact]
    public void ScrewsComeOutThenTheCoverOpens()
    {
        Game();
        // Without the screwdriver in hand, a screw only answers with a prompt.
        Run("aim Screw1");
        Assert.Equal("Нужна отвёртка, чтобы выкрутить винт", Text("Prompt"));
        Run("aim Screwdriver", "key E", "aim Screw1", "key E");
        // Unscrewing takes time. The screw is still active right after E and is gone 1.2 s later,
        // leaving one screw.
        Assert.True(Active("Screw1"));
        Assert.Contains("Осталось винтов: 1", Run("wait 1.2"));
        Assert.False(Active("Screw1"));
        // A click works as well as E here. Taking out the second screw brings the count to 0, and
        // only then does the cover offer to open.
        Assert.Contains("Осталось винтов: 0", Run("aim Screw2", "click", "wait 1.2"));
        Run("aim FuseCover");
        Assert.Equal("Нажмите [E], чтобы открыть крышку", Text("Prompt"));
        Run("key E", "wait 0.6");
        Assert.True(Get<CoverController>("FuseCover").IsOpen);
        // The open cover rests at 270 degrees local x, that is, −90 read back in the 0–360 range.
        Assert.Equal(270f, Get<Transform>("FuseCover").localEulerAngles.x, 0);
        // G drops the screwdriver, and ResetScrew brings the first screw back into the scene.
        Run("key G", "call Screw1 ResetScrew");
        Assert.Null(Get<Transform>("Screwdriver").parent);
        Assert.True(Active("Screw1"));
    }

    [Fact]
    public void SpecialToolJoinsTheTwoObjectsAndEndsTheGame()
    {
        Menu();
        Run(Quest("aim Crowbar"));
        // Without the crowbar in hand, the bolt only answers that a special tool is needed.
        Run("aim BoltA");
        Assert.Equal("Нужен специальный инструмент", Text("Prompt"));
        Run("aim Crowbar");
        Assert.Equal("Нажмите [E], чтобы взять Специальный инструмент", Text("Prompt"));
        Assert.Contains("Первый объект активирован и скрыт!", Run("key E", "aim BoltA", "click"));
        Assert.False(Active("BoltA"));
        // Using the tool on the second object ends the game: the end cutscene's sound plays and
        // the hatch is turned on at HatchSpawn's position.
        string log = Run("aim BoltB", "click");
        Assert.Contains("Второй объект активирован и скрыт!", log);
        Assert.Contains("EndCutscene plays DramaticHit", log);
        Assert.True(Active("Hatch"));
        Assert.Equal(Get<Transform>("HatchSpawn").position, Get<Transform>("Hatch").position);
    }

    [Fact]
    public void EndingFadesToTheClosingTextThenFreesTheCursor()
    {
        Menu();
        // Times below count from the end of the quest's commands before its first "wait 6". At 1.2
        // s the screen is half faded in, and at 2.6 s it is fully faded in while the closing text
        // is still clear.
        Run(Quest("wait 6"));
        Run("wait 1.2");
        Assert.InRange(Get<CanvasGroup>("EndScreen").alpha, 0.4f, 0.6f);
        Run("wait 1.4");
        Assert.Equal(1f, Get<CanvasGroup>("EndScreen").alpha);
        Assert.Equal(0f, Get<TMPro.TMP_Text>("ToBeContinued").color.a);
        // At 4.1 s the text is mid-fade and the cursor is still locked. At 5.1 s the text is fully
        // shown and the cursor is freed.
        Run("wait 1.5");
        Assert.InRange(Get<TMPro.TMP_Text>("ToBeContinued").color.a, 0.1f, 0.9f);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Run("wait 1");
        Assert.Equal(1f, Get<TMPro.TMP_Text>("ToBeContinued").color.a);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void VacuumToolPullsInLitter()
    {
        Game();
        // The vacuum tool must be in hand for litter to offer the pull prompt.
        Run("aim VacuumTool", "key E", "aim Litter1");
        Assert.Equal("Нажмите [ЛКМ], чтобы втянуть", Text("Prompt"));
        // 0.3 s after the click the litter object no longer exists, and the counter shows 1 of
        // 100.
        Run("click", "wait 0.3");
        Assert.False(Exists("Litter1"));
        Assert.Equal("Собрано: 1 / 100", Text("Counter"));
        Run("key G");
        Assert.Null(Get<Transform>("VacuumTool").parent);
    }

    [Fact]
    public void BoxesAreHeldThrownAndDropped()
    {
        Game();
        // With the vacuum tool held, Mouse1 grabs the crate, and within 0.5 s it sits within 0.1
        // of the hold point.
        Run("aim VacuumTool", "key E", "aim Crate1", "key Mouse1", "wait 0.5");
        Assert.True(Get<GrabbableObject>("Crate1").IsGrabbed);
        Assert.True(Vector3.Distance(Get<Transform>("GrabHoldPoint").position, Get<Transform>("Crate1").position) < 0.1f);
        // Two more Mouse1 presses end the hold. One second later the crate must be more than 4
        // units from the origin.
        Run("key Mouse1", "key Mouse1");
        Assert.False(Get<GrabbableObject>("Crate1").IsGrabbed);
        Run("wait 1");
        Assert.True(Vector3.Distance(Vector3.zero, Get<Transform>("Crate1").position) > 4f);
        Run("aim Crate2", "key Mouse1", "wait 0.5");
        Assert.True(Get<GrabbableObject>("Crate2").IsGrabbed);
        // G releases a held crate without a throw, and it settles at a height of 0.25.
        Run("key G", "wait 1");
        Assert.False(Get<GrabbableObject>("Crate2").IsGrabbed);
        Assert.Equal(0.25f, Get<Transform>("Crate2").position.y, 2);
    }

    [Fact]
    public void MapOpensOnEAndClosesOnEscape()
    {
        Game();
        // While the map is open the player controller is off and the cursor is free, so the walk
        // must not move the player.
        Run("aim MapBoard", "key E", "walk 0 1 0.5");
        Assert.True(Active("MapUI"));
        Assert.False(Get<PlayerController>("Player").enabled);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(0f, Get<Transform>("Player").position.x, 3);
        // Escape closes the map and hands control back. The same key press must not also open the
        // pause menu.
        Run("key Escape");
        Assert.False(Active("MapUI"));
        Assert.True(Get<PlayerController>("Player").enabled);
        Assert.False(Active("PausePanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void ResetZoneFiresOnceWhenWalkedInto()
    {
        Menu();
        // The quest runs up to its first "walk 0 −1 0.7". By then the reset has happened: one
        // lamp's sound and light are off and the other's are on.
        Run(Quest("walk 0 -1 0.7"));
        Assert.False(Get<AudioSource>("Lamp1").isPlaying);
        Assert.False(Active("Lamp1/Point Light"));
        Assert.True(Get<AudioSource>("Lamp2").isPlaying);
        Assert.True(Active("Lamp2/Point Light"));
        Assert.True(Active("CombinerStep"));
        Assert.Equal("Terminal_Normal", Material("TerminalScreen"));
        Assert.Equal("Screen_Reset", Material("QuestScreen"));
        Assert.StartsWith("Система перезагружена.", Text("Subtitles"));
        // Leaving the zone and walking back in after the subtitle has cleared must not fire the
        // reset again, so the subtitles stay empty.
        Run("wait 4.5", "walk 0 -1 0.7", "walk 0 1 0.7");
        Assert.Equal("", Text("Subtitles"));
    }

    [Fact]
    public void TerminalStartsBrokenAndCanBeRestored()
    {
        Game();
        Assert.Equal("Terminal_Glitch", Material("TerminalScreen"));
        // At game start the terminal is broken: it shows the glitch material, loops the siren and
        // has the warning lights on, and the broken-state puzzles are enabled.
        Assert.True(Get<AudioSource>("Terminal").loop);
        Assert.Equal("Siren", Get<AudioSource>("Terminal").clip.name);
        Assert.True(Active("WarningLights"));
        Assert.True(Active("FuseCover"));
        Assert.True(Get<BrokenDoorInteractable>("QuarantineDoor").enabled);
        Assert.True(Get<RotatableHandle>("Valve").enabled);
        Run("call Terminal RestoreSystem");
        Assert.Equal("Terminal_Normal", Material("TerminalScreen"));
        Assert.False(Get<AudioSource>("Terminal").isPlaying);
        Assert.False(Active("WarningLights"));
        // TriggerSystemBreakdown is expected to be callable again after a restore, playing the
        // siren and turning the warning lights back on.
        Assert.Contains("Terminal plays Siren", Run("call Terminal TriggerSystemBreakdown"));
        Assert.True(Active("WarningLights"));
    }

    [Fact]
    public void MusicSwitchesTracksWithoutRestartingOne()
    {
        Game();
        Assert.Equal("NormalAmbient", Get<AudioSource>("Music").clip.name);
        Assert.True(Get<AudioSource>("Music").loop);
        Assert.Contains("Music plays AlarmMusic", Run("call Music PlayAlarmMusic"));
        Assert.Contains("Music plays NormalAmbient", Run("call Music PlayNormalMusic"));
        // Asking for the track that is already playing prints no line marked [audio], so the track
        // is not restarted.
        Assert.DoesNotContain("[audio]", Run("call Music PlayNormalMusic"));
        Run("call Music StopMusic");
        Assert.False(Get<AudioSource>("Music").isPlaying);
    }

    [Fact]
    public void DropdownSampleWritesTheChoiceOrAnError()
    {
        Game();
        // With no choice made, the dropdown value stays −1, so the button writes the error text.
        Run("call DropdownSample OnButtonClick");
        Assert.Equal("Error: Please make a selection", Text("DropdownResult"));
        // The slide sets DropdownB to option 2, and the result lists the values after "Selected
        // values:".
        Run("slide DropdownB 2", "call DropdownSample OnButtonClick");
        Assert.Equal("Selected values:\n0 - 2", Text("DropdownResult"));
    }
}
