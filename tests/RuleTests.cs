// The rules that the jobs rest on: wrong inputs, limits, failure paths and timings.
using UnityEngine;
using Xunit;
using static Play;

public class RuleTests
{
    [Fact]
    public void WrongKeypadCodeDoesNothing()
    {
        Menu();
        // The quest stops just before the first "aim 4", so the correct code has not yet been
        // typed.
        Run(Quest("aim 4"));
        // A wrong entry followed by Enter must print no audio line and must leave the typed "12"
        // in place. The expected code stays on show and the temperature step stays shut.
        string log = Run("aim 1", "click", "aim 2", "click", "aim Enter", "click");
        Assert.DoesNotContain("[audio]", log);
        Assert.Equal("12", Text("InputText"));
        Assert.Equal("4712", Text("CodeText"));
        Assert.False(Active("TempStep"));
    }

    [Fact]
    public void TemperatureStaysWithinItsRange()
    {
        Menu();
        Run(Quest("aim TempPlus"));
        // ChangeTemperature is called directly so that the limits can be tested with steps no
        // button could make.
        TemperatureController temperature = Get<TemperatureController>("TempStep");
        // A change of −100 stops at −20°C and a change of +200 stops at 50°C. Passing the needed
        // value in one jump and landing on the limit must not open the valve step.
        temperature.ChangeTemperature(-100);
        Assert.Equal("-20°C", Text("TempDisplay"));
        temperature.ChangeTemperature(200);
        Assert.Equal("50°C", Text("TempDisplay"));
        Assert.False(Active("ValveStep"));
    }

    [Fact]
    public void SkillCheckMissFailsAndEStartsItAgain()
    {
        Menu();
        Run(Quest("aim QuarantineDoor"));
        // Clicking at once, before the needle reaches a zone, counts as a miss. The miss closes
        // the panel, plays the fail voice and leaves the reset zone shut.
        string log = Run("aim QuarantineDoor", "key E", "click");
        Assert.Contains("Промах! Провал.", log);
        Assert.Contains("Voice plays FailVoice", log);
        Assert.False(Active("SkillCheckPanel"));
        Assert.False(Active("ResetZone"));
        // Pressing E again after a miss reopens the skill check.
        Run("key E");
        Assert.True(Active("SkillCheckPanel"));
    }

    [Fact]
    public void CoverStaysShutWhileAScrewRemains()
    {
        Game();
        // Only one screw is taken out, so the cover keeps its screwed-shut prompt. E must leave it
        // closed at 0 degrees.
        Run("aim Screwdriver", "key E", "aim Screw1", "click", "wait 1.3", "aim FuseCover");
        Assert.Equal("Крышка плотно прикручена винтами", Text("Prompt"));
        Run("key E", "wait 0.6");
        Assert.False(Get<CoverController>("FuseCover").IsOpen);
        Assert.Equal(0f, Get<Transform>("FuseCover").localEulerAngles.x);
    }

    [Fact]
    public void SecondItemIsRefusedWhileTheHandIsFull()
    {
        Game();
        // With the crowbar held, E on the screwdriver or on the vacuum tool leaves that item
        // unparented, and the screwdriver's collider stays on.
        Run("aim Crowbar", "key E", "aim Screwdriver", "key E");
        Assert.Null(Get<Transform>("Screwdriver").parent);
        Assert.True(Get<Collider>("Screwdriver").enabled);
        Run("aim VacuumTool", "key E");
        Assert.Null(Get<Transform>("VacuumTool").parent);
    }
}
