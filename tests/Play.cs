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

    /// <summary>What the last commands printed, and empties it.</summary>
    protected string Printed()
    {
        string s = Output.ToString();
        Output.GetStringBuilder().Clear();
        return s;
    }

    protected XElement Save(string file) { return XElement.Load(Path.Combine(Data, file)); }

    protected XElement LevelSave(string level)
    {
        return Save("Level_List_SAVE.xml").Elements("level").Single(l => (string)l.Attribute("name") == level);
    }

    /// <summary>A copy of StreamingAssets for the tests that change the game's data.</summary>
    protected string CopyAssets()
    {
        string from = Application.streamingAssetsPath ?? Path.Combine(Root, "StreamingAssets");
        string to = Path.Combine(Data, "assets");
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, f));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(f, target);
        }
        return to;
    }

    static string Root
    {
        get
        {
            string root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "StreamingAssets"))) root = Path.GetDirectoryName(root);
            return root;
        }
    }
}
