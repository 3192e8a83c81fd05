/*
 * Checks the title scene's first start, which writes a default config and a level-list save. It
 * then starts again from a copied levelList.xml with one level added. That restart must append the
 * new level to the old save and keep what the first save recorded.
 */
using System.IO;
using System.Linq;
using Xunit;

public class TitleTests : Play
{
    [Fact]
    public void StartMakesTheSavesAndAppendsNewLevelsToAnOldSave()
    {
        // On a fresh data folder the config gets SimChi, 0 points and a non-empty ID code, and the
        // tutorial flag is set.
        Start("title");
        Assert.Equal("点击继续", TextAt("TitleMenu/ContinueText"));
        var config = Save("config.xml");
        Assert.Equal("SimChi", (string)config.Element("Language").Attribute("lang"));
        Assert.Equal("0", config.Element("Point").Value);
        Assert.NotEmpty(config.Element("IDcode").Value);
        Assert.True(GlobleV.tut);
        Assert.Equal(new[] { "FIRST", "LEVEL_TUTORIAL", "LEVEL_HAPPARA_IND" },
            Save("Level_List_SAVE.xml").Elements("level").Select(l => (string)l.Attribute("name")));
        // Of the three levels, only the tutorial starts unlocked.
        Assert.Equal("true", LevelSave("LEVEL_TUTORIAL").Element("is_unlock").Value);
        Assert.Equal("false", LevelSave("LEVEL_HAPPARA_IND").Element("is_unlock").Value);

        // Marks FIRST as questioned in the save so the restart can show that old entries survive.
        GlobalLevelInfo.saveLIC["FIRST"].questioned = true;
        DataSavingManager.updateLevelInfo(GlobalLevelInfo.saveLIC["FIRST"]);
        string assets = CopyAssets();
        string list = Path.Combine(assets, "levelList.xml");
        // Adds LEVEL_NEW before the closing root tag of the copied list.
        File.WriteAllText(list, File.ReadAllText(list).Replace("</WholeGame>", "<level name=\"LEVEL_NEW\" /></WholeGame>"));
        Start("title", assets);
        Assert.Equal(new[] { "FIRST", "LEVEL_TUTORIAL", "LEVEL_HAPPARA_IND", "LEVEL_NEW" },
            Save("Level_List_SAVE.xml").Elements("level").Select(l => (string)l.Attribute("name")));
        Assert.Equal("true", LevelSave("FIRST").Element("questioned").Value);
        // The appended level starts unlocked.
        Assert.Equal("true", LevelSave("LEVEL_NEW").Element("is_unlock").Value);
    }
}
