// The host's input side: typed commands turned into frames, keys, touches, taps on buttons and contacts.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns each typed line into host actions: the first word picks the command and the rest are its
/// arguments. Most commands end by stepping the host one or more frames so the game sees the input.
/// Seconds, Key and Shown parse arguments and look up objects for Run, and Show prints the
/// on-screen texts and the game's counters. Run returns false on quit, or once the host reports a
/// quit request after any command.
/// </summary>
public static class Commands {
    /// <summary>Runs one command line; false once the game should end.</summary>
    public static bool Run(string line) {
        // Empty entries are dropped, so repeated spaces are harmless and a blank line gives no
        // words. Arguments are read by index, so a command typed without its argument throws.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        switch (w[0]) {
            case "wait":
                Host.Run(Seconds(w[1]));
                break;
            case "key":
                Input.PressKey(Key(w[1]));
                Host.Frame();
                break;
            case "hold":
                // The key is marked held before it is pressed, and it is released only after the
                // given seconds have run, so the held state covers the whole wait.
                Input.HoldKey(Key(w[1]), true);
                Input.PressKey(Key(w[1]));
                Host.Run(Seconds(w[2]));
                Input.HoldKey(Key(w[1]), false);
                break;
            case "tap":
                Input.AddTouch(new Touch { phase = TouchPhase.Began, position = new Vector2(300, 500) });
                Host.Frame();
                break;
            case "drag":
                // Seconds only parses a float here: for drag the argument is a horizontal offset,
                // not a time.
                float dx = Seconds(w[1]);
                // Three touches, one frame each: it begins at x 300, moves to 300 + dx and ends
                // there, all at y 500. For example, drag 100 ends at x 400.
                foreach (var (phase, x) in new[] { (TouchPhase.Began, 300f), (TouchPhase.Moved, 300 + dx), (TouchPhase.Ended, 300 + dx) }) {
                    Input.AddTouch(new Touch { phase = phase, position = new Vector2(x, 500) });
                    Host.Frame();
                }
                break;
            case "click":
                GameObject button = Shown(w[1]);
                // Shown has already reported a missing object, so only a found button that
                // Host.Click turns down is reported here.
                if (button != null && !Host.Click(button)) Host.Output(w[1] + " is hidden or not interactable");
                break;
            case "hit":
                // Contact needs both the named object and the object tagged Player; if either is
                // missing, it is reported instead of touched.
                GameObject other = Shown(w[1]), player = Host.Objects.FirstOrDefault(g => g.CompareTag("Player"));
                if (other != null && player == null) Host.Output("the Player is not on screen");
                else if (other != null) Host.Contact(player, other);
                break;
            case "focus":
                Host.Focus(w[1] == "on");
                break;
            case "pause":
                Host.Pause(w[1] == "on");
                break;
            case "show":
                Show();
                break;
            case "quit":
                return false;
            default:
                Host.Output("unknown command: " + w[0]);
                break;
        }
        // A command that made the host request a quit ends the input loop as well.
        return !Host.quitRequested;
    }

    /// <summary>
    /// The invariant culture keeps the dot as the decimal separator whatever the machine's locale.
    /// </summary>
    static float Seconds(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// The parse ignores case, so space and Space give the same key; an unknown name throws.
    /// </summary>
    static KeyCode Key(string name) => (KeyCode) Enum.Parse(typeof(KeyCode), name, true);

    static GameObject Shown(string name) {
        GameObject go = Host.Find(name);
        if (go == null) Host.Output(name + " is not on screen");
        return go;
    }

    /// <summary>Each text on screen (active, not scaled to nothing), then the game's state.</summary>
    public static void Show() {
        // Objects scaled to zero on x are skipped, as the splash tiles, the complete text and the
        // pause button are when they start.
        foreach (GameObject go in Host.Objects.Where(g => g.transform.lossyScale.x != 0)) {
            // Takes the first text found among UI Text, TextMesh and TextMeshPro on the object.
            string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMesh>()?.text ?? go.GetComponent<TextMeshPro>()?.text;
            if (!string.IsNullOrEmpty(text)) Host.Output(go.name + ": " + text.Replace("\n", " | "));
        }
        GameController gc = GameController.gc;
        // The counters print only when a GameController exists, so the splash scene shows texts
        // alone.
        if (gc != null)
            Host.Output($"world {ChangeWorld.change.worldIndex}, lives {GameMaster.life}, stars {GameMaster.collectedStars}, " +
                $"keys {GameMaster.collectedKeys}, score {gc.score}, gameover {gc.gameover}, pause {gc.pause}, time scale {Time.timeScale}");
    }
}
