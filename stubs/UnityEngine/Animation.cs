// Stand-in for UnityEngine.Animator, RuntimeAnimatorController, AnimationClip and AnimationEvent: the state the code sets and reads, nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public string functionName = string.Empty;
        public string stringParameter = string.Empty;
        public float floatParameter;
        public int intParameter;
        public float time;
    }

    public class AnimationClip : Object
    {
        private List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public float length { get; set; }

        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
            set { m_Events = value == null ? new List<AnimationEvent>() : new List<AnimationEvent>(value); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            m_Events.Add(evt);
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        private readonly int m_Name;

        internal AnimatorStateInfo(int shortNameHash)
        {
            m_Name = shortNameHash;
        }

        public bool IsName(string name)
        {
            return Animator.StringToHash(name) == m_Name;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        private int currentState;

        public RuntimeAnimatorController runtimeAnimatorController = new RuntimeAnimatorController();

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261u;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619u;
                }
                return (int)hash;
            }
        }

        /// <summary>
        /// A state counts here only when a clip of runtimeAnimatorController has that hashed name,
        /// whereas Unity checks the states of the controller itself.
        /// </summary>
        public bool HasState(int layerIndex, int stateID)
        {
            if (runtimeAnimatorController == null) return false;
            foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
            {
                if (clip != null && StringToHash(clip.name) == stateID) return true;
            }
            return false;
        }

        public void Play(string stateName)
        {
            currentState = StringToHash(stateName);
        }

        /// <summary>
        /// The duration is ignored and the state switches at once, unlike Unity's blended
        /// transition.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            currentState = StringToHash(stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(currentState);
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        /// <summary>
        /// Advances nothing here, unlike Unity's Animator.Update.
        /// </summary>
        public void Update(float deltaTime)
        {
        }
    }
}
