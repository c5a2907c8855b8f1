// Stand-in for the Unity engine: objects, components, transforms and the life cycle that the
// game's scripts rely on. Only the members that src/ and host/ call are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string own_name;
        internal bool destroyed;

        // A component shares its name with its GameObject, as in Unity.
        public string name
        {
            get { return this is Component c ? c.gameObject.name : own_name; }
            set { if (this is Component c) c.gameObject.name = value; else own_name = value; }
        }

        public static void Destroy(Object obj)
        {
            var go = obj as GameObject;
            // Anything but a GameObject is ignored here, unlike Unity, which also destroys a
            // component passed to it; the tree also goes at once, where Unity waits until the end
            // of the frame.
            if (go == null) return;
            go.transform.parent?.children.Remove(go.transform);
            foreach (var g in go.Tree())
            {
                g.destroyed = true;
                Engine.objects.Remove(g);
                g.StopCoroutines();
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            // Here the root of any object is kept, unlike Unity, which applies DontDestroyOnLoad
            // only to root objects and warns for a child.
            go.transform.Root().gameObject.keep = true;
        }

        // Copies the original's whole hierarchy into the current scene; references inside the copy
        // point to the copy, references outside it (assets, scene objects) stay.
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<object, object>();
            foreach (var g in original.Tree())
            {
                map[g] = g.MemberwiseClone();
                foreach (var c in g.components) map[c] = c.MemberwiseClone();
            }
            foreach (var copy in map.Values)
            {
                foreach (var f in Engine.Fields(copy.GetType()))
                {
                    var v = f.GetValue(copy);
                    if (v is Object o && map.TryGetValue(o, out var m)) f.SetValue(copy, m);
                    else if (v is Array a)
                    {
                        var n = (Array)a.Clone();
                        for (int i = 0; i < n.Length; i++) if (n.GetValue(i) is object e && map.TryGetValue(e, out var me)) n.SetValue(me, i);
                        f.SetValue(copy, n);
                    }
                    else if (v is IList l)
                    {
                        var n = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in l) n.Add(e != null && map.TryGetValue(e, out var me) ? me : e);
                        f.SetValue(copy, n);
                    }
                }
            }
            foreach (var g in map.Values.OfType<GameObject>())
            {
                g.asset = false;
                Engine.objects.Add(g);
            }
            // The copy keeps the original's name, unlike Unity, which appends "(Clone)".
            var root = (GameObject)map[original];
            root.transform.parent = null;
            Engine.Wake(root);
            return root;
        }

        public static Object[] FindObjectsOfType(Type type, bool includeInactive = false)
        {
            var found = Engine.objects.Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            var result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return (T[])FindObjectsOfType(typeof(T));
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keep, asset; // asset: a prefab, kept out of every scene
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) Engine.Wake(this);
            else foreach (var g in Tree()) g.StopCoroutines();
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(); }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.owner = this;
            // Unity's deserializer leaves no serialized string or List null.
            foreach (var f in Engine.Fields(typeof(T)).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
            {
                if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
                if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.ToList().SelectMany(t => t.gameObject.Tree()));
        }

        internal void StopCoroutines()
        {
            foreach (var b in components.OfType<MonoBehaviour>()) b.StopAllCoroutines();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public bool CompareTag(string tag) { return owner.tag == tag; }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so switching it calls no OnEnable or OnDisable, unlike
        /// Unity's enabled property.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && owner.activeInHierarchy && !owner.destroyed; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal class Routine { internal IEnumerator steps; internal int wake; }
        internal List<Routine> routines = new List<Routine>();

        public static void print(object message) { Debug.Log(message); }

        // Runs the coroutine at once up to its first yield, as Unity does.
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { steps = routine };
            if (Engine.Step(r)) routines.Add(r);
        }

        public void StopAllCoroutines() { routines.Clear(); }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Transform parent { get; internal set; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        // Keeps the world position and rotation, as Unity's SetParent does by default.
        public void SetParent(Transform p)
        {
            var pos = position;
            var rot = rotation;
            parent?.children.Remove(this);
            parent = p;
            if (p != null)
            {
                p.children.Add(this);
                // A child of a prefab is kept out of the scene with it.
                if (gameObject.asset = p.gameObject.asset) Engine.objects.Remove(gameObject);
            }
            position = pos;
            rotation = rot;
        }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        }

        internal Transform Root() { return parent == null ? this : parent.Root(); }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
