// Stand-in for the Unity engine (UnityEngine): the player loop (frames, messages, deferred destroy, level loads) for the host and tests.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const float FixedStep = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double fixedTime;

        // Called when a LoadLevel takes effect, with the level index; the host builds that scene.
        public static Action<int> SceneBuilder { get; set; }

        // Set by Application.Quit().
        public static bool QuitRequested { get; set; }

        internal static List<GameObject> Objects { get { return objects; } }

        public static IEnumerable<GameObject> AllGameObjects()
        {
            return objects.ToArray();
        }

        // One frame: Awake (pending), Start, FixedUpdate steps with physics, Update, deferred Destroy, pending LoadLevel.
        public static void Step(float deltaTime)
        {
            Input.BeginFrame();
            float frameDelta = deltaTime * Time.timeScale;
            Time.deltaTime = frameDelta;

            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy) AwakeComponents(go);
            }

            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb) behaviours.Add(mb);
                }
            }

            foreach (MonoBehaviour mb in behaviours)
            {
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }

            fixedTime += frameDelta;
            // Every fixed step owed is run, however long the frame was, while Unity caps the steps
            // per frame by its maximum allowed timestep.
            while (fixedTime >= FixedStep - 1e-6)
            {
                fixedTime -= FixedStep;
                Time.deltaTime = FixedStep;
                foreach (MonoBehaviour mb in behaviours)
                {
                    if (mb.started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
                }
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.activeInHierarchy) continue;
                    Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                    if (body is not null) go.transform.position = go.transform.position + (Vector3)(body.velocity * FixedStep);
                }
            }
            Time.deltaTime = frameDelta;

            foreach (MonoBehaviour mb in behaviours)
            {
                // No LateUpdate follows, and OnEnable and OnDisable are never called anywhere in
                // this loop, unlike Unity.
                if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
            }

            ProcessDestroys();
            if (Application.pendingLevel is int level)
            {
                Application.pendingLevel = null;
                LoadLevelNow(level);
            }
            Input.EndFrame();
        }

        // Steps frames of frameTime until `seconds` of unscaled simulated time have passed.
        public static void Run(float seconds, float frameTime = 1f / 35)
        {
            if (frameTime <= 0) throw new ArgumentOutOfRangeException(nameof(frameTime));
            for (double elapsed = 0; elapsed < seconds - 1e-6; elapsed += frameTime) Step(frameTime);
        }

        // Destroys every object at once (with OnDestroy) and resets the engine state; SceneBuilder is kept.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parentTransform is null) DestroyNow(go);
            }
            objects.Clear();
            pendingDestroy.Clear();
            Application.pendingLevel = null;
            Application.loadedLevel = 0;
            Application.loadedLevelName = "Level0";
            Time.timeScale = 1;
            Time.deltaTime = 0;
            fixedTime = 0;
            Input.Clear();
            QuitRequested = false;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
        }

        static void LoadLevelNow(int level)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentTransform is null && !go.keepOnLoad) DestroyNow(go);
            }
            Application.loadedLevel = level;
            Application.loadedLevelName = "Level" + level;
            SceneBuilder?.Invoke(level);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
                DestroyTree(go);
            }
            else if (obj is Transform)
            {
                Debug.Log("Can't destroy Transform component of '" + obj.name + "'.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                c.destroyed = true;
                c.gameObject?.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
            }
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        // Awake on every not yet awoken component of the active part of this hierarchy.
        internal static void AwakeTree(GameObject go)
        {
            if (!go.active || go.destroyed) return;
            AwakeComponents(go);
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        static void AwakeComponents(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Awake(c);
        }

        internal static void Awake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour mb) Call(mb, "Awake");
        }

        // Calls a parameterless instance method (public or private, also declared in a base class) by name;
        // an exception is written to Console.Error and the loop goes on, as Unity logs and continues.
        internal static bool Call(MonoBehaviour target, string name)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method is null) return false;
            try
            {
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
            return true;
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t is not null && t != typeof(MonoBehaviour) && found is null; t = t.BaseType)
                found = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
            methods[(type, name)] = found;
            return found;
        }
    }
}
