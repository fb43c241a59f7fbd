/*
 * Drives simple UI tweens. The base advances its own clock each frame and turns it into a 0 to 1
 * factor for the subclass to sample. At the end it disables itself and runs its finished
 * callbacks. UITweenPosition samples by moving the rect's anchored position between two points.
 * ResetToBeginning applies the start pose, but the component must be enabled again to run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UGUI
{
    public abstract class UITweenerBase : MonoBehaviour
    {
        public float duration = 1f;
        private float mTime;
        private List<Action<UITweenerBase>> mOnFinished = new List<Action<UITweenerBase>>();

        public void AddOnFinished(Action<UITweenerBase> action)
        {
            mOnFinished.Add(action);
        }

        public void RemoveAllOnFinished()
        {
            mOnFinished.Clear();
        }

        public void ResetToBeginning()
        {
            mTime = 0f;
            Sample(0f);
        }

        /// <summary>
        /// At the end it disables itself and calls a copy of the list, so a callback may add the
        /// next move.
        /// </summary>
        void Update()
        {
            mTime += Time.deltaTime;
            // A duration of 0 or less jumps straight to the end; with duration 2 and 0.5 seconds
            // elapsed the factor is 0.25.
            float factor = duration > 0f ? Mathf.Clamp01(mTime / duration) : 1f;
            Sample(factor);
            if (factor >= 1f)
            {
                enabled = false;
                foreach (Action<UITweenerBase> action in mOnFinished.ToArray())
                {
                    action(this);
                }
            }
        }

        protected abstract void Sample(float factor);
    }

    public class UITweenPosition : UITweenerBase
    {
        public Vector3 from;
        public Vector3 to;

        protected override void Sample(float factor)
        {
            GetComponent<RectTransform>().anchoredPosition = Vector3.Lerp(from, to, factor);
        }
    }
}
