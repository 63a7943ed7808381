// Stand-in for the Unity engine (not Unity itself): the screen, textures, time and input.
// There is no renderer: each draw writes one line to the console, and that is the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        private Color[] m_Pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[width * height];
        }

        /// <summary>Pixels row by row, from the bottom row up.</summary>
        public void SetPixels(Color[] colors) => colors.CopyTo(m_Pixels, 0);
        public Color[] GetPixels() => (Color[])m_Pixels.Clone();
        /// <summary>Uploads the pixels to the graphics card; nothing to do here.</summary>
        public void Apply() { }
    }

    public class GUIStyle { }

    public static class GUI
    {
        public static void Box(Rect position, string text) =>
            Console.WriteLine($"GUI.Box {position} {text}");

        public static void Label(Rect position, string text, GUIStyle style) =>
            Console.WriteLine($"GUI.Label {position}\n{text}");

        /// <summary>Writes where the texture goes, its bottom-left pixel and a checksum of all its pixels.</summary>
        public static void DrawTexture(Rect position, Texture image)
        {
            Color[] pixels = ((Texture2D)image).GetPixels();
            uint sum = 0;
            foreach (Color c in pixels)
                sum = sum * 31 + (uint)(c.r * 255) * 16777619 + (uint)(c.g * 255) * 65599 + (uint)(c.b * 255) * 257 + (uint)(c.a * 255);
            Console.WriteLine($"GUI.DrawTexture {position} {image.width}x{image.height} {pixels[0]} #{sum:X8}");
        }
    }

    public static class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end, Color color) =>
            Console.WriteLine($"Debug.DrawLine {start} -> {end} {color}");
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static float timeScale = 1.0f;
    }

    public enum KeyCode { B }

    /// <summary>The host sets the axes and the keys that went down this frame.</summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }
}
