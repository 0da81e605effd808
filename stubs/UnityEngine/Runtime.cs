// Stand-in for the Unity engine, not the engine itself: time, input state, camera, rendering,
// sound and physics parts, the console and the application. Nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
    }

    /// <summary>
    /// Input is state that the player's stand-in sets: keys pressed this frame (cleared after
    /// each frame), axis values, mouse buttons held and the mouse position.
    /// </summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<int> mouseButtons = new HashSet<int>();
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        public static bool GetMouseButton(int button) => mouseButtons.Contains(button);
    }

    public enum KeyCode
    {
        Alpha1 = 49,
        Alpha2 = 50
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    /// <summary>
    /// An orthographic camera; main is the first camera in the scene.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public static Camera main => FindObjectOfType<Camera>();

        public float aspect => (float)Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            return new Vector3(center.x + (position.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                center.y + (position.y / Screen.height * 2f - 1f) * orthographicSize, center.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            return new Vector3(((position.x - center.x) / (orthographicSize * aspect) + 1f) * 0.5f * Screen.width,
                ((position.y - center.y) / orthographicSize + 1f) * 0.5f * Screen.height, position.z - center.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
        public bool flipX;
    }

    /// <summary>
    /// A blank placeholder for art.
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// A blank placeholder for a sound.
    /// </summary>
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// There is no sound device: nothing plays, and a missing clip is accepted.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }
    }

    /// <summary>
    /// A box of the given size, scaled by the transform and centred on it, not turned with it.
    /// </summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1f, 1f);
        public bool isTrigger;

        public Bounds bounds => new Bounds(transform.position,
            new Vector3(size.x * Mathf.Abs(transform.localScale.x), size.y * Mathf.Abs(transform.localScale.y), 0f));
    }

    public enum ForceMode2D
    {
        Force
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        internal Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            this.force += force;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static bool CanStreamedLevelBeLoaded(string levelName) => Engine.scenes.ContainsKey(levelName);

        public static void Quit()
        {
            Engine.quit = true;
        }
    }
}
