// The stand-in's own API, not Unity's: there is no Unity here, so this class keeps the scene and
// runs what Unity's player loop would. A host calls Step() once a frame: Start before an object's
// first Update, Update, the coroutines, LateUpdate, end-of-frame coroutines, then the Destroy
// calls that are due. Reset() empties the scene (a new run). Clone() is Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static int BuildingAsset;

        /// <summary>Exceptions that scripts threw; Unity logs them and goes on, and so does this stand-in.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>The folder of the game's data files, which Resources.Load and the asset bundles read.</summary>
        public static string DataPath = System.IO.Path.Combine(AppContext.BaseDirectory, "data");

        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
                DestroyNow(go);
            roots.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            Errors.Clear();
            Time.Reset();
            Input.SetTouches();
            PlayerPrefs.DeleteAll();
            Resources.ClearCache();
            Random.InitState(0);
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.Advance();
            Input.BeginFrame();
            List<MonoBehaviour> scripts = ActiveScripts();
            foreach (MonoBehaviour mb in scripts)
            {
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    mb.Call("Start");
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.started && mb.isActiveAndEnabled)
                    mb.Call("Update");
            }
            RunCoroutines(false);
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.started && mb.isActiveAndEnabled)
                    mb.Call("LateUpdate");
            }
            RunCoroutines(true);
            // Objects destroyed this frame go only after the end-of-frame coroutines have run; in
            // Unity they are gone before rendering, so before WaitForEndOfFrame resumes.
            RunDestroyQueue();
            Input.EndFrame();
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
                Step();
        }

        public static void ReportException(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        /// <summary>Builds an asset (a prefab): objects made inside build stay out of the scene and do not wake.</summary>
        public static T BuildAsset<T>(Func<T> build)
        {
            BuildingAsset++;
            try
            {
                return build();
            }
            finally
            {
                BuildingAsset--;
            }
        }

        /// <summary>The scene's root objects.</summary>
        public static GameObject[] Roots()
        {
            return roots.ToArray();
        }

        internal static IEnumerable<GameObject> AllActive()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in roots.ToArray())
                AddActive(root, list);
            return list;
        }

        private static void AddActive(GameObject go, List<GameObject> list)
        {
            if (!go.activeSelf)
                return;
            list.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
                AddActive(child.gameObject, list);
        }

        private static List<MonoBehaviour> ActiveScripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in AllActive())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour && !c.destroyed)
                        list.Add((MonoBehaviour)c);
                }
            }
            return list;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Ready(endOfFrame))
                    c.MoveNext();
            }
            coroutines.RemoveAll(c => c.finished);
        }

        internal static void MarkScene(GameObject go)
        {
            foreach (Transform child in go.transform.children)
            {
                child.gameObject.inScene = go.inScene;
                child.gameObject.isAsset = go.isAsset;
                MarkScene(child.gameObject);
            }
        }

        /// <summary>Calls Awake, OnEnable and OnDisable on the scripts whose active-and-enabled state changed.</summary>
        internal static void RefreshActivation(GameObject go)
        {
            if (go.isAsset || go.destroyed)
                return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                    continue;
                if (active && !mb.awoken)
                {
                    mb.awoken = true;
                    mb.Call("Awake");
                }
                bool on = active && mb.enabled && !mb.destroyed;
                if (on && !mb.enableCalled)
                {
                    mb.enableCalled = true;
                    mb.Call("OnEnable");
                }
                else if (!on && mb.enableCalled)
                {
                    mb.enableCalled = false;
                    mb.Call("OnDisable");
                }
                if (!active)
                    StopCoroutines(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
                RefreshActivation(child.gameObject);
        }

        private static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, mb))
                    c.finished = true;
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroyQueue()
        {
            foreach (KeyValuePair<Object, float> entry in destroyQueue.ToArray())
            {
                if (entry.Value <= Time.time)
                {
                    destroyQueue.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = obj as Component;
                if (c != null)
                {
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                }
                else
                {
                    obj.destroyed = true;
                }
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
                DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray())
                DestroyComponent(c);
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
            go.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.enableCalled)
                {
                    mb.enableCalled = false;
                    mb.Call("OnDisable");
                }
                StopCoroutines(mb);
                if (mb.awoken)
                    mb.Call("OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>Instantiate's copy: the hierarchy, each component's serialized fields, references inside the copy remapped to the copies.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new IdentityComparer());
            BuildingAsset++;
            GameObject copy;
            try
            {
                copy = CopyHierarchy(original, map);
            }
            finally
            {
                BuildingAsset--;
            }
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            }
            copy.isAsset = false;
            copy.inScene = true;
            MarkScene(copy);
            if (parent != null)
                copy.transform.SetParent(parent, false);
            else
                roots.Add(copy);
            RefreshActivation(copy);
            return copy;
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.layer = source.layer;
            if (!source.activeSelf)
                go.SetActive(false);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component added = (Component)Activator.CreateInstance(c.GetType(), true);
                added.Attach(go);
                go.components.Add(added);
                if (c is Behaviour)
                    SetEnabledQuietly((Behaviour)added, ((Behaviour)c).enabled);
                map[c] = added;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.destroyed)
                    continue;
                GameObject childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.parent = go.transform;
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
                childCopy.transform.localScale = child.localScale;
            }
            return go;
        }

        private static void SetEnabledQuietly(Behaviour b, bool value)
        {
            typeof(Behaviour).GetField("isEnabled", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(b, value);
        }

        private static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Fields of types from this assembly or an NGUI assembly are all copied, private
                // unserialized ones too, while Unity's Instantiate copies only serialized fields.
                bool stub = t.Assembly == typeof(Engine).Assembly || t.Assembly.GetName().Name == "NGUI";
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)))
                        continue;
                    if (!stub && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                        continue;
                    if (!stub && !Serializable(f.FieldType))
                        continue;
                    f.SetValue(target, Remap(f.GetValue(source), map));
                }
            }
        }

        private static bool Serializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
                return true;
            // Arrays of arrays, multidimensional arrays and lists of lists pass this check, though
            // Unity does not serialize nested or multidimensional containers.
            if (type.IsArray)
                return Serializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Serializable(type.GetGenericArguments()[0]);
            if (type.Namespace == "UnityEngine" && type.IsValueType)
                return true;
            return type.IsDefined(typeof(SerializableAttribute), false) && !typeof(IDictionary).IsAssignableFrom(type) && !type.IsInterface;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            if (value is Array)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(value.GetType().GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    copy.SetValue(Remap(source.GetValue(i), map), i);
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                    copy.Add(Remap(item, map));
                return copy;
            }
            // Any other value, including an instance of a [Serializable] class, is shared by
            // reference with the original, whereas Unity's Instantiate gives the copy its own
            // instance.
            return value;
        }

        private sealed class IdentityComparer : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(Object o)
            {
                return o.GetInstanceID();
            }
        }
    }
}
