// Stand-in for the Unity engine, which is not rebuilt: only the members this project calls, with plain behaviour so its code runs.
using System;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class Renderer : Component
    {
        public string sortingLayerName;
        public int sortingOrder;
    }

    /// <summary>Keeps the state last cross-faded to (pState) and the last trigger (pTrigger).</summary>
    public class Animator : Behaviour
    {
        public string pState { get; private set; }

        public string pTrigger { get; private set; }

        public void SetTrigger(string name)
        {
            pTrigger = name;
        }

        /// <summary>
        /// In this stub the state switches at once with no blend, unlike Unity's timed cross-fade.
        /// </summary>
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration)
        {
            pState = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { mName = pState };
        }
    }

    public struct AnimatorStateInfo
    {
        internal string mName;

        public bool IsName(string name)
        {
            return name == mName;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;
    }

    public class CharacterController : Component
    {
        /// <summary>The last motion over Time.deltaTime.</summary>
        public Vector3 velocity { get; private set; }

        /// <summary>
        /// In this stub the transform moves by the full motion with no collision, slope or step
        /// handling, and nothing is returned; Unity's CharacterController collides and returns
        /// CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion)
        {
            transform.position += motion;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
        }
    }

    /// <summary>Playing prints "[audio] clip name".</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
            PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("[audio] " + clip?.name);
        }

        public void Stop()
        {
        }

        public void Pause()
        {
        }

        public void UnPause()
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }
}
