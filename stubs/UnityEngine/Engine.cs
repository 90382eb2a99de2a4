// A plain stand-in for the game engine's input, screen, time, application, GUI and debug services, which can't be had here.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public enum KeyCode { Space, Escape, LeftArrow, RightArrow, Alpha1, Alpha4 }

    public struct Touch {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public static class Input {
        public static bool GetKey(KeyCode key) { return Host.keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Host.keys.Contains(key) && !Host.lastKeys.Contains(key); }
        public static Touch[] touches { get { return Host.touches.ToArray(); } }
        public static int touchCount { get { return Host.touches.Count; } }
    }

    public static class Screen {
        public static int width = 800;
        public static int height = 480;
    }

    public static class Time {
        /// <summary>
        /// Both are fixed at a sixtieth of a second here, whereas Unity measures deltaTime every
        /// frame.
        /// </summary>
        public static float deltaTime = 1f / 60;
        public static float fixedDeltaTime = 1f / 60;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application {
        public static string dataPath = "Assets";
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) { Host.levelRequested = name; }
        public static void LoadLevel(int index) { Host.levelRequested = Host.sceneNames[index]; }
        public static void Quit() { Host.quit = true; }
    }

    /// <summary>Records each call for the host; a button is pressed when the host clicked inside it in this frame.</summary>
    public static class GUI {
        public class Call {
            public string kind;
            public Rect position;
            public string text;
            public Texture image;
            public Rect texCoords;
        }

        static Call Record(string kind, Rect position, string text, Texture image, Rect texCoords) {
            Call call = new Call { kind = kind, position = position, text = text, image = image, texCoords = texCoords };
            Host.guiCalls.Add(call);
            return call;
        }

        public static void Box(Rect position, string text) { Record("Box", position, text, null, new Rect()); }
        public static void Label(Rect position, string text) { Record("Label", position, text, null, new Rect()); }

        public static bool Button(Rect position, string text) {
            Record("Button", position, text, null, new Rect());
            return Host.click.HasValue && position.Contains(Host.click.Value);
        }

        public static void DrawTexture(Rect position, Texture image) { Record("DrawTexture", position, null, image, new Rect(0, 0, 1, 1)); }

        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) {
            Record("DrawTextureWithTexCoords", position, null, image, texCoords);
        }

        /// <summary>
        /// alphaBlend is ignored in this stub; Unity uses it to choose whether the texture is alpha
        /// blended.
        /// </summary>
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend) {
            DrawTextureWithTexCoords(position, image, texCoords);
        }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// These draw nothing in this stub, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    /// <summary>Draws nothing: the stand-in has no editor view.</summary>
    public static class Gizmos {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }
}
