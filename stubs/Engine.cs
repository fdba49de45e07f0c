// Stand-in for the Unity player loop: it loads the scene that the host built with
// new GameObject(...), sends the scripts their messages, plays frames of fixed game time (no
// real-time waiting), runs coroutines and destroys objects. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<(Object target, double at)> destroys = new List<(Object, double)>();
        private static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static double clock;
        private static int frame;
        internal static bool running;

        /// <summary>
        /// False once the game has called Application.Quit.
        /// </summary>
        public static bool Running
        {
            get { return running; }
        }

        /// <summary>
        /// Keeps an object and its children out of the scene, as a prefab asset.
        /// </summary>
        public static GameObject Prefab(GameObject root)
        {
            root.isPrefab = true;
            return root;
        }

        /// <summary>
        /// Ends the scene that was playing, then loads every object made since: Awake and OnEnable
        /// for each active one, Start before its first Update.
        /// </summary>
        public static void Load()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.loaded && go.transform.parent is null)
                {
                    Remove(go);
                }
            }
            coroutines.Clear();
            destroys.Clear();
            Physics.Reset();
            Rewired.ReInput.Reset();
            PlayerPrefs.values = null;
            // Loading a scene sets timeScale back to 1, sets Time.time and the clock back to 0 and
            // shows the cursor. In Unity, timeScale, Time.time and cursor visibility all carry
            // over from one scene to the next.
            Time.timeScale = 1f;
            Time.time = 0f;
            clock = 0;
            Cursor.visible = true;
            running = true;
            objects.ForEach(go => go.loaded = true);
            foreach (GameObject go in Live())
            {
                if (go.transform.parent is null)
                {
                    Enable(go);
                }
            }
        }

        /// <summary>
        /// The loaded scene's objects, active or not.
        /// </summary>
        public static List<GameObject> Live()
        {
            return objects.FindAll(InScene);
        }

        private static bool InScene(GameObject go)
        {
            return go.loaded && !go.destroyed && !Root(go).isPrefab;
        }

        public static GameObject Find(string name)
        {
            return Live().Find(go => go.name == name);
        }

        private static GameObject Root(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent is object)
            {
                t = t.parent;
            }
            return t.gameObject;
        }

        /// <summary>
        /// Plays frames for that much real time; game time stands still while it is stopped.
        /// </summary>
        public static void Play(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / Physics.step); frames > 0 && running; frames--)
            {
                Frame();
            }
        }

        /// <summary>
        /// One frame: the destroys asked for since the last frame (the host's commands are Unity's
        /// Update phase), FixedUpdate and a physics step (unless time is stopped), Update,
        /// coroutines, then the frame's destroys.
        /// </summary>
        public static void Frame()
        {
            frame++;
            RunDestroys();
            RunStarts();
            // FixedUpdate runs exactly once per frame here, with deltaTime set to the fixed step,
            // and not at all while timeScale is zero. Unity runs it as many times as the scaled
            // elapsed time needs, which can be zero or several times in one frame.
            if (Time.timeScale > 0f)
            {
                Time.deltaTime = Physics.step;
                Broadcast("FixedUpdate");
                Physics.Step();
            }
            // Update's deltaTime is always the fixed step times timeScale, so every frame lasts
            // the same game time. In Unity it is the measured frame time, scaled.
            Time.deltaTime = Physics.step * Time.timeScale;
            clock += Time.deltaTime;
            Time.time = (float)clock;
            RunStarts();
            Broadcast("Update");
            RunCoroutines();
            RunDestroys();
            Rewired.ReInput.EndFrame();
        }

        private static List<MonoBehaviour> Scripts(Func<MonoBehaviour, bool> filter)
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in Live())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component component in go.components)
                    {
                        if (component is MonoBehaviour script && script.enabled && filter(script))
                        {
                            scripts.Add(script);
                        }
                    }
                }
            }
            return scripts;
        }

        private static bool Active(MonoBehaviour script)
        {
            return !script.gameObject.destroyed && script.gameObject.activeInHierarchy && script.enabled;
        }

        private static void RunStarts()
        {
            for (List<MonoBehaviour> waiting = Scripts(s => s.awoken && !s.started); waiting.Count > 0; waiting = Scripts(s => s.awoken && !s.started))
            {
                foreach (MonoBehaviour script in waiting)
                {
                    if (Active(script) && !script.started)
                    {
                        script.started = true;
                        Call(script, "Start");
                    }
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour script in Scripts(s => s.started))
            {
                if (Active(script))
                {
                    Call(script, message);
                }
            }
        }

        /// <summary>
        /// Sends a message to every script on the object, as GameObject.SendMessage does.
        /// </summary>
        internal static void Send(GameObject go, string message, object argument)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour script && script.enabled && go.activeInHierarchy)
                {
                    Call(script, message, argument);
                }
            }
        }

        // Messages are found by name whatever their access, with or without their one argument.
        private static void Call(MonoBehaviour script, string message, object argument = null)
        {
            Type type = script.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(object); t = t.BaseType)
                {
                    method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == message && m.GetParameters().Length <= 1);
                }
                messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException exception)
            {
                // Unity logs a script's exception and plays on.
                Debug.LogException(exception.InnerException);
            }
        }

        // Awake (the first time) and OnEnable for every script that is now active in the hierarchy.
        private static void Enable(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour script)
                {
                    if (!script.awoken)
                    {
                        script.awoken = true;
                        Call(script, "Awake");
                    }
                    if (script.enabled)
                    {
                        Call(script, "OnEnable");
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Enable(child.gameObject);
            }
        }

        private static void Disable(GameObject go)
        {
            if (!go.activeSelf)
            {
                return;
            }
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour script && script.awoken)
                {
                    StopCoroutines(script);
                    if (script.enabled)
                    {
                        Call(script, "OnDisable");
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Disable(child.gameObject);
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.isActive == value)
            {
                return;
            }
            bool wasActive = go.activeInHierarchy;
            bool inScene = InScene(go);
            if (inScene && wasActive && !value)
            {
                Disable(go);
            }
            go.isActive = value;
            if (inScene && !wasActive && go.activeInHierarchy)
            {
                Enable(go);
            }
        }

        /// <summary>
        /// Copies the object with its children and components. References into the copied tree
        /// point at the copy; the copy enters the scene at once.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            CopyTree(original, copies);
            foreach (Object copy in copies.Values)
            {
                Remap(copy, copies);
                (copy as Component)?.Cloned();
            }
            GameObject root = (GameObject)copies[original];
            root.transform.parentTransform = null;
            root.isPrefab = false;
            foreach (Object copy in copies.Values)
            {
                if (copy is GameObject go)
                {
                    go.loaded = running;
                    objects.Add(go);
                }
            }
            root.transform.position = position;
            if (running)
            {
                Enable(root);
            }
            return root;
        }

        private static void CopyTree(GameObject go, Dictionary<Object, Object> copies)
        {
            copies[go] = go.CloneShallow();
            foreach (Component component in go.components)
            {
                copies[component] = component.CloneShallow();
            }
            foreach (Transform child in go.transform.children)
            {
                CopyTree(child.gameObject, copies);
            }
        }

        private static void Remap(Object copy, Dictionary<Object, Object> copies)
        {
            for (Type t = copy.GetType(); t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(copy);
                    if (value is Object reference && copies.TryGetValue(reference, out Object mapped))
                    {
                        field.SetValue(copy, mapped);
                    }
                    else if (value is Array array)
                    {
                        Array own = (Array)array.Clone();
                        for (int i = 0; i < own.Length; i++)
                        {
                            if (own.GetValue(i) is Object item && copies.TryGetValue(item, out Object mappedItem))
                            {
                                own.SetValue(mappedItem, i);
                            }
                        }
                        field.SetValue(copy, own);
                    }
                    else if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
                    {
                        IList own = (IList)Activator.CreateInstance(value.GetType());
                        foreach (Object item in list)
                        {
                            own.Add(copies.TryGetValue(item, out Object mappedItem) ? mappedItem : item);
                        }
                        field.SetValue(copy, own);
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            destroys.Add((target, clock + delay));
        }

        private static void RunDestroys()
        {
            foreach ((Object target, double at) in destroys.ToArray())
            {
                if (at <= clock + 1e-6)
                {
                    destroys.Remove((target, at));
                    if (target is GameObject go)
                    {
                        Remove(go);
                    }
                    else if (target is object)
                    {
                        // A destroyed component is only flagged here: it gets no OnDisable or
                        // OnDestroy, its coroutines keep running and it stays on its object's
                        // component list. Unity sends a destroyed MonoBehaviour both messages and
                        // stops its coroutines.
                        target.destroyed = true;
                    }
                }
            }
        }

        // OnDisable and OnDestroy for the object and its children, which then compare equal to null.
        private static void Remove(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            if (go.activeInHierarchy && go.loaded)
            {
                Disable(go);
            }
            go.transform.SetParent(null);
            DestroyTree(go);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component component in go.components)
            {
                if (component is MonoBehaviour script && script.awoken)
                {
                    StopCoroutines(script);
                    Call(script, "OnDestroy");
                }
                component.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            coroutines.ForEach(c => c.stopped |= c.owner == owner);
        }

        /// <summary>
        /// Runs the routine up to its first yield; it resumes after Update once its wait is over.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        private static void Advance(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                more = false;
            }
            if (!more)
            {
                coroutine.stopped = true;
                return;
            }
            coroutine.resumeFrame = frame + 1;
            // Any yielded value other than WaitForSeconds resumes after the next frame's Update,
            // including null, a nested Coroutine, WaitForEndOfFrame and WaitForFixedUpdate. Unity
            // waits for a yielded Coroutine to finish and resumes the other two at their own
            // points in the frame.
            coroutine.resumeAt = coroutine.routine.Current is WaitForSeconds wait ? clock + wait.seconds : 0;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.stopped && frame >= coroutine.resumeFrame && clock >= coroutine.resumeAt - 1e-6)
                {
                    Advance(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.stopped);
        }
    }
}
