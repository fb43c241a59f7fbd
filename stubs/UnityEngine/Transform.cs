// Stand-in for the Unity engine, which is not rebuilt: only the members this project calls, with plain behaviour so its code runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting it keeps the local values.</summary>
        public Transform parent
        {
            get { return mParent; }
            set
            {
                // Keeps local values as they are. Unity's setter keeps the world position instead.
                if (ReferenceEquals(value, mParent))
                {
                    return;
                }
                Detach();
                mParent = value;
                if (value is null)
                {
                    if (!mGo.mAsset)
                    {
                        EngineLoop.mRoots.Add(mGo);
                    }
                }
                else
                {
                    value.mChildren.Add(this);
                }
            }
        }

        internal void Detach()
        {
            if (mParent is null)
            {
                EngineLoop.mRoots.Remove(mGo);
            }
            else
            {
                mParent.mChildren.Remove(this);
            }
        }

        /// <summary>The parent's position plus localPosition (no rotation or scale in the sum).</summary>
        public Vector3 position
        {
            get { return mParent is null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent is null ? value : value - mParent.position; }
        }

        public Quaternion localRotation
        {
            // The assigned value is ignored and the angles are zeroed, where Unity would apply the
            // given rotation.
            set { localEulerAngles = Vector3.zero; }
        }

        public Vector3 forward
        {
            // Uses only the local y angle, ignoring the x and z angles and the parent. Unity uses
            // the full world rotation.
            get
            {
                double y = localEulerAngles.y * Math.PI / 180;
                return new Vector3((float)Math.Sin(y), 0, (float)Math.Cos(y));
            }
        }

        public int childCount
        {
            get { return mChildren.Count; }
        }

        public Transform GetChild(int index)
        {
            return mChildren[index];
        }

        /// <summary>The descendant at "A/B/C", or null.</summary>
        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string n in path.Split('/'))
            {
                t = t?.mChildren.Find(c => c.mGo.name == n);
            }
            return t;
        }

        internal IEnumerable<Transform> Tree()
        {
            return new[] { this }.Concat(mChildren.ToArray().SelectMany(c => c.Tree()));
        }

        /// <summary>Hands its place in the tree to t (a RectTransform replacing it).</summary>
        internal void MoveTo(Transform t)
        {
            t.mParent = mParent;
            t.mChildren = mChildren;
            t.localPosition = localPosition;
            t.localEulerAngles = localEulerAngles;
            t.localScale = localScale;
            mChildren.ForEach(c => c.mParent = t);
            if (!(mParent is null))
            {
                mParent.mChildren[mParent.mChildren.IndexOf(this)] = t;
            }
            mDestroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public static readonly Vector3 zero = new Vector3(), one = new Vector3(1, 1, 1);

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(Dot(this, this)); }
        }

        public Vector3 normalized
        {
            get { return magnitude > 1e-5f ? this / magnitude : zero; }
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Mathf.Clamp01(t);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float f)
        {
            return new Vector3(a.x * f, a.y * f, a.z * f);
        }

        public static Vector3 operator /(Vector3 a, float f)
        {
            return a * (1 / f);
        }
    }

    /// <summary>Only the identity rotation, the one this project uses.</summary>
    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }
}
