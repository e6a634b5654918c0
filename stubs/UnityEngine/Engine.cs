// Stand-in for the Unity engine's Time, Random, Input, KeyCode, Debug and RequireComponent (Unity
// is not rebuilt here): only what the scripts call, and what the example sets in its frame.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        // The example runs one fixed step in each frame, so a frame lasts one step.
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime = 0.02f;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public enum KeyCode
    {
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
    }

    public static class Input
    {
        // The key that went down in this frame, set by the example's frame; null for none.
        public static KeyCode? keyDown;

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDown == key;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
