// Stand-in for the Unity player's scene: the objects in it, the messages it sends, coroutines and destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        static readonly List<GameObject> sObjects = new List<GameObject>();
        static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> sDestroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
        static readonly List<KeyValuePair<Component, string>> sPosted = new List<KeyValuePair<Component, string>>();

        internal static void Add(GameObject gameObject)
        {
            sObjects.Add(gameObject);
        }

        internal static List<GameObject> Objects()
        {
            return new List<GameObject>(sObjects);
        }

        // Live MonoBehaviours, in the order they came into the scene.
        internal static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject gameObject in sObjects)
            {
                if (gameObject.Live)
                {
                    foreach (Component component in gameObject.mComponents)
                    {
                        if (component is MonoBehaviour)
                        {
                            list.Add((MonoBehaviour)component);
                        }
                    }
                }
            }
            return list;
        }

        internal static object Send(Component component, string message, params object[] args)
        {
            Type type = component.GetType();
            string key = type.FullName + "." + message;
            MethodInfo method;
            if (!sMethods.TryGetValue(key, out method))
            {
                for (; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (MethodInfo candidate in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == message && candidate.GetParameters().Length == args.Length)
                        {
                            method = candidate;
                        }
                    }
                }
                sMethods[key] = method;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("EXCEPTION: " + e.InnerException);
                return null;
            }
        }

        internal static void Wake(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour == null)
            {
                return;
            }
            if (!behaviour.mAwoken)
            {
                behaviour.mAwoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.gameObject.Live && !behaviour.mDestroyed)
            {
                Send(behaviour, "OnEnable");
            }
        }

        // Runs a change of activation or parent, then sends Awake/OnEnable or OnDisable to what it switched.
        internal static void Change(GameObject root, Action change)
        {
            List<GameObject> hierarchy = root.Hierarchy();
            bool[] before = new bool[hierarchy.Count];
            for (int i = 0; i < hierarchy.Count; i++)
            {
                before[i] = hierarchy[i].Live;
            }
            change();
            for (int i = 0; i < hierarchy.Count; i++)
            {
                bool now = hierarchy[i].Live;
                if (now != before[i])
                {
                    foreach (Component component in hierarchy[i].mComponents.ToArray())
                    {
                        if (now)
                        {
                            Wake(component);
                        }
                        else if (component is MonoBehaviour)
                        {
                            Send(component, "OnDisable");
                        }
                    }
                }
            }
        }

        // A clone or a loaded hierarchy comes into the scene under a parent.
        internal static void Enter(GameObject root, Transform parent)
        {
            Change(root, delegate
            {
                root.transform.Attach(parent);
                foreach (GameObject gameObject in root.Hierarchy())
                {
                    gameObject.mInScene = true;
                    sObjects.Add(gameObject);
                }
            });
        }

        // A message to the scripts of the component's object on the next frame (an animation event).
        internal static void Post(Component component, string message)
        {
            sPosted.Add(new KeyValuePair<Component, string>(component, message));
        }

        // The messages posted before this frame, to the scripts of objects that are still live.
        internal static void RunPosted()
        {
            foreach (KeyValuePair<Component, string> entry in sPosted.ToArray())
            {
                sPosted.Remove(entry);
                if (!entry.Key.mDestroyed && entry.Key.gameObject.Live)
                {
                    foreach (Component component in entry.Key.gameObject.mComponents.ToArray())
                    {
                        if (component is MonoBehaviour)
                        {
                            Send(component, entry.Value);
                        }
                    }
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine();
            coroutine.mOwner = owner;
            coroutine.mRoutine = routine;
            sCoroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            if (!coroutine.mRoutine.MoveNext())
            {
                sCoroutines.Remove(coroutine);
                return;
            }
            WaitForSeconds wait = coroutine.mRoutine.Current as WaitForSeconds;
            // Any yield other than WaitForSeconds, including a nested coroutine or IEnumerator,
            // resumes on the next run. Unity would wait for a nested coroutine to finish.
            coroutine.mResumeTime = wait == null ? 0 : Engine.sTime + wait.mSeconds;
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine coroutine in sCoroutines.ToArray())
            {
                if (coroutine.mOwner.mDestroyed || !coroutine.mOwner.gameObject.Live)
                {
                    sCoroutines.Remove(coroutine);
                }
                else if (Engine.sTime + 1e-6 >= coroutine.mResumeTime)
                {
                    Step(coroutine);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            sDestroys.Add(new KeyValuePair<Object, double>(obj, Engine.sTime + delay));
        }

        // The destroys that are due at the end of this frame.
        internal static void RunDestroys()
        {
            foreach (KeyValuePair<Object, double> entry in sDestroys.ToArray())
            {
                if (Engine.sTime + 1e-6 >= entry.Value)
                {
                    sDestroys.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.mDestroyed)
            {
                return;
            }
            GameObject gameObject = obj as GameObject;
            Component component = obj as Component;
            if (gameObject != null)
            {
                List<GameObject> hierarchy = gameObject.Hierarchy();
                foreach (GameObject member in hierarchy)
                {
                    foreach (Component part in member.mComponents.ToArray())
                    {
                        DestroyNow(part);
                    }
                }
                foreach (GameObject member in hierarchy)
                {
                    member.mDestroyed = true;
                    sObjects.Remove(member);
                }
                gameObject.transform.Attach(null);
            }
            else if (component != null)
            {
                if (component is MonoBehaviour && component.gameObject.Live)
                {
                    Send(component, "OnDisable");
                }
                if (component is MonoBehaviour && ((MonoBehaviour)component).mAwoken)
                {
                    Send(component, "OnDestroy");
                }
                component.mDestroyed = true;
                component.gameObject.mComponents.Remove(component);
            }
        }

        /// <summary>
        /// Every object is dropped, including those marked DontDestroyOnLoad, and no OnDisable or
        /// OnDestroy is sent. Unity sends both when a scene unloads, and it keeps DontDestroyOnLoad
        /// objects.
        /// </summary>
        internal static void Clear()
        {
            foreach (GameObject gameObject in sObjects)
            {
                gameObject.mDestroyed = true;
                foreach (Component component in gameObject.mComponents)
                {
                    component.mDestroyed = true;
                }
            }
            sObjects.Clear();
            sCoroutines.Clear();
            sDestroys.Clear();
            sPosted.Clear();
        }
    }
}
