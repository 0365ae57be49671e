// Stand-in for the Unity engine and TextMeshPro: plain objects in memory that render nothing.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a null check, while Unity's conversion also gives false for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null);
        }

        /// <summary>
        /// Copies only the listed components, shallowly, while Unity also clones the child objects.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name);
            foreach (Component component in original.components)
            {
                copy.Attach((Component)component.MemberwiseClone());
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
    }

    public class SpriteRenderer : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale;
        private readonly List<Transform> children = new List<Transform>();

        public int childCount => children.Count;

        public Transform parent
        {
            // Only adds to the new parent's children, while Unity also removes it from the old
            // parent and offers a getter.
            set { value.children.Add(this); }
        }

        public Transform Find(string name)
        {
            return children.Find(child => child.gameObject.name == name);
        }
    }

    public struct Vector2
    {
        /// <summary>
        /// Ignores x and y, which Unity's Vector2 stores.
        /// </summary>
        public Vector2(float x, float y)
        {
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public enum FilterMode
    {
        Point, Bilinear
    }

    public enum RenderTextureFormat
    {
        Default
    }

    public enum RenderTextureReadWrite
    {
        Linear
    }

    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode = FilterMode.Bilinear;
        public byte[] content;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Keeps the raw bytes and leaves the size as it is, where Unity decodes the image and
        /// resizes the texture.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            content = data;
            return true;
        }

        /// <summary>
        /// Ignores the rectangle and offsets and takes the whole active content, where Unity reads
        /// only the given rectangle.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            content = RenderTexture.active.content;
        }

        public void Apply()
        {
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            return new RenderTexture { width = width, height = height };
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            temp.content = null;
        }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            dest.content = source.content;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }
}

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Left
    }

    public class TextMeshPro : UnityEngine.Component
    {
        public float fontSizeMin;
        public float fontSizeMax;
        public float fontSize;
        public TextAlignmentOptions alignment;
        public UnityEngine.Color color;
        public string text;
    }
}
