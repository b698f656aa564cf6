// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour): headless, driven by EngineHost, with only the members the game and its host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !Dead(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && Dead(this);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, true, position);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, false, default);

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
                EngineHost.toDestroy.Add(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.sceneKey = EngineHost.Kept;
        }

        // Copies the hierarchy with its components, points references inside the copy at the copy, then wakes it.
        static T Clone<T>(T original, Transform parent, bool place, Vector3 position) where T : Object
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            if (parent)
                copy.transform.SetParent(parent, false);
            else
                copy.sceneKey = EngineHost.scene;
            if (place)
            {
                copy.transform.position = position;
                copy.transform.eulerAngles = new Vector3(0, 0, 0);
            }
            EngineHost.Wake(copy, true);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false) { tag = source.tag, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localAngle = source.transform.localAngle;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
                if (!(c is Transform))
                    map[c] = copy.Add((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        // Public fields are what the engine serializes, so those are what a copy takes.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                object value = f.GetValue(from);
                if (value is Object o)
                    value = map.TryGetValue(o, out Object mapped) ? mapped : o;
                else if (value is Object[] array)
                {
                    var copied = (Object[])array.Clone();
                    for (int i = 0; i < copied.Length; i++)
                        if (copied[i] is Object e && map.TryGetValue(e, out Object m))
                            copied[i] = m;
                    value = copied;
                }
                else if (value != null && !f.FieldType.IsValueType && f.FieldType != typeof(string))
                    continue;
                f.SetValue(to, value);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        // Set on a root: the scene it belongs to, EngineHost.Kept, or null for a prefab or resource.
        internal object sceneKey;

        public string tag = "Untagged";

        public Transform transform { get; }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool joinScene)
        {
            this.name = name;
            transform = (Transform)Add(new Transform());
            if (joinScene)
                sceneKey = EngineHost.scene;
            EngineHost.objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool InWorld => !destroyed && transform.root.gameObject.sceneKey != null;

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.objects)
                if (go.name == name && go.InWorld && go.activeInHierarchy)
                    return go;
            return null;
        }

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = (T)Add(new T());
            if (c is MonoBehaviour b && InWorld && activeInHierarchy && !EngineHost.building)
                EngineHost.Wake(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default;
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (!InWorld || EngineHost.building)
                return;
            if (!was && activeInHierarchy)
                EngineHost.Wake(this, true);
            else if (was && !activeInHierarchy)
                EngineHost.Disable(this);
        }

        public bool CompareTag(string value) => tag == value;

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b)
                    EngineHost.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public bool CompareTag(string value) => gameObject.tag == value;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    // Every rotation in the game is a turn about Z, so a transform keeps only that angle.
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        internal float localAngle;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentTransform;

        internal Transform root => parentTransform ? parentTransform.root : this;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            float angle = worldAngle;
            object key = root.gameObject.sceneKey;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            gameObject.sceneKey = p ? null : key;
            if (worldPositionStays)
            {
                position = pos;
                localAngle = angle - (p ? p.worldAngle : 0);
            }
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        internal float worldAngle => localAngle + (parentTransform ? parentTransform.worldAngle : 0);

        public Vector3 position
        {
            get => parentTransform ? parentTransform.position + Turn(localPosition, parentTransform.worldAngle) : localPosition;
            set => localPosition = parentTransform ? Turn(value - parentTransform.position, -parentTransform.worldAngle) : value;
        }

        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, ((worldAngle % 360) + 360) % 360);
            set => localAngle = value.z - (parentTransform ? parentTransform.worldAngle : 0);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => localAngle += zAngle;

        internal static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, enabledNow, started;

        public void Invoke(string methodName, float time) => EngineHost.invokes.Add(new EngineHost.Pending(this, methodName, Time.time + time, -1));

        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.invokes.Add(new EngineHost.Pending(this, methodName, Time.time + time, repeatRate));

        public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            EngineHost.routines.Add(c);
            c.Step();
            return c;
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal float resumeAt;
        internal int frame;
        internal bool atEndOfFrame, done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            frame = Time.frameCount;
            done = !routine.MoveNext();
            resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            atEndOfFrame = routine.Current is WaitForEndOfFrame;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame
    {
    }
}
