// Stand-in for the game engine's player loop: the life-cycle messages found by name on each
// component (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), coroutines, deferred Destroy and
// the frame step. The program that plays the engine's part calls Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static double now;
        static long frame;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Exceptions thrown by the game's scripts; the engine logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>One frame: pending scene loads, Start, Update, coroutines, end of frame, destroys.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            now += deltaTime;
            frame++;
            SceneManager.FinishPending();
            List<MonoBehaviour> live = Behaviours().ToList();
            foreach (MonoBehaviour mb in live)
                if (!mb.started && Running(mb)) { mb.started = true; Send(mb, "Start"); }
            // Only Start and Update are sent each frame. Unity also sends FixedUpdate and
            // LateUpdate, but this stub never calls either, so code placed in them does not run
            // here.
            foreach (MonoBehaviour mb in live)
                if (mb.started && Running(mb)) Send(mb, "Update");
            Resume(c => !(c.waitingOn is WaitForEndOfFrame));
            Resume(c => c.waitingOn is WaitForEndOfFrame);
            Input.EndFrame();
            FlushDestroy();
        }

        /// <summary>Destroys every scene and coroutine, so that a new run starts from nothing.</summary>
        public static void Reset()
        {
            foreach (GameObject go in SceneManager.AllScenes().SelectMany(s => s.roots).ToList()) DestroyNow(go);
            SceneManager.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            Exceptions.Clear();
        }

        public static IEnumerable<GameObject> AllGameObjects()
        {
            return SceneManager.AllScenes().SelectMany(s => s.roots.ToList()).SelectMany(Tree);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return AllGameObjects().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());
        }

        static bool Running(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message by name if the component has it; an exception is logged.</summary>
        public static void Send(Component c, string message)
        {
            if (message == "OnEnable" && c is MonoBehaviour on) on.onEnableCalled = true;
            if (message == "OnDisable" && c is MonoBehaviour off)
            {
                if (!off.onEnableCalled) return;
                off.onEnableCalled = false;
            }
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null) return;
            // The return value is dropped, so a Start declared as IEnumerator never runs its body
            // in this stub. Unity runs such a Start as a coroutine.
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Log(e.InnerException); }
        }

        public static void Log(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        /// <summary>Awake once, then OnEnable while enabled, on an object active in a loaded scene.</summary>
        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.onEnableCalled && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void Activated(GameObject go)
        {
            if (!go.sceneData.isLoaded || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Awaken(c);
            foreach (Transform child in go.transform.children.ToList()) Activated(child.gameObject);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    Send(mb, "OnDisable");
                }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivated(child.gameObject);
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) c.stopped = true;
        }

        static bool Ready(Coroutine c)
        {
            if (frame <= c.yieldFrame && !(c.waitingOn is WaitForEndOfFrame)) return false;
            switch (c.waitingOn)
            {
                case WaitForSeconds _: return now + 1e-9 >= c.resumeAt;
                case WaitUntil w: return w.predicate();
                case WaitWhile w: return !w.predicate();
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                case Coroutine inner: return inner.finished || inner.stopped;
                default: return true;
            }
        }

        static void Resume(Func<Coroutine, bool> phase)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.stopped || c.finished || c.owner.destroyed || !phase(c)) continue;
                bool ready;
                try { ready = Ready(c); }
                catch (Exception e) { Log(e); c.stopped = true; continue; }
                if (ready) Advance(c);
            }
            coroutines.RemoveAll(c => c.stopped || c.finished);
        }

        /// <summary>Runs the coroutine to its next yield and records what it waits on.</summary>
        static void Advance(Coroutine c)
        {
            while (!c.stopped)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Log(e); c.stopped = true; return; }
                if (c.stopped) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.finished = true; return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingOn = current;
                c.yieldFrame = frame;
                if (current is WaitForSeconds w) c.resumeAt = now + w.seconds;
                return;
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void FlushDestroy()
        {
            foreach (Object obj in toDestroy.ToList()) DestroyNow(obj);
            toDestroy.Clear();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivated(go);
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyComponent(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                else go.sceneData.roots.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb && comp.gameObject.activeInHierarchy)
                {
                    StopCoroutines(mb, x => true);
                    Send(mb, "OnDisable");
                }
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                if (mb.awoken) Send(mb, "OnDestroy");
            }
            c.destroyed = true;
        }
    }
}
