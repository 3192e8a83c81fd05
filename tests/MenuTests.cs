/*
 * Tests of the title buttons, the loading scene, the options page, the era map and the level
 * select, driven through Run commands and checked by text, colours, button state, scene name and
 * save files. Several tests chain scenes: title leads through PlzWait to new_core, and map-choose
 * and time-choose are read again after play to see saved progress. Marked is the highlight colour
 * expected on the selected language and on the selected info tab.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The title's buttons, the loading screen, options, the era map, and the level select
/// with the earlier game's era info on it.</summary>
public class MenuTests : Play
{
    static readonly Color32 Marked = new Color32(238, 186, 49, 255);

    /// <summary>
    /// Image colour converted to Color32 so it can be compared exactly with Marked.
    /// </summary>
    static Color32 ColorAt(string path) { return At<Image>(path).color; }

    /// <summary>
    /// On a fresh save firstGO goes to the loading scene and creates the tutorial save with its
    /// maximum counts 11, 4 and 6. After 101 frames new_core shows the tutorial canvas.
    /// </summary>
    [Fact]
    public void ContinueGoesToTheTutorialOnAFreshSaveElseToTheMap()
    {
        Start("title");
        Run("call TitleMenu ButtonEven firstGO");
        Assert.Equal("PlzWait", Host.Scene);
        Assert.Null(GameObject.Find("AudioMng"));
        Assert.Null(GameObject.Find("AudioMngBG"));
        var tutorial = LevelSave("LEVEL_TUTORIAL");
        Assert.Equal(new[] { "11", "4", "6" }, new[] { "eleNum", "formNum", "acheNum" }.Select(e => (string)tutorial.Element(e).Attribute("max")));
        Run("frames 101");
        Assert.Equal("new_core", Host.Scene);
        Assert.True(Shown("TutCanvas"));

        // Once a save exists, firstGO goes to the era map. Entering through mapChooseTut loads the
        // tutorial without its tutorial canvas.
        Run("load title", "call TitleMenu ButtonEven firstGO");
        Assert.Equal("map-choose", Host.Scene);
        Run("call TutPrompt/TutButton ButtonEven mapChooseTut", "frames 101");
        Assert.Equal("LEVEL_TUTORIAL", Core.LevelName);
        Assert.False(Shown("TutCanvas"));

        Run("load title");
        // loadGameLevel starts the level named in GlobleV.LevelName and stores it as CurrLevel in
        // config.xml.
        GlobleV.LevelName = "LEVEL_HAPPARA_IND";
        Run("call TitleMenu ButtonEven loadGameLevel new_core", "frames 101");
        Assert.Equal("LEVEL_HAPPARA_IND", Core.LevelName);
        Assert.Equal("河谷农耕", GlobalLevelInfo.getLvListLang(Core.LevelName));
        Assert.Equal("LEVEL_HAPPARA_IND", Save("config.xml").Element("CurrLevel").Value);
        Run("load title", "call TitleMenu ButtonEven justGoto option", "show tap");
        Assert.Equal("option", Host.Scene);
        Assert.Contains("sound tap", Printed());
    }

    /// <summary>
    /// After 50 frames the slider reads 0.49 and the text 48%. After 100 frames the scene is still
    /// PlzWait, and the 101st frame switches to new_core.
    /// </summary>
    [Fact]
    public void LoadingScreenShowsTheLevelAndFillsItsBarBeforeTheLevelComes()
    {
        Start("title");
        Run("call TitleMenu ButtonEven firstGO");
        Assert.Equal("水 与 土 、 木 与 石 ， 万 物 由 此 而 来 。", TextAt("Text"));
        Assert.Equal("loading", SpriteAt("Image"));
        Run("frames 50");
        Assert.Equal(0.49f, At<Slider>("progressSlider").value, 3);
        Assert.Equal("48%", TextAt("ProgressSliderText"));
        Run("frames 50");
        Assert.Equal("PlzWait", Host.Scene);
        Run("frames 1");
        Assert.Equal("new_core", Host.Scene);

        // Deleting the data and writing an English config shows the loading text in English.
        Directory.Delete(Data, true);
        WriteConfig("Eng", 0);
        Start("title");
        Run("call TitleMenu ButtonEven firstGO");
        Assert.Equal("Water and earth, wood and stone: everything begins here.", TextAt("Text"));
    }

    /// <summary>
    /// The saved language is marked with Marked and the other stays white. Choosing Eng saves
    /// lang="Eng", moves the mark, tints its text and translates the labels at once.
    /// </summary>
    [Fact]
    public void OptionMarksTheSavedLanguageAndAnotherIsSavedAndShown()
    {
        Start("title");
        Run("call TitleMenu ButtonEven justGoto option");
        Assert.Equal(Marked, ColorAt("Canvas/Language/SimChi"));
        Assert.Equal(new Color32(255, 255, 255, 255), ColorAt("Canvas/Language/Eng"));
        Assert.Equal("语言", TextAt("Canvas/LanguageLabel"));
        Assert.Equal("教学：元素之初", TextAt("Canvas/LevelLabel"));

        Run("call Canvas/Language setLanguage LangSelected Canvas/Language/Eng");
        Assert.Equal("Eng", (string)Save("config.xml").Element("Language").Attribute("lang"));
        Assert.Equal(Marked, ColorAt("Canvas/Language/Eng"));
        Assert.Equal(new Color32(178, 84, 50, 255), (Color32)At<Text>("Canvas/Language/Eng/Text").color);
        Assert.Equal(new Color32(255, 255, 255, 255), ColorAt("Canvas/Language/SimChi"));
        Assert.Equal("Language", TextAt("Canvas/LanguageLabel"));
        Assert.Equal("Tutorial: First Elements", TextAt("Canvas/LevelLabel"));
    }

    /// <summary>
    /// The map shows 0 points and the tutorial prompt. Area 1 opens time-choose on page 2/2.
    /// </summary>
    [Fact]
    public void EraMapShowsPointsAndDropsTheTutorialPromptOnceFireIsMade()
    {
        EnterTutorial();
        Run("load title", "call TitleMenu ButtonEven firstGO");
        Assert.Equal("0", TextAt("PointText"));
        Assert.True(Shown("TutPrompt"));
        Run("call Map/Rivers ActiveContral setArea 1", "call Map/Rivers ButtonEven justGoto time-choose");
        Assert.Equal("大河", TextAt("ContentPanel/AreaText"));
        Assert.Equal("2/2", TextAt("PageCounter"));

        // After fire is made the map shows 210 points and TutPrompt no longer exists.
        Run("load map-choose", "call TutPrompt/TutButton ButtonEven mapChooseTut", "frames 101");
        Discover("WATER", "EARTH");
        Discover("STONE", "STONE");
        Discover("WOOD", "AXE");
        Run("load map-choose");
        Assert.Equal("210", TextAt("PointText"));
        Assert.Null(GameObject.Find("TutPrompt"));
    }

    /// <summary>
    /// Starting from the first page, getNext shows the rivers area. Its locked level lists its
    /// condition with a cross, and all four info buttons are disabled.
    /// </summary>
    [Fact]
    public void LevelSelectShowsLockedConditionsOrTheOpenLevelsTabs()
    {
        Start("title");
        Run("load time-choose");
        Run("call ContentPanel LevelSelectControl getNext");
        Run("call ContentPanel/Container/AreaRivers(Clone)/LEVEL_HAPPARA_IND levelSelectForPrefab guanqia_select_for_prefab LEVEL_HAPPARA_IND");
        Assert.Equal("河谷农耕", TextAt("GUAN_NAME"));
        Assert.Equal("未解锁", TextAt("Canvas/InfoPanel/IS_UNLOCK"));
        Assert.Equal("解锁条件：\r\n关卡：教学：元素之初 成就：生火   ×\r\n\r\n\r\n达成以上条件后即可进入", TextAt("Canvas/InfoPanel/show_text"));
        Assert.All(new[] { "btTask", "btIns", "btComp", "btSrart" }, b => Assert.False(At<Button>("Canvas/InfoPanel/" + b).interactable));

        // A second getNext wraps from 2/2 to 1/2.
        Run("call ContentPanel LevelSelectControl getNext");
        Assert.Equal("1/2", TextAt("PageCounter"));
        Assert.Equal("黎明", TextAt("ContentPanel/AreaText"));
        // The open tutorial shows its task tab marked and the start button enabled. The ins and
        // comp tabs move the mark and show text and progress counts.
        Run("call ContentPanel/Container/AreaDawn(Clone)/LEVEL_TUTORIAL levelSelectForPrefab guanqia_select_for_prefab LEVEL_TUTORIAL");
        Assert.Equal("尚未开始", TextAt("Canvas/InfoPanel/IS_UNLOCK"));
        Assert.Equal("生出火来。", TextAt("Canvas/InfoPanel/show_text"));
        Assert.Equal(Marked, ColorAt("Canvas/InfoPanel/btTask"));
        Assert.True(At<Button>("Canvas/InfoPanel/btSrart").interactable);
        Run("call Canvas timeChoose_setting click_button ins");
        Assert.Equal("学会合成元素的时代。", TextAt("Canvas/InfoPanel/show_text"));
        Assert.Equal(Marked, ColorAt("Canvas/InfoPanel/btIns"));
        Assert.Equal(new Color32(255, 255, 255, 255), ColorAt("Canvas/InfoPanel/btTask"));
        Run("call Canvas timeChoose_setting click_button comp");
        Assert.Equal("元素：0/11\r\n公式：0/4\r\n成就：0/6\r\n", TextAt("Canvas/InfoPanel/show_text"));

        // getLast wraps back to 2/2, and the container holds only the current area's prefab.
        Run("call ContentPanel LevelSelectControl getLast");
        Assert.Equal("2/2", TextAt("PageCounter"));
        Assert.Equal(new[] { "AreaRivers(Clone)" }, Host.At("ContentPanel/Container").transform.Cast<Transform>().Select(t => t.name));
        // mpch 2 shows only Page2 of the five pages, and clear_mpch hides all of them.
        Run("call Canvas ActiveContral mpch 2");
        Assert.Equal(new[] { "Page2" }, new[] { "InfoPanel", "Page2", "QuesPanel", "Page4", "Page5" }.Where(p => Shown("Canvas/" + p)));
        Run("call Canvas ActiveContral clear_mpch");
        Assert.DoesNotContain(new[] { "InfoPanel", "Page2", "QuesPanel", "Page4", "Page5" }, p => Shown("Canvas/" + p));

        // Starting the level once changes its state from not started to in progress.
        Run("call Canvas timeChoose_setting guanqia_select LEVEL_TUTORIAL", "call Canvas/InfoPanel/btSrart ButtonEven loadGameLevel new_core");
        Assert.Equal("PlzWait", Host.Scene);
        Run("frames 101", "load time-choose", "call Canvas timeChoose_setting guanqia_select LEVEL_TUTORIAL");
        Assert.Equal("进行中", TextAt("Canvas/InfoPanel/IS_UNLOCK"));
    }

    /// <summary>
    /// Adds a second unlock condition, GET_ALL_FORM on the tutorial, to a copy of levelList.xml.
    /// After fire but before the last formula, the first condition is ticked and the second
    /// crossed, so no unlock panel appears and the level stays locked.
    /// </summary>
    [Fact]
    public void UnlockConditionsAreTickedOneByOne()
    {
        string assets = CopyAssets();
        string list = Path.Combine(assets, "levelList.xml");
        File.WriteAllText(list, File.ReadAllText(list).Replace("GET_ELE_FIRE</UnlockCon>",
            "GET_ELE_FIRE</UnlockCon><UnlockCon level=\"LEVEL_TUTORIAL\">GET_ALL_FORM</UnlockCon>"));
        Start("title", assets);
        Run("call TitleMenu ButtonEven firstGO", "frames 101");
        Discover("WATER", "EARTH");
        Discover("STONE", "STONE");
        Discover("WOOD", "AXE");
        Assert.False(Shown("UnlockPanel"));
        Run("load time-choose", "call Canvas timeChoose_setting guanqia_select LEVEL_HAPPARA_IND");
        string shown = TextAt("Canvas/InfoPanel/show_text");
        Assert.Contains("成就：生火   √\r\n", shown);
        Assert.Contains("成就：CAN_NOT_FIND   ×\r\n", shown);
        Assert.Equal("false", LevelSave("LEVEL_HAPPARA_IND").Element("is_unlock").Value);
    }

    /// <summary>
    /// The music button's label flips on each press, and VisitURL prints an OpenURL line with the
    /// address. At the default screen size the canvas matches height (1).
    /// </summary>
    [Fact]
    public void OtherButtonsMusicLinkQuitSoundsAndScreenRatio()
    {
        Start("title");
        GameObject keptMng = GameObject.Find("AudioMng");
        Run("call TitleMenu ButtonEven justGoto option", "call Canvas/Menu ButtonEven musicControl");
        Assert.Equal("Turn on", TextAt("Canvas/Menu/music_Text"));
        Run("call Canvas/Menu ButtonEven musicControl");
        Assert.Equal("Turn off", TextAt("Canvas/Menu/music_Text"));
        Printed();
        Run("call Canvas/Menu ButtonEven VisitURL https://example.org/game");
        Assert.Equal("OpenURL https://example.org/game", Printed().Trim());
        Assert.Equal(1, At<CanvasScaler>("Canvas").matchWidthOrHeight);

        // After scene changes there is exactly one AudioMng and one AudioMngBG root. It is the
        // same object as at the start, and AudioMng.Instance points to it.
        Run("call Canvas/Menu ButtonEven justGoto title", "call TitleMenu ButtonEven justGoto map-choose");
        Assert.Equal(new[] { "AudioMng", "AudioMngBG" }, Engine.Roots.Where(r => r.name.StartsWith("AudioMng")).Select(r => r.name));
        Assert.Same(keptMng, GameObject.Find("AudioMng"));
        Assert.Same(AudioMng.Instance, keptMng.GetComponent<AudioMng>());
        Printed();
        Run("call Map/Dawn ActiveContral setArea 0", "show tap");
        Assert.Contains("sound Dawn click", Printed());

        // At 1024x768 the option canvas matches width (0).
        Screen.width = 1024;
        Screen.height = 768;
        Run("load option");
        Assert.Equal(0, At<CanvasScaler>("Canvas").matchWidthOrHeight);
        // After click_quit the engine reports a quit request, and the following show prints
        // nothing about Canvas.
        Host.Run(new StringReader("call Canvas/Menu ButtonEven click_quit\nshow\n"), false);
        Assert.True(Engine.QuitRequested);
        Assert.DoesNotContain("Canvas", Printed());
    }

    /// <summary>
    /// The earlier game's era shows a not-played message until the old_level scene has been loaded.
    /// After that it shows 4 of 12 elements.
    /// </summary>
    [Fact]
    public void EraInfoOfTheEarlierGameCountsItsElements()
    {
        Start("title");
        Run("load time-choose");
        Assert.Equal("史前史：三皇", TextAt("GUAN_NAME"));
        Assert.Equal("您还未玩过该关卡", TextAt("ELE_NUM"));
        Run("load old_level", "load time-choose");
        Assert.Equal("元素4/12", TextAt("ELE_NUM"));
    }
}
