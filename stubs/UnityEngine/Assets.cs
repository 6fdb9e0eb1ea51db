// Stand-in for the Unity engine (see README): assets, audio, rendering components and attributes.
// Nothing is drawn; a sound that plays is printed, as the host's speaker.
using System;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public class Material : Object { }

    public class RuntimeAnimatorController : Object { }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    public class AudioListener : MonoBehaviour { }

    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>Prints the clip, unless the source is muted.</summary>
        public void Play()
        {
            isPlaying = clip != null;
            if (isPlaying && !mute) Console.WriteLine("[audio] " + clip.name);
        }

        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
    }

    public class SpriteRenderer : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Mesh : Object
    {
        Vector3[] points = new Vector3[0];

        /// <summary>A copy: a change shows only once it is set back.</summary>
        public Vector3[] vertices { get => (Vector3[])points.Clone(); set => points = (Vector3[])value.Clone(); }
        public int[] triangles { get; set; } = new int[0];
    }

    public class MeshFilter : MonoBehaviour
    {
        Mesh instance;
        public Mesh sharedMesh;

        /// <summary>This object's own copy of the shared mesh, made on first use.</summary>
        public Mesh mesh
        {
            get
            {
                if (instance == null)
                {
                    instance = new Mesh { name = sharedMesh == null ? "" : sharedMesh.name + " Instance" };
                    if (sharedMesh != null) { instance.vertices = sharedMesh.vertices; instance.triangles = sharedMesh.triangles; }
                }
                return instance;
            }
        }
    }

    public class MeshRenderer : MonoBehaviour { }

    /// <summary>Editor drawing; the stand-in has no scene view, so these draw nothing.</summary>
    public static class Gizmos
    {
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) { }
        public static void DrawGUITexture(Rect screenRect, Texture2D texture, Material mat) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    /// <summary>An orthographic camera one world unit to a pixel, its origin at the screen's corner.</summary>
    public class Camera : MonoBehaviour
    {
        public static Camera main => FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y, transform.position.z + position.z);
    }

    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }
}
