using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's scenes on a fresh persistent data folder.</summary>
public abstract class Play : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter Output = new StringWriter();
    protected Host Host;

    protected Play()
    {
        GlobleV.tut = GlobleV.replay = GlobleV.goto_ques = false;
        GlobleV.LevelName = "LEVEL_HAPPARA_IND";
        GlobleV.AreaNum = 0;
        Screen.width = 1920;
        Screen.height = 1080;
    }

    public void Dispose()
    {
        Directory.Delete(Data, true);
    }

    /// <summary>Starts the example at scene, as `dotnet run --project example -- scene` does.</summary>
    protected void Start(string scene, string assets = null)
    {
        Host = new Host(Data, assets, Output);
        Host.Start(scene);
    }

    /// <summary>Types commands into the example, as a player would.</summary>
    protected void Run(params string[] commands)
    {
        foreach (string c in commands) Host.Execute(c);
    }

    protected static T At<T>(string path) { return Host.At(path).GetComponent<T>(); }
    protected static string TextAt(string path) { return At<Text>(path).text; }
    protected static string SpriteAt(string path) { Sprite s = At<Image>(path).overrideSprite; return s ? s.name : null; }
    protected static bool Shown(string path) { return Host.At(path).activeInHierarchy; }

    protected static NewCoreEngine Core { get { return GameObject.Find("Main Camera").GetComponent<NewCoreEngine>(); } }

    /// <summary>From a fresh save: the title, Continue, and the loading screen into the tutorial level.</summary>
    protected void EnterTutorial()
    {
        Start("title");
        Run("call TitleMenu ButtonEven firstGO", "frames 101");
    }

    /// <summary>Back to the title and into the level that the config names.</summary>
    protected void EnterAgain()
    {
        Run("load title", "call TitleMenu ButtonEven loadGameLevel new_core", "frames 101");
    }

    /// <summary>The path of the child of content whose ClickIconClass names name.</summary>
    protected static string Item(string content, string name)
    {
        Transform t = Host.At(content).transform;
        int i = Enumerable.Range(0, t.childCount).First(k => t.GetChild(k).GetComponent<ClickIconClass>().Name == name);
        return content + "/" + t.GetChild(i).name + "#" + (i + 1);
    }

    /// <summary>Clicks the element's category on one side, then the element.</summary>
    protected void Pick(string element, bool left)
    {
        string side = left ? "Left" : "Right";
        string cata = Core.AllEle.First(e => e.name == element).cata;
        Run("call " + Item("CataScrollView" + side + "/Viewport/Content", cata) + " ClickIconClass getEle");
        Run("call " + Item("EleScrollView" + side + "/Viewport/Content", element) + " ClickIconClass selectELE");
    }

    protected void Combine(string a, string b)
    {
        Pick(a, true);
        Pick(b, false);
        Run("call \"Main Camera\" NewCoreEngine EquButtonClick");
    }

    /// <summary>Combines a pair that gives something new and closes the result panel.</summary>
    protected void Discover(string a, string b)
    {
        Combine(a, b);
        Run("call animePanel COM_Back newOnClick");
    }

    /// <summary>What the last commands printed, and empties it.</summary>
    protected string Printed()
    {
        string s = Output.ToString();
        Output.GetStringBuilder().Clear();
        return s;
    }

    /// <summary>A player's config made before the game starts.</summary>
    protected void WriteConfig(string lang, int points)
    {
        Directory.CreateDirectory(Data);
        File.WriteAllText(Path.Combine(Data, "config.xml"), "<Config><Language lang=\"" + lang + "\" /><Point>" + points
            + "</Point><CurrLevel>0</CurrLevel><IDcode>ID</IDcode></Config>");
    }

    protected XElement Save(string file) { return XElement.Load(Path.Combine(Data, file)); }

    protected XElement LevelSave(string level)
    {
        return Save("Level_List_SAVE.xml").Elements("level").Single(l => (string)l.Attribute("name") == level);
    }

    /// <summary>A copy of StreamingAssets for the tests that change the game's data.</summary>
    protected string CopyAssets()
    {
        string from = Path.Combine(Host.Root, "StreamingAssets");
        string to = Path.Combine(Data, "assets");
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, f));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(f, target);
        }
        return to;
    }
}
