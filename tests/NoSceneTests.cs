/*
 * Checks components on bare GameObjects without loading any scene. The test advances the engine
 * with Frames and sets the static input Axes and Held directly.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class NoSceneTests : Play
{
    [Fact]
    public void HoverMakesTheLabelItalicAndPlainAgain_KeepingItsOtherStyles()
    {
        var go = new GameObject("Buttons");
        var label = go.AddComponent<TextMeshProUGUI>();
        label.fontStyle = FontStyles.Bold;
        var menu = go.AddComponent<ButtonMenu>();
        var quit = go.AddComponent<ButtonQuit>();
        var resume = go.AddComponent<ButtonResume>();
        Frames(1);

        // Each button type's hover pair must add Italic on enter and remove only Italic on exit,
        // so the Bold set beforehand survives both calls.
        foreach (var (enter, exit) in new (System.Action<TMP_Text>, System.Action<TMP_Text>)[]
            { (menu.OnHoverEnter, menu.OnHoverExit), (quit.OnHoverEnter, quit.OnHoverExit), (resume.OnHoverEnter, resume.OnHoverExit) })
        {
            enter(label);
            Assert.Equal(FontStyles.Bold | FontStyles.Italic, label.fontStyle);
            exit(label);
            Assert.Equal(FontStyles.Bold, label.fontStyle);
            // A missing label is left alone.
            enter(null);
            exit(null);
        }

        // YouDiedButton colours its returnMenuText instead, switching it between hoverColor and
        // normalColor.
        var died = go.AddComponent<YouDiedButton>();
        died.returnMenuText = label;
        died.OnHoverEnter();
        Assert.Equal(died.hoverColor, label.color);
        died.OnHoverExit();
        Assert.Equal(died.normalColor, label.color);
    }

    [Fact]
    public void Move2DMovesByTheAxes_RunsWithShift_NoFasterOnDiagonals_FreezesWhileAttacking()
    {
        var go = new GameObject("Walker");
        var move = go.AddComponent<Move_2D>();
        move.animator = go.AddComponent<Animator>();

        // Fifty frames with the horizontal axis at 1 move the walker 2 units and set the
        // animator's speed to 2. With LeftShift held, 50 more frames move it 3 further, from 2 to
        // 5.
        Input.Axes["Horizontal"] = 1;
        Frames(50);
        Assert.Equal(2f, go.transform.position.x, 2);
        Assert.Equal(2f, move.animator.GetFloat("speed"));

        Input.Held.Add("LeftShift");
        Frames(50);
        Assert.Equal(5f, go.transform.position.x, 2);
        Input.Held.Clear();

        // Up-left for 50 frames adds about (-1.414, 1.414), a distance of 2 along the diagonal,
        // and flips localScale.x to -1.
        Input.Axes["Horizontal"] = -1;
        Input.Axes["Vertical"] = 1;
        Frames(50);
        Near(new Vector2(5f - 1.414f, 1.414f), go.transform.position);
        Assert.Equal(-1f, go.transform.localScale.x);

        // With Mouse0 held the walker stays where it was, and isAttacking is set on both the
        // component and the animator.
        Input.Held.Add("Mouse0");
        Frames(50);
        Near(new Vector2(5f - 1.414f, 1.414f), go.transform.position);
        Assert.True(move.isAttacking);
        Assert.True(move.animator.GetBool("isAttacking"));
    }
}
