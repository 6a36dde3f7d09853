// The start: sets what the device would tell the engine, loads scene 0, then runs typed commands.
using System;
using System.IO;
using UnityEngine;

public static class Program {
    public static void Main(string[] args) {
        Application.persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".jumper-game");
        for (int i = 0; i + 1 < args.Length; i += 2) {
            if (args[i] == "--language") Application.systemLanguage = Enum.Parse<SystemLanguage>(args[i + 1]);
            else if (args[i] == "--data") Application.persistentDataPath = Path.GetFullPath(args[i + 1]);
            else throw new ArgumentException("unknown option " + args[i]);
        }
        Scenes.Register();
        Host.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Run(line)) { }
    }
}
