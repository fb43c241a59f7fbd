// Stand-in for the Unity engine, which is not rebuilt: only the members this project calls, with plain behaviour so its code runs.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>Stand-in only: the frame loop that Unity runs, driven by the host and the tests.</summary>
    public static class EngineLoop
    {
        internal class Invocation
        {
            internal MonoBehaviour mOwner;
            internal string mMethod;
            internal double mAt;
            internal float mRate;
        }

        internal static List<GameObject> mRoots = new List<GameObject>();
        internal static List<Object> mDestroys = new List<Object>();
        internal static List<Coroutine> mCoroutines = new List<Coroutine>();
        internal static List<Invocation> mInvokes = new List<Invocation>();
        internal static bool mLoading;
        static double mFixedTime;

        /// <summary>One frame of 1/60 s unscaled: Starts, FixedUpdates for each 0.02 s of scaled time, Updates,
        /// coroutines, invokes, LateUpdates, then the destroys.</summary>
        public static void RunFrame()
        {
            // In this stub every frame lasts exactly 1/60 s of unscaled time, whereas Unity
            // measures the real time between frames.
            const float dt = 1f / 60;
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.mUnscaledTime += dt;
            Time.mTime += Time.deltaTime = dt * Time.timeScale;
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            mRoots.ToList().ForEach(go => Collect(go, live));
            foreach (MonoBehaviour b in live.Where(b => !b.mStarted && b.pIsLive))
            {
                b.mStarted = true;
                b.Send("Start");
            }
            float delta = Time.deltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            for (mFixedTime += delta; mFixedTime >= Time.fixedDeltaTime - 1e-6; mFixedTime -= Time.fixedDeltaTime)
            {
                Send(live, "FixedUpdate");
            }
            Time.deltaTime = delta;
            Send(live, "Update");
            foreach (Coroutine c in mCoroutines.ToList().Where(c => mCoroutines.Contains(c) && c.pIsDue))
            {
                if (c.mOwner)
                {
                    c.Step();
                }
                else
                {
                    mCoroutines.Remove(c);
                }
            }
            foreach (Invocation i in mInvokes.ToList().Where(i => mInvokes.Contains(i) && Time.mTime >= i.mAt - 1e-5))
            {
                if (i.mRate < 0 || !i.mOwner)
                {
                    mInvokes.Remove(i);
                }
                i.mAt += i.mRate;
                if (i.mOwner)
                {
                    i.mOwner.Send(i.mMethod);
                }
            }
            Send(live, "LateUpdate");
            while (mDestroys.Count > 0)
            {
                Object o = mDestroys[0];
                mDestroys.RemoveAt(0);
                if (o is GameObject go && go)
                {
                    go.transform.Detach();
                }
                else if (o is Component c && c)
                {
                    c.gameObject.mComponents.Remove(c);
                }
                Kill(o, true);
            }
        }

        static void Collect(GameObject go, List<MonoBehaviour> live)
        {
            if (go.mActive)
            {
                live.AddRange(go.mComponents.OfType<MonoBehaviour>());
                go.transform.mChildren.ForEach(t => Collect(t.gameObject, live));
            }
        }

        static void Send(List<MonoBehaviour> live, string message)
        {
            foreach (MonoBehaviour b in live.Where(b => b.mStarted && b.pIsLive))
            {
                b.Send(message);
            }
        }

        /// <summary>Marks it destroyed, its components and children too, OnDestroy first when message.</summary>
        static void Kill(Object o, bool message)
        {
            if (!o)
            {
                return;
            }
            if (o is GameObject go)
            {
                go.mComponents.ToList().ForEach(c => Kill(c, message));
                go.transform.mChildren.ToList().ForEach(t => Kill(t.gameObject, message));
            }
            if (message && o is MonoBehaviour b)
            {
                b.Send("OnDestroy");
            }
            o.mDestroyed = true;
        }

        /// <summary>For tests: every scene object counts as destroyed (no messages); time and input cleared.</summary>
        public static void Reset()
        {
            mRoots.ToList().ForEach(go => Kill(go, false));
            mRoots.Clear();
            mDestroys.Clear();
            mCoroutines.Clear();
            mInvokes.Clear();
            Time.mTime = Time.mUnscaledTime = mFixedTime = 0;
            Time.deltaTime = Time.unscaledDeltaTime = Time.frameCount = 0;
            Time.timeScale = 1f;
            Input.mKeys.Clear();
            Input.mousePosition = Vector3.zero;
            RenderSettings.fog = false;
            RenderSettings.fogColor = new Color();
            RenderSettings.fogMode = 0;
            RenderSettings.fogStartDistance = RenderSettings.fogEndDistance = 0;
            Random.mRandom = new System.Random(1);
        }

        /// <summary>kind "click", "down" or "up" to every handler on the object; false when it is not active.</summary>
        public static bool Pointer(GameObject go, string kind)
        {
            if (!go || !go.activeInHierarchy)
            {
                return false;
            }
            PointerEventData data = new PointerEventData();
            foreach (Component c in go.mComponents.ToList())
            {
                if (kind == "click")
                {
                    (c as IPointerClickHandler)?.OnPointerClick(data);
                }
                else if (kind == "down")
                {
                    (c as IPointerDownHandler)?.OnPointerDown(data);
                }
                else
                {
                    (c as IPointerUpHandler)?.OnPointerUp(data);
                }
            }
            return true;
        }
    }
}
