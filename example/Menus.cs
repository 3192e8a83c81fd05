/*
 * Builds the menu scenes as trees of named objects: each builder makes objects with Obj, adds
 * scripts with Add, and fills the scripts' fields with the objects, sprites and prefabs they use.
 * Both mail senders take their host and port from SmtpPort. The object names are also the slash
 * paths that Host.At follows for the call, show, type, toggle and pick commands, so renaming an
 * object changes the commands that reach it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The menu scenes: options, the era map, the level select with its questionnaires, and
/// the save test.</summary>
public static partial class Scenes
{
    /// <summary>The mail settings point the game at the local SMTP stand-in (stubs/smtp).</summary>
    static int SmtpPort
    {
        // Read on each access; an unset or non-numeric SMTP_PORT, such as "abc", makes TryParse
        // fail, and 2525 is used.
        get { return int.TryParse(Environment.GetEnvironmentVariable("SMTP_PORT"), out int port) ? port : 2525; }
    }

    /// <summary>A tab button: Button and Image, with a Text child.</summary>
    static Button Tab(string name, GameObject parent)
    {
        Button b = Add<Button>(Obj(name, parent));
        Add<Image>(b.gameObject);
        Label("Text", b.gameObject);
        return b;
    }

    static void Option()
    {
        GameObject canvas = Obj("Canvas");
        Add<CanvasScaler>(canvas);
        Add<ResolutionChange>(canvas);
        setLanguage lang = Add<setLanguage>(Obj("Language", canvas));
        lang.SimChi = Tab("SimChi", lang.gameObject).gameObject;
        lang.TraChi = Tab("TraChi", lang.gameObject).gameObject;
        lang.Eng = Tab("Eng", lang.gameObject).gameObject;
        lang.Nip = Tab("Nip", lang.gameObject).gameObject;
        // names and buttons pair by index, so names[0] labels SimChi and names[3] labels Nip; the
        // loop's bound of 4 assumes both arrays keep that length.
        string[] names = { "简体中文", "繁體中文", "English", "日本語" };
        GameObject[] buttons = { lang.SimChi, lang.TraChi, lang.Eng, lang.Nip };
        for (int i = 0; i < 4; i++)
        {
            Add<ClickIconClass>(buttons[i]).Name = buttons[i].name;
            // GetChild(0) reaches the Text label because Tab gives each button that label as its
            // first and only child.
            buttons[i].transform.GetChild(0).GetComponent<Text>().text = names[i];
        }
        // These labels carry tag keys, LANGUAGE and LEVEL_TUTORIAL, on SysTextGet and GetLevelLang
        // instead of fixed text.
        Add<SysTextGet>(Label("LanguageLabel", canvas).gameObject).TagName = "LANGUAGE";
        Add<GetLevelLang>(Label("LevelLabel", canvas).gameObject).TagName = "LEVEL_TUTORIAL";
        GameObject menu = Obj("Menu", canvas);
        Add<ButtonEven>(menu);
        Label("music_Text", menu, "Turn off");
        EmailSending mail = Add<EmailSending>(Obj("BugReport", canvas));
        mail.SmtpHost = "localhost";
        mail.SmtpPort = SmtpPort;
        // The report panel starts shown and the success panel hidden (last argument false); both
        // hang under BugReport.
        mail.ReportPanel = Obj("ReportPanel", mail.gameObject);
        Add<InputField>(Obj("BugInput", mail.ReportPanel));
        mail.SuccPanel = Obj("SuccPanel", mail.gameObject, false);
        Sound("tap");
    }

    static void MapChoose()
    {
        GameObject prompt = Obj("TutPrompt");
        Add<mapChoose>(prompt);
        Add<DataSavingManager>(prompt);
        Add<ButtonEven>(Add<Button>(Obj("TutButton", prompt)).gameObject);
        Label("PointText");
        GameObject map = Obj("Map");
        var click = new AudioClip { name = "click" };
        // Each area gets the same three scripts, and the area names make paths such as Map/Dawn
        // for Host commands.
        foreach (string area in new[] { "Dawn", "Rivers" })
        {
            GameObject b = Obj(area, map);
            Add<clickSoundScript>(b).sound = click;
            Add<ButtonEven>(b);
            Add<ActiveContral>(b);
        }
        Sound("tap");
    }

    static void TimeChoose()
    {
        GameObject canvas = Obj("Canvas");
        QuestionShow ques = Add<QuestionShow>(canvas);
        timeChoose_setting setting = Add<timeChoose_setting>(canvas);
        ActiveContral pages = Add<ActiveContral>(canvas);
        Add<playSide>(canvas);
        setting.Guanqia_name = "SAN_HUANG_WU_DI";
        Label("GUAN_NAME");
        Label("ELE_NUM");

        // ActiveContral's GO1, GO2, GO4 and GO5 are set here, and GO3 is set to QuesPanel below;
        // every page starts hidden.
        GameObject info = pages.GO1 = Obj("InfoPanel", canvas, false);
        Label("IS_UNLOCK", info);
        Label("show_text", info);
        setting.btTask = Tab("btTask", info);
        setting.btIns = Tab("btIns", info);
        setting.btComp = Tab("btComp", info);
        setting.btSrart = Tab("btSrart", info);
        Add<ButtonEven>(setting.btSrart.gameObject);
        pages.GO2 = Obj("Page2", canvas, false);
        pages.GO4 = Obj("Page4", canvas, false);
        pages.GO5 = Obj("Page5", canvas, false);

        GameObject quesPage = pages.GO3 = Obj("QuesPanel", canvas, false);
        GameObject levels = ScrollView("LevelsScrollView", quesPage);
        // Each questionnaire button carries its key twice: as the object's name and as
        // QueButtonControl.ancheteName.
        foreach (string level in new[] { "FIRST", "LEVEL_TUTORIAL", "LEVEL_HAPPARA_IND" })
        {
            GameObject b = Add<Button>(Obj(level, levels)).gameObject;
            Picture("MarkImage", b);
            Add<QueButtonControl>(b).ancheteName = level;
        }
        Obj("MiddlePanel", quesPage);
        ques.UnderPanel = Obj("UnderPanel", quesPage, false);
        Label("ResultText", ques.UnderPanel);
        Label("PointText", quesPage);
        ques.OK = Art("OK");
        ques.done = Art("done");
        ques.Lock = Art("Lock");
        ques.SmtpHost = "localhost";
        ques.SmtpPort = SmtpPort;
        // The three templates for questions: InputPre gets an InputField, TooglePre a Toggle with
        // a Label, and QuesPre the question text with an OptionPanel holding a ToggleGroup.
        ques.InputPre = Prefab("InputField");
        Add<InputField>(ques.InputPre);
        ques.TooglePre = Prefab("Toggle");
        Add<Toggle>(ques.TooglePre);
        Label("Label", ques.TooglePre);
        ques.QuesPre = Prefab("Question");
        Label("QuesContentText", ques.QuesPre);
        Add<ToggleGroup>(Obj("OptionPanel", ques.QuesPre));

        GameObject content = Obj("ContentPanel");
        LevelSelectControl select = Add<LevelSelectControl>(content);
        Label("AreaText", content);
        // TextObj is given the name of the PageCounter label built at the end, not the object
        // itself.
        select.PanelContainer = Obj("Container", content).transform;
        select.TextObj = "PageCounter";
        select.PanelNames = new[] { "AREA_DAWN", "AREA_RIVERS" };
        select.panels = new[] { AreaPanel("AreaDawn", "LEVEL_TUTORIAL"), AreaPanel("AreaRivers", "LEVEL_HAPPARA_IND") };
        Label("PageCounter");
        Add<ButtonEven>(Obj("Back"));
        Sound("tap");
    }

    /// <summary>An area's panel of level buttons, for LevelSelectControl to instantiate.</summary>
    static GameObject AreaPanel(string name, params string[] levels)
    {
        GameObject panel = Prefab(name);
        foreach (string level in levels)
        {
            // The level key names the button and becomes the TagName of its Text label, for
            // example LEVEL_TUTORIAL inside AreaDawn.
            GameObject b = Add<Button>(Obj(level, panel)).gameObject;
            Add<levelSelectForPrefab>(b);
            Add<GetLevelLang>(Label("Text", b).gameObject).TagName = level;
        }
        return panel;
    }

    /// <summary>The save test: DataSavingManager beside a NewCoreEngine that is switched off, so
    /// that only its list of saved elements is read; XMLReader for the data calls.</summary>
    static void SaveTest()
    {
        GameObject go = Obj("SaveTest");
        Add<DataSavingManager>(go);
        Add<XMLReader>(go);
        NewCoreEngine core = Add<NewCoreEngine>(go);
        core.enabled = false;
        core.SavingEle.AddRange(new[] { "WATER", "EARTH" });
        // Root objects named InputField and Dropdown are the paths for the type and pick commands,
        // for example "pick Dropdown 1".
        Add<InputField>(Obj("InputField"));
        Add<Dropdown>(Obj("Dropdown"));
    }
}
