// Stand-in for the Unity engine's player loop, for the host program (example/, tests/): it keeps
// the scene objects, runs frames (Start, physics, Update, coroutines, deferred destroys and scene
// loads), builds scenes through registered builders and delivers the input and contacts that the
// host gives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Stubs
{
    public static class Host
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
            public int frame;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object target, float time)> doomed = new List<(Object, float)>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int frame;
        internal static string activeScene = "", pendingScene;
        public static bool quit;

        /// <summary>Empties the world, as a fresh start of the program: prefs read anew from the file.</summary>
        public static void Reset(string prefsPath, int seed)
        {
            foreach (GameObject go in objects.ToArray()) Kill(go);
            routines.Clear();
            doomed.Clear();
            activeScene = "";
            pendingScene = null;
            quit = false;
            Time.timeScale = 1;
            Input.Reset();
            Screen.SetResolution(1080, 1920, true);
            AudioListener.volume = 1;
            PlayerPrefs.Reset(prefsPath);
            UnityEngine.Random.InitState(seed);
            UnityEngine.Advertisements.Advertisement.Reset();
            Social.Reset();
        }

        public static void RegisterScene(string name, Action builder) => builders[name] = builder;

        /// <summary>Every live scene object, active or not, parents before children.</summary>
        public static IEnumerable<GameObject> Objects => objects;
        internal static IEnumerable<GameObject> Live() => objects.Where(go => go.activeInHierarchy).ToArray();

        /// <summary>Takes an object the builder made (and its children) out of the scene: an asset that is only instantiated.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject part in go.Tree(true))
            {
                part.live = false;
                objects.Remove(part);
                behaviours.RemoveAll(b => b.gameObject == part);
            }
            return go;
        }

        /// <summary>Unloads every object not kept by DontDestroyOnLoad, builds the scene, then wakes it.</summary>
        public static void Load(string name)
        {
            if (!builders.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded");
                return;
            }
            foreach (GameObject go in objects.Where(go => go.transform.parent == null && !go.kept).ToArray()) Kill(go);
            activeScene = name;
            int first = objects.Count;
            building = true;
            try { build(); }
            finally { building = false; }
            // Awake runs for the new objects only after the whole builder has finished, and no
            // OnEnable is sent, unlike Unity, which sends Awake and then OnEnable as each object
            // loads.
            foreach (GameObject go in objects.Skip(first).ToArray()) Awaken(go);
            // What the scene's Awake destroyed (a duplicate singleton) is gone before its first frame.
            EndFrame(0, true);
        }

        /// <summary>One frame of 1/60 s: Start, physics, Update, coroutines, then destroys and a scene load.</summary>
        public static void Frame()
        {
            frame++;
            float dt = Time.deltaTime;
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (GameObject go in Live())
                go.GetComponent<Rigidbody2D>()?.Step(dt);
            // Only Start and Update are sent each frame; no FixedUpdate or LateUpdate is called
            // here, unlike Unity's player loop.
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.destroyed) routines.Remove(r);
                else if (r.frame != frame && (r.wait -= dt) <= 0) Step(r);
            }
            Input.EndFrame();
            EndFrame(dt, false);
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
        }

        static void EndFrame(float dt, bool dueOnly)
        {
            var due = new List<Object>();
            for (int i = doomed.Count - 1; i >= 0; i--)
            {
                float left = doomed[i].time - (doomed[i].time > 0 ? dt : 0);
                if (left > 0 || (dueOnly && doomed[i].time > 0)) doomed[i] = (doomed[i].target, left);
                else
                {
                    due.Add(doomed[i].target);
                    doomed.RemoveAt(i);
                }
            }
            foreach (Object target in due)
            {
                if (target is GameObject go) Kill(go);
                else if (target is Component c && !c.destroyed)
                {
                    // The component is dropped without OnDisable or OnDestroy being sent, unlike
                    // Unity, which sends OnDestroy to a destroyed script.
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    behaviours.Remove(c as MonoBehaviour);
                }
            }
        }

        /// <summary>The physics contact of two objects: OnTriggerEnter2D if either collider is a trigger, else OnCollisionEnter2D, to both.</summary>
        public static void Contact(GameObject a, GameObject b)
        {
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            if (ca == null || cb == null) throw new ArgumentException("both objects need a Collider2D");
            if (ca.isTrigger || cb.isTrigger)
            {
                a.SendMessage("OnTriggerEnter2D", cb);
                b.SendMessage("OnTriggerEnter2D", ca);
            }
            else
            {
                a.SendMessage("OnCollisionEnter2D", new Collision2D(b));
                b.SendMessage("OnCollisionEnter2D", new Collision2D(a));
            }
        }

        /// <summary>Sends OnApplicationPause(true) to every object, as when the app goes to the background.</summary>
        public static void Pause() => Broadcast("OnApplicationPause", true);

        internal static void Broadcast(string method, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) Call(b, method, args);
        }

        internal static void Register(GameObject go)
        {
            go.live = true;
            objects.Add(go);
        }

        internal static void Added(Component component)
        {
            if (!(component is MonoBehaviour b)) return;
            // As Unity's serializer does, public lists and arrays start empty rather than null.
            foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.GetValue(b) == null && (f.FieldType.IsArray || typeof(IList).IsAssignableFrom(f.FieldType)))
                    f.SetValue(b, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            if (!b.gameObject.live) return;
            behaviours.Add(b);
            Awaken(b.gameObject);
        }

        /// <summary>Awake for the not yet woken scripts of an active object and its active children (deferred while a scene is built).</summary>
        internal static void Awaken(GameObject go)
        {
            if (building || !go.live || !go.activeInHierarchy) return;
            foreach (GameObject part in go.Tree(false).ToArray())
                foreach (MonoBehaviour b in part.components.OfType<MonoBehaviour>().ToArray())
                    if (!b.awoken && !b.destroyed)
                    {
                        b.awoken = true;
                        Call(b, "Awake");
                    }
        }

        internal static void Destroy(Object target, float t)
        {
            if (target != null) doomed.Add((target, t));
        }

        /// <summary>
        /// Scripts on the killed objects get no OnDisable or OnDestroy, unlike Unity, which sends
        /// OnDestroy to each script on a destroyed object.
        /// </summary>
        static void Kill(GameObject go)
        {
            go.transform.Link(null);
            foreach (GameObject part in go.Tree(true).ToArray())
            {
                part.live = false;
                part.destroyed = true;
                foreach (Component c in part.components) c.destroyed = true;
                objects.Remove(part);
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>Clones the hierarchy with every component's fields; references into it point at the clone.</summary>
        internal static T Instantiate<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = Clone(source, map);
            copy.name = source.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
            copy.transform.Link(parent);
            if (place)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            foreach (GameObject go in copy.Tree(true))
            {
                Register(go);
                behaviours.AddRange(go.components.OfType<MonoBehaviour>());
            }
            Awaken(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform)
            {
                tag = source.tag,
                layer = source.layer,
                activeSelf = source.activeSelf,
            };
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)c.Copy();
                copy.owner = go;
                if (copy is MonoBehaviour b) b.awoken = b.started = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, map).transform.Link(go.transform);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            Object To(object o) => o is Object u && map.TryGetValue(u, out Object mapped) ? mapped : (Object)o;
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object)
                        f.SetValue(c, To(value));
                    else if (value is Array array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++) copy.SetValue(To(copy.GetValue(i)), i);
                        f.SetValue(c, copy);
                    }
                    else if (value is IList list && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    {
                        var copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list) copy.Add(To(item));
                        f.SetValue(c, copy);
                    }
                }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            r.frame = frame;
            bool more;
            try { more = r.steps.MoveNext(); }
            catch (Exception e) { Report(r.owner, "coroutine", e); more = false; }
            // Any yielded value other than WaitForSeconds, including a nested coroutine, resumes
            // on the next frame. Unity would instead wait for the nested coroutine to finish.
            if (more) r.wait = r.steps.Current is WaitForSeconds w ? w.seconds : 0;
            else routines.Remove(r);
        }

        internal static void Send(GameObject go, string method, object value)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) Call(b, method, value);
        }

        /// <summary>Calls a message method found by name, public or private; an exception is printed and the frame goes on.</summary>
        static void Call(MonoBehaviour b, string name, params object[] args)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, name)] = method = method?.GetParameters().Length == args.Length ? method : null;
            }
            if (method == null) return;
            try { method.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(b, name, e.InnerException); }
        }

        static void Report(MonoBehaviour b, string where, Exception e) =>
            Console.WriteLine(e.GetType().Name + " in " + b.GetType().Name + "." + where + ": " + e.Message);

        /// <summary>Whether the collider overlaps an active collider on a layer in the mask, in world space.</summary>
        internal static bool Touching(Collider2D self, int layerMask)
        {
            Vector3 at = self.transform.position, scale = self.transform.lossyScale;
            foreach (GameObject go in objects)
                if ((layerMask & (1 << go.layer)) != 0 && !ReferenceEquals(go, self.gameObject) && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider2D other && other.enabled && self.Overlaps(at, scale, other)) return true;
            return false;
        }
    }
}
