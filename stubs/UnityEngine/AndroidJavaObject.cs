// Stand-in for the Unity engine (UnityEngine.AndroidJavaObject): there is no Java VM here, so its calls do nothing.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) { }
    }
}
