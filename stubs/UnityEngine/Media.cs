// Stand-in for the Unity engine's render, camera, animation and audio components and assets: plain objects keeping the state scripts set and read.
namespace UnityEngine
{
    public class Texture : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        internal Material mat;
        public Material material { get { if (mat == null) mat = new Material { name = name }; return mat; } set { mat = value; } }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
    }

    public class Animation : Behaviour
    {
        string current;
        public void CrossFade(string animation) { current = animation; }
        public bool IsPlaying(string name) { return current == name; }
    }

    // a placeholder clip: length 0 means "plays until stopped"
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        float startedAt;

        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() { playing = false; }
        public bool isPlaying
        {
            get
            {
                if (playing && !loop && clip != null && clip.length > 0 && Time.time - startedAt >= clip.length) playing = false;
                return playing && enabled && gameObject.activeInHierarchy;
            }
        }
    }
}
