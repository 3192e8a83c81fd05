/*
 * Tests drive the new_core scene on LEVEL_TUTORIAL through the Play helpers (EnterTutorial,
 * Combine, Discover, Pick, Run) and then check what the player would see or keep: UI text,
 * sprites, alpha values, and the XML save files. Each test reads state by hierarchy path through
 * Host.At. Names, Column and Saved turn a container's children or a save file's elements into
 * ordered arrays, so a whole list and its order can be checked with one Assert.Equal. ShowLog
 * returns the printed output, where the tests look for the "sound ..." lines the game writes.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Level play in new_core, on LEVEL_TUTORIAL.</summary>
public class LevelTests : Play
{
    /// <summary>
    /// Content of the achievement scroll list; each child is one AchePre(Clone) row, and row order
    /// is the order the arrays below are compared in.
    /// </summary>
    const string Aches = "AcheArea/Scroll View/Viewport/AcheContent";

    /// <summary>
    /// Reads ClickIconClass.Name from every direct child of the container, in sibling order, so the
    /// result shows both which icons exist and how they are ordered.
    /// </summary>
    static string[] Names(string content)
    {
        return Host.At(content).transform.Cast<Transform>().Select(t => t.GetComponent<ClickIconClass>().Name).ToArray();
    }

    static string[] Column(string child)
    {
        // Takes the Text of the named child in every achievement row, giving one column of the
        // achievement table, such as the progress column.
        return Host.At(Aches).transform.Cast<Transform>().Select(t => t.FindChild(child).GetComponent<Text>().text).ToArray();
    }

    /// <summary>
    /// Reads LEVEL_TUTORIAL_SAVE.xml and returns the name attribute of each direct child element
    /// called what, in file order; because of the explicit string cast, an element without the
    /// attribute gives null instead of throwing.
    /// </summary>
    string[] Saved(string what)
    {
        return Save("LEVEL_TUTORIAL_SAVE.xml").Elements(what).Select(e => (string)e.Attribute("name")).ToArray();
    }

    /// <summary>
    /// A fresh tutorial starts with two categories and four elements. The progress column shows
    /// "4/11" because the four starting elements count towards the eleven-element achievement.
    /// </summary>
    [Fact]
    public void EnteringListsOwnedCategoriesAchievementsTaskAndPointsAndRestoresTheSave()
    {
        EnterTutorial();
        Assert.Equal(new[] { "NATURE", "PLANT" }, Names("CataScrollViewLeft/Viewport/Content"));
        Assert.Equal(new[] { "NATURE", "PLANT" }, Names("CataScrollViewRight/Viewport/Content"));
        Assert.Equal(new[] { "未获得", "0/1", "0/2", "0/1", "4/11", "0/4" }, Column("AcheWCDText"));
        Assert.Equal("生出火来。", TextAt("TaskDescText"));
        Assert.Equal("未获得", TextAt("TaskWCDText"));
        Assert.Equal("0", TextAt("PointText"));
        Assert.Equal(new[] { "WATER", "EARTH", "STONE", "WOOD" }, Saved("SaveElment"));
        Assert.Contains("sound BGM LEVEL_TUTORIAL_BGM", ShowLog());

        // Making MUD and entering again checks what persists: the LIFE category, row 2 at "1/1"
        // with its FIRST_MIX image, and the MUD formula marked as gotten. The new-category panel
        // stays empty because that category has already been announced.
        Discover("WATER", "EARTH");
        EnterAgain();
        Assert.Equal("水 与 土 、 木 与 石 ， 万 物 由 此 而 来 。", TextAt("LoadingContent/TutInsText"));
        Assert.Equal("loading", SpriteAt("LoadingContent/Image"));
        Assert.Equal(new[] { "NATURE", "PLANT", "LIFE" }, Names("CataScrollViewLeft/Viewport/Content"));
        Assert.Equal("1/1", Column("AcheWCDText")[1]);
        Assert.Equal("FIRST_MIX", SpriteAt(Aches + "/AchePre(Clone)#2/Image"));
        Assert.True(Core.Forms.Single(f => f.output == "MUD").is_gotten);
        Assert.Empty(Host.At("NewCataPanel").transform.Cast<Transform>());
    }

    /// <summary>
    /// Clicking a category replaces the element list rather than adding to it: NATURE lists three
    /// elements, and PLANT afterwards lists only WOOD.
    /// </summary>
    [Fact]
    public void PickFillsTheSlotsAndCleaningEmptiesThem()
    {
        EnterTutorial();
        Run("call " + Item("CataScrollViewLeft/Viewport/Content", "NATURE") + " ClickIconClass getEle");
        Assert.Equal(new[] { "WATER", "EARTH", "STONE" }, Names("EleScrollViewLeft/Viewport/Content"));
        Assert.Equal("水", TextAt("EleScrollViewLeft/Viewport/Content/ElePre(Clone)/Text"));
        Assert.Equal(-615, At<RectTransform>("EleScrollViewLeft/Viewport/Content").offsetMin.y);
        Run("call " + Item("CataScrollViewLeft/Viewport/Content", "PLANT") + " ClickIconClass getEle");
        Assert.Equal(new[] { "WOOD" }, Names("EleScrollViewLeft/Viewport/Content"));

        // The flag chooses the slot: true filled Cal_ele_1 and false filled Cal_ele_2, as the
        // tuple assertion shows.
        Pick("STONE", true);
        Pick("WOOD", false);
        Assert.Equal(("STONE", "WOOD"), (At<ClickIconClass>("Cal_ele_1").Name, At<ClickIconClass>("Cal_ele_2").Name));
        Assert.Equal("STONE", SpriteAt("Cal_ele_1"));
        Assert.Equal("WOOD", SpriteAt("Cal_ele_2"));
        // cleanIcon 0 empties only the first slot. Its Name becomes the empty string and its
        // sprite noneIcon, while slot 2 keeps WOOD.
        Run("call \"Main Camera\" NewCoreEngine cleanIcon 0");
        Assert.Equal("", At<ClickIconClass>("Cal_ele_1").Name);
        Assert.Equal("noneIcon", SpriteAt("Cal_ele_1"));
        Assert.Equal("WOOD", SpriteAt("Cal_ele_2"));

        // STONE with WOOD matches no formula, so the result slot shows wrongIcon until clearOutput
        // puts noneIcon back.
        Combine("STONE", "WOOD");
        Assert.Equal("wrongIcon", SpriteAt("Cal_ele_res"));
        Run("call Cal_ele_1 ClickIconClass clearOutput");
        Assert.Equal("noneIcon", SpriteAt("Cal_ele_res"));
    }

    /// <summary>
    /// A pair with no formula only plays "sound wrong". The first successful pair opens the result
    /// panel and writes to the save file.
    /// </summary>
    [Fact]
    public void CombiningSavesNewResultsPaysAchievementsOnceAndClearsTheLevel()
    {
        EnterTutorial();
        Combine("WATER", "WOOD");
        Assert.Equal("wrongIcon", SpriteAt("Cal_ele_res"));
        Assert.Contains("sound wrong", ShowLog());

        // The first WATER+EARTH saves MUD and also SEED, which is the element paid by the
        // achievement shown in TempAchePanel. It also saves the formula under its hint key and
        // announces the LIFE category.
        Combine("WATER", "EARTH");
        Assert.True(Shown("animePanel"));
        Assert.Equal("水土相和，便成了泥。\r\n\r\n水加土得到泥巴\r\n", TextAt("animePanel/JIESHAO"));
        Assert.Equal("泥巴", TextAt("animePanel/output2Text"));
        Assert.Equal("自然", TextAt("animePanel/output2Cata/Text"));
        Assert.Equal("MUD", SpriteAt("animePanel/anime_res_1_over"));
        Assert.Equal(new[] { "WATER", "EARTH", "STONE", "WOOD", "MUD", "SEED" }, Saved("SaveElment"));
        Assert.Equal(new[] { "HINT_WATER_PLUS_EARTH_IS_MUD" }, Saved("SaveFormula"));
        Assert.Equal("元素：", TextAt("TempAchePanel/AchePanelPre(Clone)/AwardPanelText"));
        Assert.Equal("种子", TextAt("TempAchePanel/AchePanelPre(Clone)/NewEleName"));
        Assert.Equal("新的类别：生命", TextAt("NewCataPanel/NewCataPre(Clone)/NewCataHintPanel/NewCataText"));
        Run("call animePanel COM_Back newOnClick");

        // The reversed pair finds the same formula, so input order does not matter. Because it is
        // already known, no panel opens: the result slot shows MUD and "sound rightButOld" is
        // played.
        Combine("EARTH", "WATER");
        Assert.False(Shown("animePanel"));
        Assert.Equal("MUD", SpriteAt("Cal_ele_res"));
        Assert.Contains("sound rightButOld", ShowLog());

        // With two outputs, slots 1 and 3 are used, while MUD alone used the middle text slot.
        // ClearPanel stays hidden because fire has not been made yet.
        Combine("STONE", "STONE");
        Assert.Equal(("石斧", "沙子"), (TextAt("animePanel/output1Text"), TextAt("animePanel/output3Text")));
        Assert.Equal(("AXE", "SAND"), (SpriteAt("animePanel/anime_res_2_over"), SpriteAt("animePanel/anime_res_3_over")));
        Run("call animePanel COM_Back newOnClick");
        Assert.False(Shown("ClearPanel"));

        // Fire clears the level. After this step all eleven elements are owned (the four starting
        // ones plus MUD, SEED, AXE, SAND and the three outputs here), which is why AllElePanel
        // appears. The clear is stored as cleared=true, the next level as is_unlock=true, and the
        // points (210) are written both on screen and in config.xml.
        Combine("WOOD", "AXE");
        Assert.Equal(new[] { "火", "木板", "灰烬" }, new[] { 1, 2, 3 }.Select(i => TextAt("animePanel/output" + i + "Text")));
        Assert.Equal("你学会了生火，新的时代开启了！", TextAt("ClearPanel/ClearImgPanel/ClearText"));
        Assert.Equal("恭喜 解锁关卡：河谷农耕", TextAt("UnlockPanel/Panel/Text"));
        Assert.Equal("已获得", TextAt("TaskWCDText"));
        Assert.Equal("true", LevelSave("LEVEL_TUTORIAL").Element("cleared").Value);
        Assert.Equal("true", LevelSave("LEVEL_HAPPARA_IND").Element("is_unlock").Value);
        Assert.Equal("210", TextAt("PointText"));
        Assert.Equal("210", Save("config.xml").Element("Point").Value);
        Assert.True(Shown("AllElePanel"));
        Assert.Equal("TOOLS", SpriteAt("BGImgPanel/BGImgPre(Clone)#2"));
        Run("call animePanel COM_Back newOnClick");

        // The last formula adds 50 points (210 to 260) but no new element, so the saved element
        // count stays at 11 and the all-formulas hint appears.
        Discover("SEED", "WATER");
        Assert.Equal("你已找到全部公式，去回答问卷吧", TextAt("AllFormPanel/AllFormHintText"));
        Assert.Equal("260", TextAt("PointText"));
        Assert.Equal(11, Saved("SaveElment").Length);

        // Entering again must not pay achievements a second time: points stay at 260 and every row
        // reads complete. Exactly one SaveAche element is kept, acheNum is 6, and the clear panel
        // is not shown again.
        EnterAgain();
        Assert.Equal("260", TextAt("PointText"));
        Assert.Equal(new[] { "已获得", "1/1", "2/2", "1/1", "11/11", "4/4" }, Column("AcheWCDText"));
        Assert.Single(Save("LEVEL_TUTORIAL_SAVE.xml").Descendants("SaveAche"));
        Assert.Equal("6", LevelSave("LEVEL_TUTORIAL").Element("acheNum").Value);
        Assert.False(Shown("ClearPanel"));
    }

    /// <summary>
    /// Writes an English config with 0 points, sets GlobleV.LevelName before the title button reads
    /// it, and lets the loading scene run its 101 frames into new_core.
    /// </summary>
    [Fact]
    public void AnotherLevelPlaysItsOwnMusicAndAwardsPointsInTheChosenLanguage()
    {
        WriteConfig("Eng", 0);
        Start("title");
        GlobleV.LevelName = "LEVEL_HAPPARA_IND";
        Run("call TitleMenu ButtonEven loadGameLevel new_core", "frames 101");
        Assert.Contains("sound BGM LEVEL_HAPPARA_IND_BGM", ShowLog());

        // In English the award panel reads "20 points", and PointText rises from 0 to 40 after
        // this one combination.
        Combine("RIVER", "RICE");
        Assert.Equal("20 points", TextAt("TempAchePanel/AchePanelPre(Clone)/AwardPanelText"));
        Assert.Equal("40", TextAt("PointText"));
    }

    /// <summary>
    /// Host.Show is called on PointText before Printed is read.
    /// </summary>
    string ShowLog()
    {
        Host.Show("PointText");
        return Printed();
    }

    /// <summary>
    /// After MUD only the used result image and text are opaque (alpha 255), while the unused
    /// output1Text stays at 0. xsClick hides the panel, resets clicks and makes the image
    /// transparent again.
    /// </summary>
    [Fact]
    public void ResultPanelTakesClicksOnlyOnceItsClipHasEnded()
    {
        EnterTutorial();
        Combine("WATER", "EARTH");
        COM_Back back = At<COM_Back>("animePanel");
        Assert.Equal(255, ((Color32)At<Image>("animePanel/anime_res_1_over").color).a);
        Assert.Equal(255, ((Color32)At<Text>("animePanel/output2Text").color).a);
        Assert.Equal(0, ((Color32)At<Text>("animePanel/output1Text").color).a);
        Run("call animePanel COM_Back xsClick");
        Assert.False(Shown("animePanel"));
        Assert.False(back.clicks);
        Assert.Equal(0, ((Color32)At<Image>("animePanel/anime_res_1_over").color).a);

        // The panel is reactivated by hand. Until ComeTrue is called, OnClick title leaves the
        // scene at new_core; after ComeTrue the same click loads title.
        back.gameObject.SetActive(true);
        Run("call animePanel COM_Back newOnClick", "call animePanel COM_Back OnClick title");
        Assert.True(Shown("animePanel"));
        Assert.Equal("new_core", Host.Scene);
        Run("call animePanel COM_Back ComeTrue", "call animePanel COM_Back OnClick title");
        Assert.Equal("title", Host.Scene);
    }

    /// <summary>
    /// After two discoveries the collection lists eight elements in discovery order. The microscope
    /// refuses to work until all elements are owned.
    /// </summary>
    [Fact]
    public void CollectionAndMicroscopeAndFormulaBook()
    {
        EnterTutorial();
        Discover("WATER", "EARTH");
        Discover("STONE", "STONE");
        Run("call \"Main Camera\" NewCoreEngine openShowEleMenu");
        string content = "EleMenu/eleShowPanel/Scroll View/Viewport/Content";
        Assert.Equal(new[] { "WATER", "EARTH", "STONE", "WOOD", "MUD", "AXE", "SAND", "SEED" }, Names(content));
        Assert.Equal(-410, At<RectTransform>(content).offsetMin.y);
        string axe = Item(content, "AXE");
        Run("call \"" + axe + "\" ClickIconClass showMicro \"" + axe + "\"");
        Assert.Equal("找到全部元素后才能使用显微镜", TextAt("EleMenu/eleShowPanel/MicroscopeText"));

        // Once fire completes the set of 11, the microscope reports the element's formula counts.
        Combine("WOOD", "AXE");
        Run("call animePanel COM_Back newOnClick", "call \"Main Camera\" NewCoreEngine openShowEleMenu");
        Assert.Equal(11, Names(content).Length);
        string fire = Item(content, "FIRE");
        Run("call \"" + fire + "\" ClickIconClass showMicro \"" + fire + "\"");
        Assert.Equal("元素：火    可得到它的公式：1    你已找到的：1", TextAt("EleMenu/eleShowPanel/MicroscopeText"));

        // Opening the formula book hides EleMenu. Its rows follow discovery order, which is why
        // the first inputs are WATER, STONE, WOOD. The second row holds the STONE+STONE formula,
        // whose instructions are checked.
        Run("call \"Main Camera\" NewCoreEngine openShowFormMenu");
        Assert.False(Shown("EleMenu"));
        string forms = "FormMenu/formShowPanel/Scroll View/Viewport/Content";
        var rows = Host.At(forms).transform.Cast<Transform>().ToList();
        Assert.Equal(new[] { "WATER", "STONE", "WOOD" }, rows.Select(r => r.FindChild("EleInput1").GetComponent<ClickIconClass>().Name));
        Assert.Equal("灰烬", rows[2].FindChild("EleOutput3").FindChild("Text").GetComponent<Text>().text);
        Run("call \"" + forms + "/FormPre(Clone)#2\" ClickIconClass showFormIns \"" + forms + "/FormPre(Clone)#2\"");
        Assert.Equal("以石击石，各有所得。\r\n\r\n石头打磨成石斧\r\n碎石化为沙子\r\n", TextAt("FormMenu/formShowPanel/FormInsText"));
    }

    /// <summary>
    /// achePanelControl toggles: the first call hides the frame, changes the button label and moves
    /// the scroll view to sibling index 0. The second call restores the frame and index 1.
    /// </summary>
    [Fact]
    public void AchievementsHideShowAndOpenInfoHintOrProgress()
    {
        EnterTutorial();
        Run("call \"Main Camera\" NewCoreEngine achePanelControl");
        Assert.False(Shown("AcheArea/AcheFrame"));
        Assert.Equal("显示", TextAt("AcheButton/hideShowText"));
        Assert.Equal(0, Host.At("AcheArea/Scroll View").transform.GetSiblingIndex());
        Run("call \"Main Camera\" NewCoreEngine achePanelControl");
        Assert.True(Shown("AcheArea/AcheFrame"));
        Assert.Equal(1, Host.At("AcheArea/Scroll View").transform.GetSiblingIndex());
        Assert.Equal("隐藏成就", TextAt("AcheButton/hideShowText"));

        // Prefix of the row paths; the number appended selects row 1 to 6.
        string row = Aches + "/AchePre(Clone)#";
        // Row 1 is the fire task. Before any of its inputs exist the hint says it cannot be made
        // yet, and the element hint button is disabled.
        Run("call \"" + row + "1\" ClickIconClass clickAche");
        Assert.Equal("现在还无法合成", TextAt("HintPanel/HintText"));
        Assert.False(At<Button>("HintPanel/EleHintButton").interactable);

        // Clicking rows 2 to 6 fills NotYetPanel. Each entry joins a requirement description with
        // its progress, such as "4/11" for the eleven-element goal.
        foreach (int i in new[] { 2, 3, 4, 5, 6 }) Run("call \"" + row + i + "\" ClickIconClass clickAche");
        var reqs = Host.At("NotYetPanel/Scroll View/Viewport/Content").transform.Cast<Transform>()
            .Select(r => r.FindChild("TextPanel")).Select(t => t.FindChild("REQ_DESText").GetComponent<Text>().text + " " + t.FindChild("NumerDesText").GetComponent<Text>().text);
        Assert.Equal(new[] { "获得元素：泥巴 未获得", "获得此类元素：工具 2个 0/2", "得到产出该元素的公式：火 1个 0/1", "获得元素数量：11 4/11", "获得公式数量：4 0/4" }, reqs);
        Assert.Equal("发明家", TextAt("NotYetPanel/AcheText"));

        // Once AXE exists, row 1 hints at FIRE instead. After fire is made, the same click opens
        // the achievement's info panel.
        Discover("STONE", "STONE");
        Run("call \"" + row + "1\" ClickIconClass clickAche");
        Assert.Equal("想一想怎样得到火", TextAt("HintPanel/HintText"));
        Assert.Equal("FIRE", SpriteAt("HintPanel/Hint_res"));
        Combine("WOOD", "AXE");
        Run("call animePanel COM_Back newOnClick", "call \"" + row + "1\" ClickIconClass clickAche");
        Assert.Equal("生火", TextAt("AcheInsPanel/ANameText"));
        Assert.Equal("火 带 来 了 温 暖 与 光 明 。", TextAt("AcheInsPanel/AInsText"));
    }

    /// <summary>
    /// Starts with 100 points. simpleHint names one output that can be made from the starting
    /// elements, so the test looks the formula up by its translated name.
    /// </summary>
    [Fact]
    public void HintsPickTheNextFindAndChargeOnce()
    {
        WriteConfig("SimChi", 100);
        EnterTutorial();
        Run("call \"Main Camera\" NewHint simpleHint");
        string made = TextAt("HintPanel/HintText").Replace("想一想怎样得到", "");
        FormulaClass form = Core.Forms.Single(f => Core.getLang(f.output) == made);
        Assert.Contains(form.output, new[] { "MUD", "AXE", "SAND" });
        // The "more" hint costs 90: 100 - 90 leaves 10, both on screen and in config.xml.
        Run("call \"Main Camera\" NewHint reqestHint more");
        Assert.Equal("这个提示需要点数：90", TextAt("reduceWarning/ReduceHintText"));
        Run("call \"Main Camera\" NewHint clickHint");
        Assert.Equal(Core.getLang(form.hint), TextAt("HintPanel/HintText"));
        Assert.Equal("10", TextAt("PointText"));
        Assert.Equal("10", Save("config.xml").Element("Point").Value);
        // With 10 points the "ele" hint is refused: nothing is charged and Hint_1 stays ASKIcon.
        // Asking for the already bought "more" hint again shows notReduceWarning instead of
        // charging twice.
        Run("call \"Main Camera\" NewHint reqestHint ele", "call \"Main Camera\" NewHint clickHint");
        Assert.Equal("点数不足", TextAt("reduceWarning/ReduceHintText"));
        Assert.Equal("10", Save("config.xml").Element("Point").Value);
        Assert.Equal("ASKIcon", SpriteAt("HintPanel/Hint_1"));
        Run("call \"Main Camera\" NewHint reqestHint more");
        Assert.True(Shown("notReduceWarning"));

        // Clearing the level brings the balance to 10 + 210 = 220. The "ele" hint then asks 220
        // and charging it leaves 0. It reveals SEED in slot 1 and leaves slot 2 as ASKIcon.
        Discover("WATER", "EARTH");
        Discover("STONE", "STONE");
        Combine("WOOD", "AXE");
        Run("call animePanel COM_Back newOnClick", "call \"Main Camera\" NewHint simpleHint");
        Assert.Equal("想一想怎样得到木头", TextAt("HintPanel/HintText"));
        Run("call \"Main Camera\" NewHint reqestHint ele");
        Assert.Equal("这个提示需要点数：220", TextAt("reduceWarning/ReduceHintText"));
        Run("call \"Main Camera\" NewHint clickHint");
        Assert.Equal("SEED", SpriteAt("HintPanel/Hint_1"));
        Assert.Equal("ASKIcon", SpriteAt("HintPanel/Hint_2"));
        Assert.Equal("0", TextAt("PointText"));
        Assert.False(Shown("reduceWarning"));

        // With every element and formula found, simpleHint says so and MoreHintButton is disabled.
        Discover("SEED", "WATER");
        Run("call \"Main Camera\" NewHint simpleHint");
        Assert.Equal("本关的元素与公式已全部找到", TextAt("HintPanel/HintText"));
        Assert.False(At<Button>("HintPanel/MoreHintButton").interactable);
    }
}
