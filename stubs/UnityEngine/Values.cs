// Stand-in for Unity's value types and static services (vectors, colours, Random, Time, Screen, Input,
// Debug, Application): plain C#, with the input state and the platform set by the host.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime => EngineHost.Step;

        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        // A phone held upright.
        public static int width => 1080;
    }

    public enum KeyCode
    {
        None,
        S
    }

    public static class Input
    {
        /// <summary>Set by the host: the key pressed this frame, the finger (mouse button 0) and where it is.</summary>
        public static KeyCode keyPressed;
        public static bool mouseHeld;
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == keyPressed;

        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;

        internal static void EndFrame() => keyPressed = KeyCode.None;

        internal static void Reset()
        {
            keyPressed = KeyCode.None;
            mouseHeld = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[log] " + message);

        public static void LogError(object message) => Console.WriteLine("[error] " + message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        IPhonePlayer
    }

    public static class Application
    {
        /// <summary>The stand-in plays the game's only device target unless the host says otherwise.</summary>
        public static RuntimePlatform platform = RuntimePlatform.IPhonePlayer;
    }
}
