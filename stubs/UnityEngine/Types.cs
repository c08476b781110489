// A stand-in of the Unity engine, written from what src/ calls: vectors, time, input, random numbers, 2D bodies,
// sprites, animators, sound, materials, scenes, UI and TextMeshPro. Sound and drawing are printed or recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public Vector2 normalized => Distance(this, zero) > 0 ? this / Distance(this, zero) : zero;

        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => $"({x:0.0}, {y:0.0})";
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        /// <summary>
        /// Prints only x and y with one decimal, unlike Unity's Vector3, whose text also shows z.
        /// </summary>
        public override string ToString() => $"({x:0.0}, {y:0.0})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 0.02 seconds a frame, unlike Unity, where it is the measured length of the last
        /// frame.
        /// </summary>
        public static float deltaTime => .02f;
    }

    public enum KeyCode
    {
        None,
        Space,
        H,
        J,
        K,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    public static class Input
    {
        public static bool anyKeyDown => Host.Down.Count > 0;

        public static bool GetKeyDown(KeyCode key) => Host.Down.Contains(key);

        public static bool GetKey(KeyCode key) => Host.Held.Contains(key);

        /// <summary>
        /// Only the arrow keys count, and any name other than "Horizontal" reads the vertical
        /// arrows. Unity instead reads the axes set up in the input manager and throws for a name
        /// that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.RightArrow, KeyCode.LeftArrow)
            : Axis(KeyCode.UpArrow, KeyCode.DownArrow);

        private static float Axis(KeyCode positive, KeyCode negative) => (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);
    }

    public static class Random
    {
        private static readonly System.Random Source = new System.Random();

        public static int Range(int min, int max) => Source.Next(min, max);

        public static float Range(float min, float max) => min + (float)Source.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        internal readonly Type Required;

        public RequireComponent(Type requiredComponent)
        {
            Required = requiredComponent;
        }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public Vector2 velocity;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            _parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            // The trigger stays true here, unlike Unity, where a transition that uses it resets
            // it.
            _parameters[name] = true;
        }

        public bool GetBool(string name) => _parameters.TryGetValue(name, out var value) && value;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
        public AudioClip clip;

        public void Play()
        {
            Console.WriteLine($"~ {clip.name} ~");
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();

        public void SetFloat(int nameID, float value)
        {
            _floats[nameID] = value;
        }

        public float GetFloat(int nameID) => _floats.GetValueOrDefault(nameID);
    }

    public static class Shader
    {
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    public class RenderTexture : Object
    {
        public Material drawnWith;
    }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
            dest.drawnWith = mat;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.SceneToLoad = sceneBuildIndex;
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = Host.ActiveScene };
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        private float _value;

        public float value
        {
            get => _value;
            set => _value = Mathf.Clamp(value, 0f, 1f);
        }
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
