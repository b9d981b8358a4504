// Stands in for the Unity engine, which is not rebuilt: its value types, static services, input,
// saved preferences, physics queries, camera, sound and attributes, as far as the scripts use them.
// With no screen or speaker, what would be seen or heard is handed to the host through Engine.Report.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float sqrMagnitude => x * x + y * y + z * z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a - b).sqrMagnitude);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta || distance == 0 ? target : current + (target - current) * (maxDistanceDelta / distance);
        }

        public void Normalize()
        {
            float length = (float)Math.Sqrt(sqrMagnitude);
            this = length > 1e-5f ? this * (1 / length) : zero;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Round(float f) => (float)Math.Round(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random Source = new System.Random();

        /// <summary>An int from min up to, not including, max.</summary>
        public static int Range(int min, int max) => max > min ? Source.Next(min, max) : min;

        /// <summary>
        /// Can give min but never max; Unity's float Range includes both ends.
        /// </summary>
        public static float Range(float min, float max) => min + (float)Source.NextDouble() * (max - min);
    }

    /// <summary>Each frame lasts a fixed 0.02 s, scaled by timeScale.</summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => 0.02f * timeScale;
        internal static float time;
    }

    public enum KeyCode { Space = 32, Escape = 27, A = 97, C = 99, D = 100, Mouse0 = 323 }

    /// <summary>The host presses and releases keys; a key is down only in the first frame it is held.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>(), Down = new HashSet<KeyCode>();

        public static Vector3 acceleration { get; set; }

        public static bool GetKey(KeyCode key) => Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
        public static bool GetMouseButtonDown(int button) => Down.Contains(KeyCode.Mouse0 + button);

        public static void Press(KeyCode key) { Held.Add(key); Down.Add(key); }
        public static void Release(KeyCode key) => Held.Remove(key);

        internal static void EndFrame() => Down.Clear();
        internal static void Reset() { Held.Clear(); Down.Clear(); acceleration = Vector3.zero; }
    }

    /// <summary>Kept in memory for as long as the program runs; an unset key reads 0.</summary>
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> Saved = new SortedDictionary<string, object>();

        public static IEnumerable<KeyValuePair<string, object>> All => Saved;

        public static int GetInt(string key) => Saved.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => Saved.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static void SetInt(string key, int value) => Saved[key] = value;
        public static void SetFloat(string key, float value) => Saved[key] = value;
        public static bool HasKey(string key) => Saved.ContainsKey(key);
        public static void DeleteAll() => Saved.Clear();
    }

    public static class Physics
    {
        /// <summary>The active colliders on the mask's layers whose centre lies within radius.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Engine.Objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0 && Vector3.Distance(o.transform.position, position) <= radius)
                .Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToArray();
    }

    public static class LayerMask
    {
        static readonly string[] Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Coins" };

        public static int NameToLayer(string layerName) => Array.IndexOf(Names, layerName);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9;

        public static Camera main => Engine.Objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Heard only while the listener is not paused.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (!AudioListener.pause) Engine.Report("sound: " + clip?.name);
        }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Any name is reported and nothing is returned; Unity plays only a clip the component
        /// holds and returns whether it did.
        /// </summary>
        public void Play(string animation) => Engine.Report($"animation: {gameObject.name} {animation}");
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Report("quit");
            Engine.HasQuit = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
