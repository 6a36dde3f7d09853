using System.Collections.Generic;
using System.IO;
using System.Linq;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The game's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does (its scenes, its commands), in a fresh data folder unless
/// one is given, and keeps what it prints.
/// </summary>
public sealed class Game {
    public readonly List<string> Out = new List<string>();
    public readonly string Data;

    public Game(int scene = 1, SystemLanguage language = SystemLanguage.English, string data = null) {
        Host.Reset();
        Host.Output = Out.Add;
        IAPButton.answerPaid = false;
        // What lives only for one run of the program starts again.
        GameMaster.promoCount = GameMaster.dieCycle = 0;
        GameMaster.gamePlayTimer = 0;
        Application.systemLanguage = language;
        Data = data ?? Directory.CreateTempSubdirectory("jumper").FullName;
        Application.persistentDataPath = Data;
        // Scene 0 sets the language; a test that starts at scene 1 gets English.
        LanguageManager.Instance.ChangeLanguage("en");
        LanguageManager.Instance.defaultLanguage = "en";
        Scenes.Register();
        Host.LoadScene(scene);
        Host.Frame();
    }

    public void Do(params string[] commands) {
        foreach (string c in commands) Commands.Run(c);
    }

    public GameObject Find(string path) => Host.Find(path);

    public T Get<T>(string path) => Host.Find(path).GetComponent<T>();

    /// <summary>The text on a live object, whichever text component it has.</summary>
    public string Text(string path) {
        GameObject go = Host.Find(path);
        return go.GetComponent<Text>()?.text ?? go.GetComponent<TextMesh>()?.text ?? go.GetComponent<TextMeshPro>()?.text;
    }

    public bool Printed(string part) => Out.Any(l => l.Contains(part));

    /// <summary>No script threw along the way.</summary>
    public void NoErrors() => Assert.Empty(Host.errors);
}
