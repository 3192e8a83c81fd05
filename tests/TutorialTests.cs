/*
 * Plays the first level's tutorial from the title through to its end. Showing checks which step
 * panel is active, with its dialog text and prompt. Steps that ask for an action move on only
 * through that action, not through the dialog's next button. The replay test checks that playing
 * the tutorial again from the options menu earns no points.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The tutorial of the first level.</summary>
public class TutorialTests : Play
{
    /// <summary>TutContent{step} alone is shown, with TUTORIAL_TEXT_{step-1} and the prompt.</summary>
    static void Showing(int step, string prompt)
    {
        Assert.Equal(new[] { "TutContent" + step }, Host.At("TutCanvas").transform.Cast<Transform>()
            .Where(t => t.name.StartsWith("TutContent") && t.gameObject.activeSelf).Select(t => t.name));
        Assert.Equal(Core.getLang("TUTORIAL_TEXT_" + (step - 1)), TextAt("TutCanvas/DLPanel/DLText"));
        Assert.Equal(GlobleV.getSystemLang(prompt), TextAt("TutCanvas/DLPanel/ClickAnyWhereText"));
    }

    void Next(int times = 1)
    {
        // Each call presses the dialog's next once.
        for (int i = 0; i < times; i++) Run("call TutCanvas NewTut DLPANELNext");
    }

    [Fact]
    public void TheStepsMoveOnFromWhatEachAsksAndTheOverlayEnds()
    {
        EnterTutorial();
        // EnterTutorial's 101 frames finish the loading screen.
        Assert.Null(GameObject.Find("LoadingContent"));
        Assert.Equal("欢 迎 ！ 在 每 个 时 代 ， 把 两 种 元 素 合 在 一 起 ， 就 能 发 现 新 的 元 素 。", TextAt("TutCanvas/TutContent1/TutInsText"));
        Assert.Equal("点击继续", TextAt("TutCanvas/TutContent1/ContinueText"));
        // The category list cannot scroll while the tutorial runs; it scrolls again once the
        // tutorial ends.
        Assert.False(At<ScrollRect>("CataScrollViewLeft").vertical);

        Run("call TutCanvas NewTut next");
        Showing(2, "CLICK_ANY_CONTINUE");
        Next();
        Assert.False(Shown("TutCanvas/DLPanel/InterfaceImage"));
        Next();
        Assert.Equal("you", SpriteAt("TutCanvas/DLPanel/InterfaceImage"));
        Next();
        Assert.Equal("RN", SpriteAt("TutCanvas/DLPanel/InterfaceImage"));
        // Five presses from step 2 reach step 6, so not every press moves to a new step.
        Next(2);
        Showing(6, "CLICK_HAND_CONTINUE");
        // Picking an element on the left answers the hand prompt and jumps past step 7 to step 8.
        Pick("WATER", true);
        Showing(8, "CLICK_ANY_CONTINUE");
        // Step 8's text is red and turns black with the next press.
        Assert.Equal(new Color32(255, 0, 0, 255), (Color32)At<Text>("TutCanvas/DLPanel/DLText").color);
        Next();
        Assert.Equal(new Color32(0, 0, 0, 255), (Color32)At<Text>("TutCanvas/DLPanel/DLText").color);
        Pick("EARTH", false);
        Showing(11, "CLICK_HAND_CONTINUE");
        Run("call \"Main Camera\" NewCoreEngine EquButtonClick");
        Showing(12, "CLICK_PANEL_CONTINUE");
        // Step 12 waits for the result panel: Next leaves the step in place, and only closing the
        // panel moves on.
        Next();
        Showing(12, "CLICK_PANEL_CONTINUE");
        Run("call animePanel COM_Back newOnClick");
        Showing(13, "CLICK_PANEL_CONTINUE");
        // detectTut on the achievement panel spawned for the discovery advances to step 14.
        Run("call TempAchePanel/AchePanelPre(Clone) AchePenelTut detectTut");
        Showing(14, "CLICK_HAND_CONTINUE");
        Run("call \"Main Camera\" NewCoreEngine openShowEleMenu");
        Showing(15, "CLICK_ANY_CONTINUE");
        Run("call \"EleMenu/eleShowPanel/Scroll View/Viewport/Content/MircoElePre(Clone)\" ClickIconClass nextTut");
        Showing(16, "CLICK_HAND_CONTINUE");
        Run("call \"AcheArea/Scroll View/Viewport/AcheContent/AchePre(Clone)#2\" ClickIconClass clickAche");
        Showing(17, "CLICK_HAND_CONTINUE");
        Assert.True(Shown("AcheInsPanel"));
        // Clearing the achievement info panel moves on from step 17.
        Run("call \"Main Camera\" ActiveContral clear_mpch");
        Showing(18, "CLICK_ANY_CONTINUE");
        Next(2);
        Showing(20, "CLICK_ANY_CONTINUE");
        Assert.Equal(new Color32(255, 0, 0, 255), (Color32)At<Text>("TutCanvas/DLPanel/DLText").color);
        Next(2);
        // Two presses past step 20 end the tutorial and remove its canvas.
        Assert.Null(GameObject.Find("TutCanvas"));
        Assert.True(At<ScrollRect>("CataScrollViewLeft").vertical);
    }

    [Fact]
    public void ReplayPlaysTheTutorialAgainWithoutPayingPoints()
    {
        EnterTutorial();
        Discover("WATER", "EARTH");
        Discover("STONE", "STONE");
        Discover("WOOD", "AXE");
        // The three discoveries bring the score to 210.
        Assert.Equal("210", TextAt("PointText"));
        // resetReplay outside a replay leaves the flag false.
        Run("call \"Main Camera\" NewCoreEngine resetReplay");
        Assert.False(GlobleV.replay);

        // The options menu's replay loads the level with its tutorial and the four starting
        // elements, and sets the replay flag.
        Run("load title", "call TitleMenu ButtonEven justGoto option", "call Canvas/Menu ButtonEven replay_tut", "frames 101");
        Assert.Equal("new_core", Host.Scene);
        Assert.True(Shown("TutCanvas/TutContent1"));
        Assert.Equal(4, Core.SavingEle.Count);
        Assert.True(GlobleV.replay);
        Discover("WATER", "EARTH");
        Discover("STONE", "STONE");
        Discover("WOOD", "AXE");
        // Replayed discoveries earn no points, and the fourth achievement panel shows no award
        // text.
        Assert.Equal("210", TextAt("PointText"));
        Assert.Equal("", TextAt("TempAchePanel/AchePanelPre(Clone)#4/AwardPanelText"));
        Run("call \"Main Camera\" NewCoreEngine resetReplay");
        // During a replay, resetReplay leaves the flag set.
        Assert.True(GlobleV.replay);

        Run("call \"Main Camera\" NewCoreEngine clearSave");
        // clearSave deletes the tutorial level's save file.
        Assert.False(File.Exists(Path.Combine(Data, "LEVEL_TUTORIAL_SAVE.xml")));
    }
}
