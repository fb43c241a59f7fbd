// Stand-in for the Unity engine, which is not rebuilt: only the members this project calls, with plain behaviour so its code runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;

        public virtual string name { get; set; }

        static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.mDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        /// <summary>Copies the tree of a GameObject (or of a Component's GameObject): names, active flags, local
        /// values and a new component of each type; then Awake on the copy, parents first.</summary>
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            List<MonoBehaviour> made = new List<MonoBehaviour>();
            GameObject copy = Copy(src, parent, made);
            // Awake goes to each copied behaviour at once, even on an inactive copy; Unity waits
            // until the copy becomes active.
            foreach (MonoBehaviour b in made)
            {
                b.Send("Awake");
            }
            return original is GameObject ? copy as T : copy.GetComponent(original.GetType()) as T;
        }

        static GameObject Copy(GameObject src, Transform parent, List<MonoBehaviour> made)
        {
            GameObject go = new GameObject(src.name);
            go.mActive = src.mActive;
            go.layer = src.layer;
            if (src.transform is RectTransform)
            {
                go.AddComponent(typeof(RectTransform), false);
            }
            // Each component after the Transform is added with default field values, unlike Unity,
            // which copies serialized fields such as references and enabled.
            foreach (Component c in src.mComponents.Skip(1))
            {
                Component n = go.AddComponent(c.GetType(), false);
                if (n is MonoBehaviour b)
                {
                    made.Add(b);
                }
            }
            Transform s = src.transform, t = go.transform;
            t.parent = parent;
            t.localPosition = s.localPosition;
            t.localEulerAngles = s.localEulerAngles;
            t.localScale = s.localScale;
            foreach (Transform child in s.mChildren)
            {
                Copy(child.gameObject, t, made);
            }
            return go;
        }

        /// <summary>At the end of the frame: OnDestroy (children too), detached from its parent.</summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                EngineLoop.mDestroys.Add(obj);
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        internal bool mActive = true;
        internal bool mAsset = EngineLoop.mLoading;

        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(Transform), false);
            if (!mAsset)
            {
                EngineLoop.mRoots.Add(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)mComponents[0]; }
        }

        public bool activeSelf
        {
            get { return mActive; }
        }

        public bool activeInHierarchy
        {
            get { return mActive && !mAsset && (transform.mParent == null || transform.mParent.gameObject.activeInHierarchy); }
        }

        /// <summary>Deactivating stops the coroutines of every behaviour it makes inactive.</summary>
        public void SetActive(bool value)
        {
            // In this stub, deactivating sends no OnDisable and activating sends no OnEnable,
            // unlike Unity.
            mActive = value;
            if (!value)
            {
                EngineLoop.mCoroutines.RemoveAll(c => !c.mOwner.gameObject.activeInHierarchy);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T), true);
        }

        internal Component AddComponent(Type type, bool awake)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.mGo = this;
            if (c is Transform t && mComponents.Count > 0)
            {
                // RectTransform: takes the place of the plain Transform.
                transform.MoveTo(t);
                mComponents[0] = t;
                return t;
            }
            mComponents.Add(c);
            // Awake is sent even when the object is inactive; Unity holds it until the object
            // becomes active.
            if (awake && !mAsset && c is MonoBehaviour b)
            {
                b.Send("Awake");
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return mComponents.OfType<T>().FirstOrDefault();
        }

        internal Component GetComponent(Type type)
        {
            return mComponents.FirstOrDefault(type.IsInstanceOfType);
        }

        public static GameObject Find(string path)
        {
            int i = path.IndexOf('/');
            string root = i < 0 ? path : path.Substring(0, i);
            foreach (GameObject go in EngineLoop.mRoots)
            {
                // Here a name without '/' matches only root objects, while Unity searches every
                // active object in the scene.
                Transform t = go.name != root ? null : i < 0 ? go.transform : go.transform.FindChild(path.Substring(i + 1));
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject mGo;

        /// <summary>
        /// Only the getter is overridden, so setting a component's name does not rename its
        /// GameObject, unlike Unity.
        /// </summary>
        public override string name
        {
            get { return mGo.name; }
        }

        public GameObject gameObject
        {
            get { return mGo; }
        }

        public Transform transform
        {
            get { return mGo.transform; }
        }

        public T GetComponent<T>()
        {
            return mGo.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            // Inactive children are included here, which Unity's GetComponentsInChildren without
            // arguments skips.
            return transform.Tree().SelectMany(t => t.mGo.mComponents.OfType<T>()).ToArray();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static Dictionary<(Type, string), MethodInfo> mMethods = new Dictionary<(Type, string), MethodInfo>();
        internal bool mStarted;

        /// <summary>Calls the method of that name without parameters, public or private, declared here or on a base.</summary>
        internal void Send(string message)
        {
            if (!mMethods.TryGetValue((GetType(), message), out MethodInfo m))
            {
                for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                mMethods[(GetType(), message)] = m;
            }
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal bool pIsLive
        {
            get { return this && enabled && gameObject.activeInHierarchy; }
        }

        /// <summary>Runs to the first yield at once; refused on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { mOwner = this, mRoutine = routine };
            EngineLoop.mCoroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines()
        {
            EngineLoop.mCoroutines.RemoveAll(c => c.mOwner == this);
        }

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.mInvokes.Add(new EngineLoop.Invocation { mOwner = this, mMethod = methodName, mAt = Time.mTime + time, mRate = repeatRate });
        }

        public void CancelInvoke()
        {
            EngineLoop.mInvokes.RemoveAll(i => i.mOwner == this);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal double mAt;
        internal int mFrame;

        /// <summary>Runs to the next yield; null waits a frame, WaitForSeconds scaled seconds.</summary>
        internal void Step()
        {
            mFrame = Time.frameCount;
            if (!mRoutine.MoveNext())
            {
                EngineLoop.mCoroutines.Remove(this);
                return;
            }
            mAt = Time.mTime + ((mRoutine.Current as WaitForSeconds)?.mSeconds ?? 0f);
        }

        internal bool pIsDue
        {
            get { return Time.frameCount > mFrame && Time.mTime >= mAt - 1e-5; }
        }
    }

    public class WaitForSeconds
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }
}
