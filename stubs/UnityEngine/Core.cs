// Stand-in for the Unity engine, not the engine itself: objects, components, behaviours and the frame
// loop, with only the members that src/, host/ and tests call. It keeps the engine's order: Awake then
// OnEnable when an object becomes active, Start before the first Update, coroutines after Update.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Copies the object, its children and components, and points references inside the copy at the copy's own parts.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = original.Copy(map);
            foreach (Object o in map.Values)
                for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(o) is Object v && map.TryGetValue(v, out Object mine))
                            f.SetValue(o, mine);
            copy.transform.parent = null;
            if (copy.activeSelf)
                copy.Changed(true);
            return copy;
        }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class GameObject : Object
    {
        List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return null;
        }

        /// <summary>A Transform replaces the object's own; a behaviour added to an active object wakes at once.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            if (c is Transform && components.Count > 0)
                components[0] = c;
            else
                components.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.behaviours.Add(b);
                if (activeInHierarchy)
                    b.Wake();
            }
            return c;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
                Changed(value);
        }

        internal void Changed(bool active)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b)
                {
                    // Deactivating only stops coroutines in this stub, unlike Unity, which also
                    // calls OnDisable on each behaviour.
                    if (active)
                        b.Wake();
                    else
                        b.StopAllCoroutines();
                }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    child.gameObject.Changed(active);
        }

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var copy = (GameObject)Clone();
            map[this] = copy;
            copy.components = new List<Component>();
            foreach (Component c in components)
            {
                Component mine = c.Copy();
                map[c] = mine;
                copy.components.Add(mine);
            }
            foreach (Transform child in transform.children)
                copy.transform.children.Add(child.gameObject.Copy(map).transform);
            return copy;
        }

        internal void Collect<T>(List<T> found) where T : class
        {
            foreach (Component c in components)
                if (c is T t)
                    found.Add(t);
            foreach (Transform child in transform.children)
                if (child.gameObject.activeSelf)
                    child.gameObject.Collect(found);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>The components of this object and its active children.</summary>
        public T[] GetComponentsInChildren<T>() where T : class
        {
            var found = new List<T>();
            gameObject.Collect(found);
            return found.ToArray();
        }

        internal virtual Component Copy()
        {
            return (Component)Clone();
        }
    }

    public enum Space { World }

    public class Transform : Component
    {
        /// <summary>
        /// In this stub position is stored as given and does not follow the parent, unlike Unity,
        /// where position is in world space and moves with the parent.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        public Quaternion rotation;
        public Transform parent;
        internal List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            if (parent != null)
                parent.children.Remove(this);
            parent = newParent;
            if (parent != null)
                parent.children.Add(this);
        }

        public void Rotate(Vector3 angles)
        {
            // In this stub Rotate only adds to eulerAngles and leaves rotation unchanged, unlike
            // Unity, where both describe the same orientation and change together.
            eulerAngles = eulerAngles + angles;
        }

        public void Translate(Vector3 step, Space relativeTo)
        {
            position = position + step;
        }

        internal override Component Copy()
        {
            var copy = (Transform)base.Copy();
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Component
    {
        class Routine
        {
            public IEnumerator body;
            public float wait;
            public int frame;
        }

        List<Routine> routines = new List<Routine>();
        bool awake;
        internal bool started;

        /// <summary>
        /// In this stub only the object's active state counts, since there is no enabled flag,
        /// unlike Unity, which also requires the behaviour itself to be enabled.
        /// </summary>
        internal bool isActiveAndEnabled
        {
            get { return gameObject.activeInHierarchy; }
        }

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Send("Awake");
            }
            Send("OnEnable");
        }

        internal void Send(string message)
        {
            // This stub finds only methods without parameters, so a handler declared with one,
            // such as OnApplicationPause(bool), is not called. Unity calls that handler and passes
            // it the pause flag.
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null)
                m.Invoke(this, null);
        }

        /// <summary>Runs the routine to its first yield at once.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { body = routine };
            routines.Add(r);
            Step(r);
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }

        void Step(Routine r)
        {
            r.frame = Time.frameCount;
            if (!r.body.MoveNext())
                routines.Remove(r);
            else
                r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0;
        }

        /// <summary>yield null resumes next frame; WaitForSeconds once that much scaled time has passed.</summary>
        internal void Resume()
        {
            foreach (Routine r in routines.ToArray())
                if (routines.Contains(r) && r.frame < Time.frameCount && (r.wait -= Time.deltaTime) <= 0)
                    Step(r);
        }

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.routines = new List<Routine>();
            copy.awake = copy.started = false;
            Engine.behaviours.Add(copy);
            return copy;
        }
    }

    /// <summary>The engine's player loop: what the host calls to run a frame.</summary>
    public static class Engine
    {
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        /// <summary>Forgets the last scene's behaviours, as a new launch does.</summary>
        public static void Reset()
        {
            behaviours.Clear();
            Time.timeScale = 1;
            Time.frameCount = 0;
        }

        public static void Frame()
        {
            Time.frameCount++;
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour b in all)
                if (b.isActiveAndEnabled && !b.started)
                {
                    b.started = true;
                    b.Send("Start");
                }
            foreach (MonoBehaviour b in all)
                if (b.isActiveAndEnabled && b.started)
                    b.Send("Update");
            foreach (MonoBehaviour b in all)
                b.Resume();
        }

        /// <summary>Sends a message, such as OnApplicationPause, to every active behaviour.</summary>
        public static void Send(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.isActiveAndEnabled)
                    b.Send(message);
        }
    }
}
