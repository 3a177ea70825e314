// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, coroutines and yield instructions. Plain 2D: a child's world position is its
// parent's plus its own, and so is its z angle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        static int count;
        internal int id = ++count;
        internal bool destroyed;
        public string name;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static void Destroy(Object obj, float t = 0)
        {
            if (obj != null)
            {
                Engine.destroys.Add((obj, Engine.time + t));
            }
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy(null);
            copy.name = original.name + "(Clone)";
            // Forces the clone active, unlike Unity, where cloning an inactive original gives an
            // inactive clone.
            copy.activeSelf = true;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        internal void NewId()
        {
            id = ++count;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            // The object's own component is returned even when the object is inactive, unlike
            // Unity, which returns components only from active objects.
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found == null && child.gameObject.activeInHierarchy)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found == null && transform.parent != null ? transform.parent.gameObject.GetComponentInParent<T>() : found;
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag no object has simply gives null here, unlike Unity, which throws for a tag
            // missing from its tag list.
            return Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);
        }

        /// <summary>
        /// A deep copy of this object, its components and its children, placed in the scene.
        /// </summary>
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localAngle = transform.localAngle;
            foreach (Component c in components)
            {
                if (!(c is Transform))
                {
                    Component clone = c.Copy();
                    clone.gameObject = copy;
                    copy.components.Add(clone);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal virtual Component Copy()
        {
            // A shallow member copy, so fields referring to objects in the original hierarchy
            // still point there, unlike Unity's Instantiate, which redirects them to the matching
            // clones.
            Component c = (Component)MemberwiseClone();
            c.NewId();
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }

        internal override Component Copy()
        {
            MonoBehaviour c = (MonoBehaviour)base.Copy();
            c.started = false;
            return c;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        internal float localAngle;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        float angle => parent == null ? localAngle : parent.angle + localAngle;

        public Quaternion rotation
        {
            get => new Quaternion { angle = angle };
            set => localAngle = value.angle - (parent == null ? 0 : parent.angle);
        }

        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, (angle % 360 + 360) % 360);
            set => rotation = Quaternion.Euler(0, 0, value.z);
        }

        public Vector3 right => new Vector3(MathF.Cos(angle * MathF.PI / 180), MathF.Sin(angle * MathF.PI / 180), 0);

        /// <summary>
        /// Only zAngle is used; Unity would also rotate about x and y.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localAngle += zAngle;
        }

        public void Rotate(Vector3 eulers)
        {
            localAngle += eulers.z;
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine: it resumes once what it last yielded is over, and stops when its object
    /// is deactivated or destroyed.
    /// </summary>
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object wait;
        int frame;
        double until;

        internal bool Ready()
        {
            if (frame >= Engine.frame)
            {
                return false;
            }
            if (wait is Coroutine inner)
            {
                return inner.done;
            }
            // Any other yielded value, WaitForEndOfFrame and AsyncOperation included, resumes on
            // the next frame, unlike Unity, which resumes at the end of the same frame or once the
            // operation is done.
            return !(wait is WaitForSeconds) || Engine.time + 1e-6 >= until;
        }

        internal void Advance()
        {
            bool more = false;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            if (!more)
            {
                done = true;
                return;
            }
            wait = routine.Current;
            frame = Engine.frame;
            if (wait is WaitForSeconds w)
            {
                until = Engine.time + w.seconds;
            }
        }
    }
}
