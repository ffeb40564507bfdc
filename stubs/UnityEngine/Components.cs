// Stand-in for Unity's engine, written for this project: sound (printed by the speaker), cameras,
// renderers and the legacy particle emitter.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        bool Audible { get { return enabled && gameObject.Live; } }

        public void Play()
        {
            if (Audible && clip != null)
            {
                // isPlaying never goes back to false in this stub, while in Unity it turns false
                // when the clip ends.
                isPlaying = true;
                Host.Print("speaker: " + clip.name);
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (Audible && clip != null)
                Host.Print("speaker: " + clip.name);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            go.AddComponent<AudioSource>().PlayOneShot(clip);
            // Stand-in clips have no length: the object goes at the end of the frame.
            Destroy(go);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Object c in FindObjectsOfType(typeof(Camera)))
                    if (((Camera)c).CompareTag("MainCamera"))
                        return (Camera)c;
                return null;
            }
        }
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        internal Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
        private Material instance;

        public Material material { get { return instance ?? (instance = new Material()); } }

        public Bounds bounds
        {
            // A unit box scaled by lossyScale, ignoring rotation and mesh, where Unity bounds the
            // drawn geometry in world space.
            get { return new Bounds(transform.TransformPoint(localBounds.center), Vector3.Scale(transform.lossyScale, localBounds.size)); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleEmitter : Component
    {
        public bool enabled = true;
        public bool emit = true;
    }
}
