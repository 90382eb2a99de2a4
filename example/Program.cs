// The engine's part: opens scene 0, runs frames with the steps given on the command line and prints what the game shows.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

Scenes.Setup(Path.GetFullPath("Assets"));
Host.Open(Host.sceneNames[0]);
Frame();
Show();
foreach (string step in args) {
    if (Host.quit) break;
    string[] parts = step.Split(':');
    int count = parts.Length > 1 ? int.Parse(parts[1]) : 1;
    if (parts[0] == "wait") {
        for (int i = 0; i < count && !Host.quit; i++) Frame();
    }
    else if (Enum.TryParse(parts[0], out KeyCode key)) {
        Host.keys.Add(key);
        for (int i = 0; i < count && !Host.quit; i++) Frame();
        Host.keys.Remove(key);
        if (!Host.quit) Frame();
    }
    else {
        for (int i = 0; i < 600 && !Host.quit; i++) {
            GUI.Call button = Host.guiCalls.FirstOrDefault(c => c.kind == "Button" && c.text == step);
            if (button != null) Host.click = button.position.center;
            Frame();
            if (button != null) break;
        }
    }
    Show();
}
return 0;

// One frame, and one more when it opened another scene, so that the new scene has drawn.
static void Frame() {
    string level = Host.level;
    Host.Frame();
    if (Host.level != level && !Host.quit) Host.Frame();
}

static void Show() {
    var parts = Host.guiCalls.Where(c => !string.IsNullOrEmpty(c.text)).Select(c => c.text).Prepend(Host.level).ToList();
    parts.Add("lives " + GlobalCode.Lives + " coins " + GlobalCode.Coins + " stars " + GlobalCode.Stars);
    string line = string.Join(" | ", parts);
    GameObject player = GameObject.Find("PLayer");
    if (player != null) line += " | player " + player.transform.position;
    Console.WriteLine(Host.quit ? line + " | quit" : line);
}
