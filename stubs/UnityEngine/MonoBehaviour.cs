// Stand-in for the Unity engine: scripts, Invoke and coroutines, run by Host's frames.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Call { owner = this, method = methodName, due = Host.time + time, frame = Host.frameCount });
        }
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Host.Advance(new Host.Call { owner = this, routine = routine });
            return null;
        }
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Host.Method(GetType(), methodName).Invoke(this, null));
        }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
