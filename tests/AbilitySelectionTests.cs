/*
 * Checks the ability selection screen, loaded from the main menu. Each AbilityBox holds one copy,
 * fitted to the screen and replaced once it is dragged out. GameSession records drops per player
 * and slot, refuses repeats and destroys copies dropped elsewhere. A HoverTip shows the
 * HoverManager's window at the mouse after half a second.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Xunit;
using static Helpers;
using static Host;

public class AbilitySelectionTests
{
    [Fact]
    public void EachBoxHoldsOneFittedCopyAndRefillsWhenItIsTakenOut()
    {
        // A 1280×1024 screen makes the fitted scale differ from 1. The finally block restores
        // 1920×1080 because the engine's state is static and shared with later tests.
        Screen.width = 1280;
        Screen.height = 1024;
        try
        {
            Load("AbilitySelection");
            foreach (AbilityBox box in Object.FindObjectsOfType<AbilityBox>())
            {
                Assert.Equal(1, box.transform.childCount);
            }
            AbilityDrag copy = Copy(2);
            var rt = copy.GetComponent<RectTransform>();
            // The expected scale is (1920/1280) × (1024/1080) = 1.5 × 0.9481 ≈ 1.4222, checked to
            // four decimals. The copy fills its box with zero offsets.
            Assert.Equal(1920f * 1024 / (1080f * 1280), rt.localScale.x, 4);
            Assert.Equal(new Vector2(0, 0), rt.offsetMin);
            Assert.Equal(new Vector2(0, 0), rt.offsetMax);

            // Dragging the copy into player 1's first slot takes it out of its box, and the box
            // then holds one new copy.
            Drag(copy, Slot(1, 1));
            AbilityDrag refill = Copy(2);
            Assert.NotSame(copy, refill);
            Assert.Equal(1, refill.transform.parent.childCount);
        }
        finally
        {
            Screen.width = 1920;
            Screen.height = 1080;
        }
    }

    [Fact]
    public void DroppedCopiesAreRecordedRefusedOrDestroyed()
    {
        Load("AbilitySelection");
        var gs = Find<GameSession>();
        AbilityDrag fireball = Copy(0);
        Drag(fireball, Slot(1, 1));
        // Fireball is ability 0, so player 1's first slot records 0, the other three stay -1, and
        // the copy becomes the slot's child.
        Assert.Equal(new[] { 0, -1, -1, -1 }, gs.playerOneAbilities);
        Assert.Same(Slot(1, 1).transform, fireball.transform.parent);

        // a repeat for the same player is refused and destroyed
        AbilityDrag repeat = Copy(0);
        Drag(repeat, Slot(1, 2));
        Assert.True(repeat == null);
        Assert.Equal(new[] { 0, -1, -1, -1 }, gs.playerOneAbilities);
        Assert.Equal("Players cannot have repeat abilities!", Find<InfoText>().GetComponent<TextMeshProUGUI>().text);

        // dropped elsewhere: destroyed
        AbilityDrag stray = Copy(3);
        Drag(stray, null);
        Assert.True(stray == null);

        // taken out of its slot and dropped elsewhere: the slot goes back to -1
        Drag(fireball, null);
        Assert.True(fireball == null);
        Assert.Equal(new[] { -1, -1, -1, -1 }, gs.playerOneAbilities);
    }

    [Fact]
    public void RepeatsAreRefusedPerPlayerAndASlotTakesBackItsOwn()
    {
        Load("AbilitySelection");
        var gs = Find<GameSession>();
        // The arguments are player, slot counted from 1, and ability. Ability 3 is refused in a
        // second slot for the same player but allowed for the other player. Setting it again in
        // the slot that already holds it succeeds.
        Assert.True(gs.SetAbility(1, 1, 3));
        Assert.False(gs.SetAbility(1, 2, 3));
        Assert.True(gs.SetAbility(2, 2, 3));
        Assert.False(gs.SetAbility(2, 4, 3));
        Assert.True(gs.SetAbility(1, 1, 3));
        Assert.Equal(new[] { 3, -1, -1, -1 }, gs.playerOneAbilities);
        Assert.Equal(new[] { -1, 3, -1, -1 }, gs.playerTwoAbilities);
    }

    [Fact]
    public void TipShowsAtTheMouseAfterHalfASecondOfHover()
    {
        Load("AbilitySelection");
        var hover = Find<HoverManager>();
        HoverTip tip = Copy(1).GetComponent<HoverTip>();
        Input.mousePosition = new Vector3(123, 456, 0);

        // left before 0.5 s: never shows
        tip.OnPointerEnter(new PointerEventData());
        Run(0.3f);
        tip.OnPointerExit(new PointerEventData());
        Run(0.5f);
        Assert.False(hover.tipWindow.gameObject.activeSelf);

        tip.OnPointerEnter(new PointerEventData());
        // Entering again restarts the wait: 0.4 s is still short, and 0.2 s more passes 0.5 s. The
        // window then shows the tip's text at the mouse position set above, and leaving hides it
        // at once.
        Run(0.4f);
        Assert.False(hover.tipWindow.gameObject.activeSelf);
        Run(0.2f);
        Assert.True(hover.tipWindow.gameObject.activeSelf);
        Assert.Equal(tip.tipToShow, hover.tipText.text);
        Assert.Equal(new Vector3(123, 456, 0), hover.tipWindow.position);

        tip.OnPointerExit(new PointerEventData());
        Assert.False(hover.tipWindow.gameObject.activeSelf);
    }
}
