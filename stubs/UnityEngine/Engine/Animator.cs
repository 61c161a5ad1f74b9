// Stands in for the Unity engine: UnityEngine.Animator, keeping the state asked for; nothing moves.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal string m_State;

        public void CrossFade(string stateName, float transitionDuration)
        {
            m_State = stateName;
        }
    }
}
