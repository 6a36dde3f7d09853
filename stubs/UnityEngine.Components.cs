// Stand-in for the Unity engine: cameras, renderers, assets, particles, audio and 2D bodies, as plain
// state (no rendering, no sound, no physics simulation).
using System.Linq;

namespace UnityEngine {
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Material : Object {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source) {
            name = source.name;
            color = source.color;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Camera : Behaviour {
        public float orthographicSize = 5;
        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
    }

    /// <summary>Reading material gives this renderer its own copy of the shared material, as in Unity.</summary>
    public class Renderer : Component {
        [SerializeField] Material m_SharedMaterial;
        Material m_Instance;
        public Material sharedMaterial { get => m_SharedMaterial; set { m_SharedMaterial = value; m_Instance = null; } }
        public Material material {
            get => m_Instance ??= m_SharedMaterial == null ? new Material() : new Material(m_SharedMaterial);
            set => sharedMaterial = value;
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class TextMesh : Component {
        public string text = "";
        public Color color = Color.white;
    }

    public class ParticleSystem : Component {
        public bool isPlaying { get; private set; }
        public MinMaxGradient startColor;
        public MinMaxCurve startSize;
        public MainModule main => new MainModule(this);
        /// <summary>
        /// Play only sets isPlaying and ignores withChildren, unlike Unity, where it also plays
        /// child particle systems and emits particles.
        /// </summary>
        public void Play(bool withChildren = true) => isPlaying = true;
        public void Pause(bool withChildren = true) => isPlaying = false;
        public void Stop(bool withChildren = true) => isPlaying = false;

        public struct MainModule {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value; }
            public MinMaxCurve startSize { get => system.startSize; set => system.startSize = value; }
        }
        public struct MinMaxGradient {
            public Color colorMin, colorMax;
            public MinMaxGradient(Color min, Color max) { colorMin = min; colorMax = max; }
        }
        public struct MinMaxCurve {
            public float constantMin, constantMax;
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
        }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool mute, loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>The last clip started, for a host that wants to know what sounded.</summary>
        public AudioClip lastPlayed { get; private set; }
        /// <summary>
        /// isPlaying stays true until Pause or Stop, unlike Unity, where it turns false once a clip
        /// that does not loop has ended.
        /// </summary>
        public void Play() { isPlaying = true; lastPlayed = clip; }
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) => lastPlayed = oneShot;
    }
    public static class AudioListener {
        public static float volume = 1;
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    /// <summary>Holds a velocity that forces change; nothing moves the body (the host reports contacts).</summary>
    public class Rigidbody2D : Component {
        /// <summary>
        /// gravityScale is never read in this stub, unlike Unity, where gravity pulls a dynamic
        /// body by this factor.
        /// </summary>
        public float gravityScale = 1;
        [SerializeField] RigidbodyType2D m_BodyType;
        Vector2 m_Velocity;
        public Vector2 velocity { get => m_Velocity; set { if (m_BodyType != RigidbodyType2D.Static) m_Velocity = value; } }
        public RigidbodyType2D bodyType {
            get => m_BodyType;
            set { m_BodyType = value; if (value == RigidbodyType2D.Static) m_Velocity = Vector2.zero; }
        }
        public bool isKinematic { get => m_BodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        /// <summary>
        /// Mass is not modelled, so every body acts as mass 1, and Force mode changes velocity at
        /// once scaled by Time.deltaTime; Unity divides by mass and applies forces in the next
        /// physics step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
            if (m_BodyType == RigidbodyType2D.Dynamic)
                m_Velocity += force * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
        }
        public void AddRelativeForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => AddForce(transform.rotation * (Vector3) force, mode);
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;
    }
    public class BoxCollider2D : Collider2D { }

    public class Collision2D {
        public Collider2D collider { get; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        internal Collision2D(Collider2D collider, GameObject gameObject) { this.collider = collider; this.gameObject = gameObject; }
    }
}
