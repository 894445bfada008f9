// Stand-in for Unity's UnityEngine.MonoBehaviour (no real engine here): coroutines run by Engine.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine to its first yield at once; Unity refuses to start one on an inactive object.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log(string.Format("Coroutine couldn't be started because the game object '{0}' is inactive!", name));
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(c => c.owner == this);
        }
    }
}
