/*
 * Tests menu navigation across scenes. Every loader button changes the active scene only after a
 * short delay, and a single GameSession object persists through those loads. Ability selection
 * will not leave until all eight slots hold an ability, and map selection will not start a game
 * until a map is picked. Each test sets up a scene, calls loader methods directly, advances with
 * Run, and then checks Active and the on-screen info text.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Xunit;
using static Helpers;
using static Host;

public class MenuTests
{
    [Fact]
    public void EachButtonLoadsItsSceneOnceSceneDelayHasPassed()
    {
        (string from, Action press, string to)[] buttons =
        {
            ("MainMenu", () => Find<MenuSelectionLoader>().LoadAbilitySelection(), "AbilitySelection"),
            ("MainMenu", () => Find<MenuSelectionLoader>().LoadHelpScreen(), "HelpScreen"),
            ("HelpScreen", () => Find<HelpScreenLoader>().LoadMenu(), "MainMenu"),
            ("AbilitySelection", () => Find<AbilitySelectionLoader>().LoadMenu(), "MainMenu"),
            ("MapSelection", () => Find<MapSelectionLoader>().LoadAbilitySelection(), "AbilitySelection"),
            ("GameOverPlayer1", () => Find<GameOverLoader>().LoadMenu(), "MainMenu"),
        };
        // Each entry is checked twice: after 0.4 seconds the scene must be unchanged, and after a
        // further 0.2 it must have switched. This fixes the load delay between 0.4 and 0.6
        // seconds.
        foreach (var button in buttons)
        {
            Load(button.from);
            button.press();
            Run(0.4f);
            Assert.Equal(button.from, Active);
            Run(0.2f);
            Assert.Equal(button.to, Active);
        }
    }

    [Fact]
    public void OneGameSessionSurvivesSceneLoads()
    {
        Start("MainMenu");
        var first = Find<GameSession>();
        Find<MenuSelectionLoader>().LoadHelpScreen();
        Run(0.6f);
        Assert.Same(first, Find<GameSession>());
        Find<HelpScreenLoader>().LoadMenu();
        Run(0.6f);
        Assert.Equal("MainMenu", Active);
        // Returning to MainMenu, where the first GameSession was found, must still leave exactly
        // one GameSession, and it must be that same instance.
        Assert.Same(first, Assert.Single(UnityEngine.Object.FindObjectsOfType<GameSession>()));
    }

    [Fact]
    public void LeavingAbilitySelectionNeedsAllEightSlots()
    {
        Load("AbilitySelection");
        var loader = Find<AbilitySelectionLoader>();
        // Fills seven of the eight slots: slot maps to row 1 + slot / 4 and column 1 + slot % 4.
        // For example, slot 5 drags Copy(1) into Slot(2, 2), and only Slot(2, 4) stays empty.
        for (int slot = 0; slot < 7; slot++)
        {
            Drag(Copy(slot % 4), Slot(1 + slot / 4, 1 + slot % 4));
        }
        loader.LoadMapSelection();
        // Waits longer than the scene delay, so staying on AbilitySelection shows a refusal rather
        // than a pending load.
        Run(1);
        Assert.Equal("AbilitySelection", Active);
        Assert.Equal("All slots must have an ability!", Find<InfoText>().GetComponent<TextMeshProUGUI>().text);

        // Fills the last slot, continuing the pattern for slot 7.
        Drag(Copy(3), Slot(2, 4));
        loader.LoadMapSelection();
        Run(0.6f);
        Assert.Equal("MapSelection", Active);
    }

    [Fact]
    public void PlayLoadsTheSelectedMapOnly()
    {
        Load("MapSelection");
        Find<MapSelectionLoader>().LoadGame();
        Run(1);
        Assert.Equal("MapSelection", Active);
        Assert.Equal("You must select a map!", Find<InfoText>().GetComponent<TextMeshProUGUI>().text);

        Array.Find(UnityEngine.Object.FindObjectsOfType<MapSelection>(), m => m.mapName == "Sand").OnSelect(new BaseEventData());
        Find<MapSelectionLoader>().LoadGame();
        Run(0.6f);
        Assert.Equal("Sand", Active);
    }
}
