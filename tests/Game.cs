using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene and a reset GlobalCode.</summary>
public abstract class Game {
    protected Game() {
        Host.Reset();
        GlobalCode.Clear();
        GlobalCode.sounds.Clear();
        GlobalCode.Reset();
        GlobalCode.levelLoad = string.Empty;
        GlobalCode.EditorMode = false;
        GlobalCode.objectShift = 0;
        GlobalCode.objectsFile = null;
        GlobalCode.LevelCollide = null;
    }

    protected static void Frames(int n) {
        for (int i = 0; i < n; i++) Host.Frame();
    }

    protected static void Touch(float x, float y) {
        Host.touches.Clear();
        Host.touches.Add(new Touch { fingerId = 1, position = new Vector2(x, Screen.height - y) });
    }
}
