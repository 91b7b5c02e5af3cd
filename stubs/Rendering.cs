// Stand-in for the engine API: cameras, materials, sprites, particles, animators and render
// settings, written for this project's scripts. Nothing is rendered or played; each keeps what
// it was told so the host can read it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public RenderTexture targetTexture { get; set; }

        // The first active, enabled camera whose object is tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Runtime.Objects)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy)
                        continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (!(cam is null) && cam.enabled)
                        return cam;
                }
                return null;
            }
        }

        // An orthographic camera looking straight down.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(
                cam.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                cam.y - position.z,
                cam.z + (position.y / Screen.height - 0.5f) * 2f * orthographicSize);
        }
    }

    public class Shader : Object
    {
        public Shader(string name)
        {
            this.name = name;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            return colors.TryGetValue(name, out Color value) ? value : new Color(0f, 0f, 0f, 0f);
        }

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            return textures.TryGetValue(name, out Texture value) ? value : null;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class ParticleSystem : Component
    {
        // The sum of the Emit counts.
        public int emitted { get; private set; }

        public void Emit(int count)
        {
            emitted += count;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> boolValues = new Dictionary<string, bool>();
        private readonly List<string> triggerNames = new List<string>();

        // The state and time of the last Play.
        public string state { get; private set; }

        public float normalizedTime { get; private set; }

        public float speed { get; set; } = 1f;

        public IReadOnlyDictionary<string, bool> bools
        {
            get { return boolValues; }
        }

        // Every SetTrigger, in order.
        public IReadOnlyList<string> triggers
        {
            get { return triggerNames; }
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            // The layer argument is ignored and no state machine runs; Play only stores the name
            // and time.
            state = stateName;
            this.normalizedTime = normalizedTime;
        }

        public void SetBool(string name, bool value)
        {
            boolValues[name] = value;
        }

        public bool GetBool(string name)
        {
            return boolValues.TryGetValue(name, out bool value) && value;
        }

        public void SetTrigger(string name)
        {
            // Triggers are appended and never consumed or reset, unlike Unity, where a trigger
            // clears once a transition uses it.
            triggerNames.Add(name);
        }
    }

    public static class QualitySettings
    {
        private static int level;

        public static int vSyncCount { get; set; }

        public static int masterTextureLimit { get; set; }

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            level = index;
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
    }
}
