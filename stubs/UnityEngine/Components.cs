// Stand-in for the game engine's device and scene components: Camera, Screen, Input, Handheld,
// ScreenCapture, Animator (records what is played and set; no clips run), ParticleSystem,
// MeshRenderer and Material, SpriteRenderer, BoxCollider2D, AudioSource (no sound output) and the
// sprite atlas. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// This stub returns the first active, enabled Camera of any kind; in Unity, Camera.main is
        /// the first enabled camera tagged MainCamera, or null if none has that tag.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Only an unrotated orthographic camera is modelled, and position.z is ignored; in Unity
        /// the point lies position.z in front of the camera, so its z differs from the camera's.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float y = (position.y / Screen.height * 2 - 1) * orthographicSize;
            float x = (position.x / Screen.width * 2 - 1) * orthographicSize * aspect;
            return new Vector3(transform.position.x + x, transform.position.y + y, transform.position.z);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static int sleepTimeout { get; set; }

        /// <summary>A new screen size; each active UI behaviour hears OnRectTransformDimensionsChange.</summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            foreach (GameObject go in EngineLoop.AllGameObjects().Where(g => g.activeInHierarchy).ToList())
                foreach (EventSystems.UIBehaviour ui in go.components.OfType<EventSystems.UIBehaviour>().ToList())
                    if (ui.awoken) EngineLoop.Send(ui, "OnRectTransformDimensionsChange");
        }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>For the program that plays the engine's part: a key held down for the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        /// <summary>For the program that plays the engine's part: a touch for the next frame.</summary>
        public static void Touch(Vector3 position)
        {
            mouseDown = true;
            mousePosition = position;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = false;
        }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
    }

    public static class Handheld
    {
        public static void Vibrate() { Console.WriteLine("[device] vibrate"); }
    }

    public static class ScreenCapture
    {
        static readonly byte[] blankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        /// <summary>Writes a blank image: nothing is rendered. A relative name goes to persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, blankPng);
            Console.WriteLine("[device] screenshot " + path);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;

        /// <summary>The last state played.</summary>
        public string state { get; private set; }

        /// <summary>For the program that plays the engine's part: each state played, as it is played.</summary>
        public static event Action<Animator, string> played;

        public void Play(string stateName)
        {
            state = stateName;
            played?.Invoke(this, stateName);
        }

        /// <summary>
        /// A trigger stays set here until ResetTrigger; in Unity a transition that uses it also
        /// clears it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Texture mainTexture;

        public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }
        public void SetColor(string name, Color value) { colors[name] = value; }
    }

    public class MeshRenderer : Behaviour
    {
        Material shared;
        /// <summary>
        /// This stub returns the shared material itself; in Unity the first read of material makes
        /// a copy for this renderer, so changes leave sharedMaterial alone.
        /// </summary>
        public Material material => sharedMaterial;
        public Material sharedMaterial => shared = shared ?? new Material();
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly List<Sprite> sprites;
        public SpriteAtlas(params Sprite[] sprites) { this.sprites = sprites.ToList(); }

        public Sprite GetSprite(string name) { return sprites.FirstOrDefault(s => s.name == name); }
    }
}
