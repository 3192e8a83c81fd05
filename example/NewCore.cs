/*
 * Builds the level scene. The Main Camera holds the engine and its helper scripts. Then come the
 * root-level lists, calculation slots and labels, the panels that start hidden, the prefabs that
 * are assigned to NewCoreEngine fields, and the tutorial canvas. ScrollView and Icon build the
 * nested structures that recur. The fields of NewCoreEngine, NewHint, ActiveContral, NewCataAnime
 * and NewTut are set to the objects as they are made. Objects that are not assigned to any field
 * are placed only by their name and position in the tree.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The level scene (new_core): the engine on "Main Camera", the lists, the slots, the
/// panels and the prefabs that its scripts look up or instantiate, and the tutorial overlay.</summary>
public static partial class Scenes
{
    /// <summary>NAME/Viewport/Content under parent; returns the Content.</summary>
    static GameObject ScrollView(string name, GameObject parent = null, bool active = true)
    {
        // The innermost call runs first, so the outer object is made, then Viewport under it, then
        // Content. Only the outer object takes the active flag.
        return Obj("Content", Obj("Viewport", Obj(name, parent, active)));
    }

    /// <summary>A clickable icon: ClickIconClass and Button, with an Image and a Text child.</summary>
    static GameObject Icon(string name, GameObject parent = null)
    {
        // With no parent, the icon is a prefab for instantiating; with a parent, it is a plain
        // child, as for the five slots of FormPre.
        GameObject go = parent == null ? Prefab(name) : Obj(name, parent);
        Add<ClickIconClass>(go);
        Add<Button>(go);
        Picture("Image", go);
        Label("Text", go);
        return go;
    }

    static void NewCore()
    {
        // One noneIcon sprite serves both as the engine's noneIcon and as the starting
        // overrideSprite of all five calculation slots.
        Sprite none = Art("noneIcon");
        GameObject cam = Obj("Main Camera");
        NewCoreEngine core = Add<NewCoreEngine>(cam);
        Add<DataSavingManager>(cam);
        NewHint hints = Add<NewHint>(cam);
        ActiveContral panels = Add<ActiveContral>(cam);
        NewCataAnime cataAnime = Add<NewCataAnime>(cam);
        foreach (string s in new[] { "tap", "wrong", "right", "rightButOld", "BGM" }) Sound(s);
        core.wrongIcon = Art("wrongIcon");
        core.noneIcon = none;
        hints.ASKIcon = Art("ASKIcon");

        // This scroll view is built by hand, instead of through ScrollView, so that its outer
        // object stays at hand for the Scrollbar and for the ScrollRect given to the tutorial at
        // the end.
        GameObject cataLeft = Obj("CataScrollViewLeft");
        Obj("Content", Obj("Viewport", cataLeft));
        cataAnime.bar = Add<Scrollbar>(Obj("Scrollbar", cataLeft));
        ScrollView("CataScrollViewRight");
        ScrollView("EleScrollViewLeft");
        ScrollView("EleScrollViewRight");
        foreach (string s in new[] { "Cal_ele_1", "Cal_ele_2", "Cal_ele_res", "Cal_ele_res_2", "Cal_ele_res_3" })
        {
            Image slot = Picture(s);
            slot.overrideSprite = none;
            // Only the nine-letter names, Cal_ele_1 and Cal_ele_2, pass this check and become
            // clickable with a Button and ClickIconClass. Cal_ele_res (11 letters) and the two
            // 13-letter result slots stay pictures.
            if (s.Length == 9) Add<ClickIconClass>(Add<Button>(slot.gameObject).gameObject);
        }
        Add<Button>(Obj("EquButton"));
        foreach (string s in new[] { "TaskDescText", "TaskWCDText", "PointText", "PointDesText" }) Label(s);
        Obj("BGImgPanel");
        Obj("TempAchePanel");
        Obj("NewCataPanel");

        // Hiding the achievements puts their list behind the board and takes their frame away.
        GameObject acheArea = Obj("AcheArea");
        Picture("AcheBoard", acheArea);
        GameObject acheView = Obj("Scroll View", acheArea);
        Obj("AcheContent", Obj("Viewport", acheView));
        panels.GO5 = acheView;
        panels.GO11 = Picture("AcheFrame", acheArea).gameObject;
        GameObject acheButton = Add<Button>(Obj("AcheButton")).gameObject;
        Add<SysTextGet>(Label("hideShowText", acheButton).gameObject).TagName = "HIDE_ACHE";

        GameObject loading = Obj("LoadingContent");
        Label("TutInsText", loading);
        Picture("Image", loading);
        Label("ContinueText", loading);

        // From here on, the menus and panels are roots that start hidden, and four of them become
        // ActiveContral's GO1 to GO4.
        GameObject eleMenu = Obj("EleMenu", null, false);
        GameObject eleShow = Obj("eleShowPanel", eleMenu);
        ScrollView("Scroll View", eleShow);
        Label("MicroscopeText", eleShow);
        GameObject insPanel = Obj("AcheInsPanel", null, false);
        foreach (string s in new[] { "ANameText", "ADesText", "AInsText" }) Label(s, insPanel);
        Picture("Image", insPanel);
        GameObject notYet = Obj("NotYetPanel", null, false);
        Label("AcheText", notYet);
        Label("AcheDesText", notYet);
        ScrollView("Scroll View", notYet);
        GameObject formMenu = Obj("FormMenu", null, false);
        GameObject formShow = Obj("formShowPanel", formMenu);
        ScrollView("Scroll View", formShow);
        Label("FormInsText", formShow);
        panels.GO1 = eleMenu;
        // AcheInsPanel and NotYetPanel are shared: the same object is a field of both
        // ActiveContral and NewCoreEngine.
        panels.GO2 = core.AcheInsPanel = insPanel;
        panels.GO3 = core.NotYetPanel = notYet;
        panels.GO4 = formMenu;

        GameObject hintPanel = hints.hintPanel = Obj("HintPanel", null, false);
        foreach (string s in new[] { "Hint_1", "Hint_2", "Hint_res" }) Picture(s, hintPanel);
        foreach (string s in new[] { "hintPlus", "hintequ", "HintText" }) Label(s, hintPanel);
        Add<Button>(Obj("MoreHintButton", hintPanel));
        Add<Button>(Obj("EleHintButton", hintPanel));
        hints.reduceWarning = Obj("reduceWarning", null, false);
        Label("ReduceHintText", hints.reduceWarning);
        hints.notReduceWarning = Obj("notReduceWarning", null, false);

        core.UnlockPanel = Obj("UnlockPanel", null, false);
        Label("Text", Obj("Panel", core.UnlockPanel));
        core.ClearPanel = Obj("ClearPanel", null, false);
        GameObject clearImg = Obj("ClearImgPanel", core.ClearPanel);
        Picture("Image", clearImg);
        Label("ClearText", clearImg);
        core.AllElePanel = Obj("AllElePanel", null, false);
        core.AllFormPanel = Obj("AllFormPanel", null, false);
        Label("AllFormHintText", core.AllFormPanel);
        Add<ButtonEven>(Add<Button>(Obj("ques_butt", core.AllFormPanel)).gameObject);

        // Animator, COM_Back and composeCal sit on one object. Host.ClipEvents looks both scripts
        // up on the object whose animator got an ele11, ele22 or ele33 trigger, so it calls show
        // and ComeTrue here.
        GameObject anime = core.animePanel = Obj("animePanel", null, false);
        Add<Animator>(anime);
        Add<COM_Back>(anime);
        Add<composeCal>(anime);
        Label("JIESHAO", anime);
        foreach (string s in new[] { "NewImage", "anime_e_1", "anime_e_2", "anime_res_1_over", "anime_res_2_over", "anime_res_3_over" })
            Picture(s, anime);
        // There are three result outputs, each with a label and a Cata child holding its own Text
        // and Image.
        for (int i = 1; i <= 3; i++)
        {
            Label("output" + i + "Text", anime);
            GameObject cata = Obj("output" + i + "Cata", anime);
            Label("Text", cata);
            Picture("Image", cata);
        }

        core.CataPre = Prefab("CataPre");
        Add<ClickIconClass>(core.CataPre);
        Add<Button>(core.CataPre);
        Add<Animator>(core.CataPre);
        Picture("cata_1_1 (1)", core.CataPre);
        Label("Text", core.CataPre);
        core.ElePre = Icon("ElePre");
        // FindChild finds the Image child that Icon created, and it gets a Button of its own
        // besides the one on ElePre.
        Add<Button>(core.ElePre.transform.FindChild("Image").gameObject);
        core.MircoElePre = Icon("MircoElePre");
        core.AchePre = Prefab("AchePre");
        Add<ClickIconClass>(core.AchePre);
        Add<Button>(core.AchePre);
        // AchePre has an Image on itself as well as an Image child.
        Add<Image>(core.AchePre);
        Picture("Image", core.AchePre);
        foreach (string s in new[] { "AcheNameText", "AcheDescText", "AcheAwardText", "AcheWCDText", "WCDText", "awardText" })
            Label(s, core.AchePre);
        core.FormPre = Prefab("FormPre");
        Add<ClickIconClass>(core.FormPre);
        Add<Button>(core.FormPre);
        foreach (string s in new[] { "EleInput1", "EleInput2", "EleOutput1", "EleOutput2", "EleOutput3" }) Icon(s, core.FormPre);
        core.AchePanelPre = Prefab("AchePanelPre");
        Add<Image>(core.AchePanelPre);
        Add<Button>(core.AchePanelPre);
        Add<AchePenelTut>(core.AchePanelPre);
        foreach (string s in new[] { "AchePanelText", "DesText", "AwardPanelText", "NewEleName" }) Label(s, core.AchePanelPre);
        Picture("AcheImage", core.AchePanelPre);
        Picture("Image", core.AchePanelPre);
        core.ReqShowPenalPre = Prefab("ReqShowPenalPre");
        GameObject textPanel = Obj("TextPanel", core.ReqShowPenalPre);
        Label("REQ_DESText", textPanel);
        Label("NumerDesText", textPanel);
        Obj("ElePanel", core.ReqShowPenalPre);
        Obj("FormPanel", core.ReqShowPenalPre);
        core.BGImgPre = Prefab("BGImgPre");
        Add<Image>(core.BGImgPre);
        core.NewCataPre = Prefab("NewCataPre");
        GameObject newCata = Obj("NewCataHintPanel", core.NewCataPre);
        Picture("NewCataImage", newCata);
        Label("NewCataText", newCata);

        core.TutCont = Obj("TutCanvas", null, false);
        NewTut tut = Add<NewTut>(core.TutCont);
        tut.TC1 = Obj("TutContent1", core.TutCont, false);
        Label("TutInsText", tut.TC1);
        Label("ContinueText", tut.TC1);
        // TC2 to TC21 are set by reflection, so each of those twenty names must be a public field
        // of NewTut. Only TC1 gets labels inside.
        for (int i = 2; i <= 21; i++)
            typeof(NewTut).GetField("TC" + i).SetValue(tut, Obj("TutContent" + i, core.TutCont, false));
        tut.DLPanel = Obj("DLPanel", core.TutCont, false);
        Label("DLText", tut.DLPanel);
        Label("ClickAnyWhereText", tut.DLPanel);
        Picture("InterfaceImage", tut.DLPanel);
        tut.RN = Art("RN");
        tut.you = Art("you");
        // BeLocked is the ScrollRect added to the left category list, the same object that holds
        // NewCataAnime's Scrollbar.
        tut.BeLocked = Add<ScrollRect>(cataLeft);
    }
}
