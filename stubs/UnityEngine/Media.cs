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
        public Material material { get { if (mat == null) mat = new Material { name = name }; return mat; } }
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

    // a placeholder clip: it plays until stopped
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public bool isPlaying { get { return playing && enabled && gameObject.activeInHierarchy; } }
    }
}
