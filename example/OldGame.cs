using UnityEngine;
using UnityEngine.UI;

/// <summary>The scenes of the earlier text-file game (level SAN_HUANG_WU_DI).</summary>
public static partial class Scenes
{
    /// <summary>The level: setLoading on the Canvas seeds the save and paints the strips and the
    /// map through pageManager and getHint, so pagePanel and HintButton are built (and start)
    /// first.</summary>
    static void OldLevel()
    {
        const string level = "SAN_HUANG_WU_DI";
        GameObject panel = Obj("pagePanel");
        pageManager pages = Add<pageManager>(panel);
        pages.p1 = Obj("p1", panel);
        pages.p2 = Obj("p2", panel);
        pages.min = 1;
        pages.max = 2;
        Label("page_num", panel, "1");
        // Each element of the map file is drawn on its page: its icon, its frame and its marker.
        foreach (string line in FileManager.LoadFile(Application.streamingAssetsPath, level + "ele_map.txt"))
        {
            string name = line.Substring(0, line.IndexOf(' '));
            GameObject page = line.Substring(line.IndexOf(' ') + 1) == "1" ? pages.p1 : pages.p2;
            GameObject element = Obj("element" + name, page);
            Add<LoadMap>(element);
            Add<Image>(element);
            Picture("page" + name, page);
            Picture("critical" + name, page);
        }

        GameObject hintButton = Obj("HintButton");
        getHint hints = Add<getHint>(hintButton);
        hints.hint = Obj("hintPanel", hintButton, false);
        Picture("Hint_1", hints.hint);
        Picture("Hint_2", hints.hint);
        Picture("Hint_res", hints.hint);
        Label("HintText", hints.hint);

        GameObject anime = Obj("animePanel", null, false);
        Add<COM_Back>(anime);
        Add<Animator>(anime);
        Label("JIESHAO", anime);
        foreach (string name in new[] { "NewImage", "anime_e_1", "anime_e_2", "anime_res_1_over", "anime_res_2_over", "anime_res_3_over" })
            Picture(name, anime);
        Add<composeCal>(Obj("ButtonEqu")).AP = anime;

        GameObject canvas = Obj("Canvas");
        Add<setLoading>(canvas).lvname = level;
        Add<loadFile>(canvas);
        Add<formulaLoad>(canvas);
        for (int strip = 1; strip <= 2; strip++)
        {
            for (int i = 1; i <= 4; i++) Picture("cata_" + strip + "_" + i);
            for (int i = 1; i <= 10; i++) Picture("ele_" + strip + "_" + i);
        }
        foreach (string name in new[] { "Cal_ele_1", "Cal_ele_2", "Cal_ele_res", "Cal_ele_res2", "Cal_ele_res3" })
            Picture(name);
        Sound("wrong");
        Sound("right");
        Sound("tap");
        Add<Animator>(Obj("function_panel"));
    }

    /// <summary>The level editor: addEles fills the level list and appends what is typed to the
    /// level's files.</summary>
    static void AddEles()
    {
        GameObject canvas = Obj("Canvas");
        Add<addEles>(canvas);
        Add<Dropdown>(Obj("DropdownGQ", canvas));
        foreach (string name in new[] { "Text_gq_n", "hint", "Text_ele_n", "Text_cata_n", "Text_map_n", "Text_ele2_n", "Text_res_n", "Text_res2_n", "Text_res3_n", "Texthint", "Textexp" })
            Label(name, canvas);
        Add<Toggle>(Obj("Toggle", canvas));
        Sound("tap");
    }

    /// <summary>The old tutorial: pictures, dialogue, then thirteen guided steps, each shown by its
    /// overlay ZS1..ZS13; anim sets the animator's bools from the keys W, E and R.</summary>
    static void XsTut()
    {
        GameObject tut = Obj("XS");
        XS xs = Add<XS>(tut);
        xs.Dialog = Obj("Dialog", tut, false);
        Label("DLText", xs.Dialog);
        xs.face = Obj("face", tut, false);
        Picture("xs1", tut);
        Label("xs1T", tut);
        var steps = new GameObject[13];
        for (int i = 0; i < 13; i++) steps[i] = Obj("ZS" + (i + 1), tut, false);
        xs.ZS1 = steps[0]; xs.ZS2 = steps[1]; xs.ZS3 = steps[2]; xs.ZS4 = steps[3]; xs.ZS5 = steps[4];
        xs.ZS6 = steps[5]; xs.ZS7 = steps[6]; xs.ZS8 = steps[7]; xs.ZS9 = steps[8]; xs.ZS10 = steps[9];
        xs.ZS11 = steps[10]; xs.ZS12 = steps[11]; xs.ZS13 = steps[12];
        Sound("tap");
        GameObject role = Obj("anim");
        Add<Animator>(role);
        Add<anim>(role);
    }
}
