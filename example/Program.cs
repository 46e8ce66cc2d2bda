// The start: builds the scene, loads it, runs the frame loop and reads typed commands, one a line,
// from the keyboard or a piped file. Options: --prefs FILE (saved progress), --log FILE (the
// scripts' debug log), --seed N (random letters and photos).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "picture-quiz");
        string prefs = Path.Combine(folder, "prefs.json");
        string log = Path.Combine(folder, "game.log");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs")
                prefs = args[i + 1];
            else if (args[i] == "--log")
                log = args[i + 1];
            else if (args[i] == "--seed")
                UnityEngine.Random.InitState(int.Parse(args[i + 1]));
        }

        PlayerPrefs.Load(prefs);
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(log)));
        using (StreamWriter debugLog = new StreamWriter(log, false) { AutoFlush = true })
        {
            Debug.log = debugLog;
            Player player = new Player(new GameScene(), Console.Out);
            player.Start();
            bool typing = !Console.IsInputRedirected;
            if (typing)
                Console.WriteLine("commands: " + Player.Commands);
            string line;
            while ((typing ? Prompt() : true) && (line = Console.ReadLine()) != null)
            {
                if (!typing)
                    Console.WriteLine("> " + line);
                if (!player.Execute(line))
                    break;
            }
        }
        return 0;
    }

    private static bool Prompt()
    {
        Console.Write("> ");
        return true;
    }
}
