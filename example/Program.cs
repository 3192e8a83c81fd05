using System;
using System.IO;

/// <summary>Starts the game at the title (or the scene named on the command line) and plays the
/// commands read from standard input, one a line.</summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string data = Environment.GetEnvironmentVariable("GAME_DATA");
        if (string.IsNullOrEmpty(data))
            data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".element-game");
        string[] screen = (Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "1920x1080").Split('x');
        UnityEngine.Screen.width = int.Parse(screen[0]);
        UnityEngine.Screen.height = int.Parse(screen[1]);
        var host = new Host(data, Environment.GetEnvironmentVariable("GAME_ASSETS"));
        host.Start(args.Length > 0 ? args[0] : "title");
        host.Run(Console.In, Console.IsInputRedirected);
    }
}
