/*
 * Drives XMLReader and the save_test scene's DataSavingManager through the Play host, then checks
 * what they write and read back. Each test first starts the title scene, some of them with
 * CopyAssets. Steps are then given to Run as strings: loading a scene, typing into an InputField,
 * or calling a named method of a script on a scene object. XMLReader is also called directly.
 * Results are read from the saved XML through Save, and from the scene through At, Shown and
 * SpriteAt.
 */
using System.IO;
using System.Linq;
using UnityEngine.UI;
using Xunit;

/// <summary>The data calls: XMLReader on a copy of StreamingAssets, and the save_test
/// scene's DataSavingManager.</summary>
public class DataTests : Play
{
    /// <summary>
    /// Prefix of a Run step that calls a method of the DataSavingManager on the SaveTest object;
    /// the method name and any argument follow it, as in Mgr + "createSaveXML GAY".
    /// </summary>
    const string Mgr = "call SaveTest DataSavingManager ";

    static string[] Texts(string tag)
    {
        return XMLReader.readLangContentXml(tag, "LEVEL_TUTORIAL").Cast<string>().ToArray();
    }

    static string[] AllTexts()
    {
        // Joins each tag's name and its four texts with "|", so that a check can drop one tag's
        // row by a prefix such as "STONE|".
        return XMLReader.readLangTagXml("LEVEL_TUTORIAL").Select(t => string.Join("|", t.TagName, t.SimChi, t.TraChi, t.Nip, t.Eng)).ToArray();
    }

    static string[] Options()
    {
        return At<Dropdown>("Dropdown").options.Select(o => o.text).ToArray();
    }

    string[] Saved()
    {
        return Save("GAY_SAVE.xml").Elements("SaveElment").Select(e => (string)e.Attribute("name")).ToArray();
    }

    [Fact]
    public void XmlReaderListsLevelsTagsAndElementsAndRewritesTextsAndFormulas()
    {
        Start("title", CopyAssets());
        Assert.Equal(new[] { "LEVEL_TUTORIAL", "LEVEL_HAPPARA_IND" }, XMLReader.readLevelXml().Cast<string>());
        string[] tags = XMLReader.readLangXml("LEVEL_TUTORIAL").Cast<string>().ToArray();
        Assert.Equal(new[] { "WATER", "EARTH", "STONE", "WOOD", "MUD" }, tags.Take(5));
        Assert.Equal(66, tags.Length);
        Assert.Equal(new[] { "石头", "石頭", "石", "Stone" }, Texts("STONE"));

        string[] before = AllTexts();
        XMLReader.ChangeLangXml("LEVEL_TUTORIAL", "STONE", "岩石", "岩石頭", "岩", "Rock");
        LanguageTagClass stone = XMLReader.readLangTagXml("LEVEL_TUTORIAL").Single(t => t.TagName == "STONE");
        Assert.Equal(("岩石", "岩石頭", "岩", "Rock"), (stone.SimChi, stone.TraChi, stone.Nip, stone.Eng));
        // Only STONE changes: every other row keeps its texts and its place.
        Assert.Equal(before.Where(t => !t.StartsWith("STONE|")), AllTexts().Where(t => !t.StartsWith("STONE|")));

        Assert.Equal(new[] { "WATER", "EARTH", "STONE", "WOOD", "MUD", "AXE", "SAND", "FIRE", "PLANK", "ASH", "SEED" },
            XMLReader.readFormEleXml("LEVEL_TUTORIAL").Cast<string>());
        XMLReader.SaveFormulaXml("LEVEL_TUTORIAL", "MUD", "FIRE", "STONE");
        var forms = XMLReader.readLevelFormXml("LEVEL_TUTORIAL");
        // Eight formulas now, counting the one just added as the last entry, so the level held
        // seven before.
        Assert.Equal(8, forms.Count);
        FormulaClass added = forms.Last();
        // Quote and hint are built from the names: MUD, FIRE and STONE give QUOTE_MUD_PLUS_FIRE
        // and HINT_MUD_PLUS_FIRE_IS_STONE.
        Assert.Equal(("MUD", "FIRE", "STONE", "QUOTE_MUD_PLUS_FIRE", "HINT_MUD_PLUS_FIRE_IS_STONE"),
            (added.input_one, added.input_two, added.output, added.quote, added.hint));

        XMLReader.deleteFile("Level_List_SAVE.xml");
        Assert.False(File.Exists(Path.Combine(Data, "Level_List_SAVE.xml")));
    }

    [Fact]
    public void SaveTestSavesTheTypedNameAndLoadsTheSavedNamesIntoTheDropdown()
    {
        Start("title");
        Run("load save_test", Mgr + "createSaveXML GAY");
        Assert.Equal(new[] { "WATER", "EARTH" }, Saved());
        Run("type InputField FIRE", Mgr + "save_click", Mgr + "load_click");
        Assert.Equal(new[] { "WATER", "EARTH", "FIRE" }, Saved());
        // load_click fills the Dropdown with the saved names.
        Assert.Equal(new[] { "WATER", "EARTH", "FIRE" }, Options());
        // Running load_click again still leaves three options, not six, so it replaces the list
        // instead of adding to it.
        Run(Mgr + "load_click");
        Assert.Equal(new[] { "WATER", "EARTH", "FIRE" }, Options());
    }

    [Fact]
    public void AnUnknownTagHasNoTextsAndChangingItChangesNothing()
    {
        Start("title", CopyAssets());
        string[] before = AllTexts();
        Assert.Empty(Texts("NO_SUCH_TAG"));
        XMLReader.ChangeLangXml("LEVEL_TUTORIAL", "NO_SUCH_TAG", "a", "b", "c", "d");
        Assert.Equal(before, AllTexts());
    }

    [Fact]
    public void ASavedFormulaIsPlayedInTheLevel()
    {
        Start("title", CopyAssets());
        XMLReader.SaveFormulaXml("LEVEL_TUTORIAL", "WATER", "WOOD", "SEED");
        Run("call TitleMenu ButtonEven firstGO", "frames 101");
        Combine("WATER", "WOOD");
        Assert.True(Shown("animePanel"));
        Assert.Equal("SEED", SpriteAt("animePanel/anime_res_1_over"));
        Assert.Contains("HINT_WATER_PLUS_WOOD_IS_SEED", Save("LEVEL_TUTORIAL_SAVE.xml").Elements("SaveFormula").Select(e => (string)e.Attribute("name")));
    }

    [Fact]
    public void AnExistingSaveIsKeptUntilDeletedAndDeletingAMissingFileIsHarmless()
    {
        Start("title");
        // The second createSaveXML finds the file and keeps it, so FIRE stays.
        Run("load save_test", Mgr + "createSaveXML GAY", "type InputField FIRE", Mgr + "save_click", Mgr + "createSaveXML GAY");
        Assert.Equal(new[] { "WATER", "EARTH", "FIRE" }, Saved());
        XMLReader.deleteFile("GAY_SAVE.xml");
        XMLReader.deleteFile("GAY_SAVE.xml");
        // Once the file is gone, createSaveXML starts it again with only WATER and EARTH.
        Run(Mgr + "createSaveXML GAY", Mgr + "load_click");
        Assert.Equal(new[] { "WATER", "EARTH" }, Options());
        Assert.DoesNotContain("Exception", Printed());
    }
}
