// Stand-in for the Unity engine: cameras, renderers, sound, 2-D physics and UI, with no rendering, sound device or collisions.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] points = new Vector3[0];
        public float startWidth, endWidth;

        public int positionCount
        {
            get { return points.Length; }
            set { System.Array.Resize(ref points, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            points[index] = position;
        }

        public void SetPositions(Vector3[] positions)
        {
            positions.CopyTo(points, 0);
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { name = texture.name };
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1, volume = 1;
        // What was played, clip name and pitch, for the host to show.
        public List<string> played { get; } = new List<string>();

        /// <summary>
        /// Records the clip name and pitch instead of playing sound, unlike Unity.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            if(clip != null)
            {
                played.Add($"{clip.name}@{pitch:0.00}");
            }
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Any file with that name in a Resources folder next to the program gives an AudioClip,
        /// whatever it holds; Unity loads the asset's own type from Resources folders.
        /// </summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources");
            bool there = Directory.Exists(folder) && Directory.GetFiles(folder, path + ".*").Length > 0;
            return there ? new AudioClip { name = path } : null;
        }
    }

    public class Rigidbody2D : Component
    {
        public void MovePosition(Vector2 position)
        {
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // The nearest circle collider on a layer in the mask that the circle swept from origin touches.
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            // Only circle colliders count in this stub, and the one nearest the origin wins,
            // whereas Unity's cast reports the first collider met along the direction.
            Vector3 from = origin, way = ((Vector3)direction).normalized * distance;
            RaycastHit2D hit = new RaycastHit2D();
            float best = float.MaxValue;
            foreach(CircleCollider2D c in Object.FindObjectsByType<CircleCollider2D>(FindObjectsSortMode.None))
            {
                Vector3 centre = c.transform.position;
                centre.z = 0;
                float along = way.magnitude > 0 ? Mathf.Max(0, Mathf.Min(1, ((centre.x - from.x) * way.x + (centre.y - from.y) * way.y) / (way.magnitude * way.magnitude))) : 0;
                float near = Vector3.Distance(centre, from + way * along);
                if(c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && near <= radius + c.radius && Vector3.Distance(centre, from) < best)
                {
                    best = Vector3.Distance(centre, from);
                    hit.collider = c;
                }
            }
            return hit;
        }
    }

    public static class LayerMask
    {
        // The project's layer names; a name gets the next free layer when first named.
        static List<string> layers = new List<string> { "Default" };

        /// <summary>
        /// An unknown name gets added in this stub; Unity returns -1 for it.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if(!layers.Contains(layerName))
            {
                layers.Add(layerName);
            }
            return layers.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Where(layers.Contains).Aggregate(0, (mask, n) => mask | 1 << layers.IndexOf(n));
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }

    public class Image : Behaviour
    {
    }
}
