// Stands in for the Unity engine: UnityEngine.Animation, keeping which clip plays; nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        string m_Playing;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!m_States.TryGetValue(name, out s))
                {
                    s = new AnimationState();
                    s.name = name;
                    m_States[name] = s;
                }
                return s;
            }
        }

        /// <summary>
        /// Only records the name as the one playing, with no fade over time as in Unity, so
        /// IsPlaying just compares against the last name set.
        /// </summary>
        public void CrossFade(string animation)
        {
            m_Playing = animation;
        }

        public AnimationState PlayQueued(string animation)
        {
            if (m_Playing == null) m_Playing = animation;
            return this[animation];
        }

        public bool IsPlaying(string name)
        {
            return m_Playing == name;
        }
    }
}
