// Stands in for the Unity engine: UnityEngine.KeyCode (the keys the code names, with Unity's numbers).
namespace UnityEngine
{
    public enum KeyCode
    {
        Keypad1 = 257,
        J = 106,
        O = 111,
        P = 112
    }
}
