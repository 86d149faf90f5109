// Stand-in for the Unity engine: objects, components and the transform hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum FindObjectsSortMode { None }

    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only a GameObject can be copied in this stub; Unity also clones a component together
            // with its object.
            GameObject copy = Copy(original as GameObject, parent);
            copy.name += "(Clone)";
            Engine.Awaken(copy);
            return copy as T;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            // Only public fields are copied, so object references keep pointing at the original's
            // objects; Unity also copies private serialized fields and remaps references inside
            // the copied hierarchy.
            foreach(Component c in original.components.Skip(1))
            {
                Component made = copy.AddComponent(c.GetType());
                foreach(FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if(f.DeclaringType != typeof(Object))
                    {
                        f.SetValue(made, f.GetValue(c));
                    }
                }
            }
            foreach(Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Only a GameObject can be destroyed in this stub, and a component throws on the cast,
            // whereas Unity removes just that component.
            Engine.destroyed.Add((GameObject)obj);
        }

        public static T[] FindObjectsByType<T>(FindObjectsSortMode mode) where T : Object
        {
            return Engine.live.SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            Engine.live.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public T AddComponent<T>() where T : Component
        {
            T made = (T)AddComponent(typeof(T));
            Engine.Awaken(this);
            return made;
        }

        internal Component AddComponent(Type type)
        {
            Component made = (Component)Activator.CreateInstance(type);
            made.owner = this;
            components.Add(made);
            return made;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public static GameObject Find(string name)
        {
            return Engine.live.FirstOrDefault(g => g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.live.Where(g => g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform up;
        internal Vector3 localPosition;
        public Quaternion rotation;

        public Vector3 position
        {
            get { return up == null ? localPosition : up.position + localPosition; }
            // Parent rotation and scale play no part here, unlike in Unity.
            set { localPosition = up == null ? value : value - up.position; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.euler; }
        }

        // The host sets a parent as the scene files did; the world position stays.
        public Transform parent
        {
            get { return up; }
            set
            {
                Vector3 keep = position;
                up?.children.Remove(this);
                up = value;
                up?.children.Add(this);
                position = keep;
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }
}
