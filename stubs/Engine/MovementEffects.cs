// Stand-in for More Effective Coroutines (MovementEffects.Timing): float-yielding coroutines, run by a hidden kept
// object's Update. A yielded value is the LocalTime to resume at; WaitUntilDone waits for another routine to end.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MovementEffects
{
    public class Timing : MonoBehaviour
    {
        class Routine
        {
            public IEnumerator<float> coroutine;
            public string tag;
            public float resumeAt;
            public IEnumerator<float> waitFor;
        }

        public const float WaitForOneFrame = float.NegativeInfinity;
        public static float LocalTime;
        static Timing instance;
        static IEnumerator<float> pendingWait;
        readonly List<Routine> routines = new List<Routine>();

        static Timing Instance
        {
            get
            {
                if (instance == null) instance = Host.Hidden<Timing>("Timing Controller");
                return instance;
            }
        }

        /// <summary>
        /// Runs the routine to its first yield at once; the routine itself is the handle.
        /// </summary>
        public static IEnumerator<float> RunCoroutine(IEnumerator<float> coroutine, string tag = null)
        {
            var routine = new Routine { coroutine = coroutine, tag = tag };
            Instance.routines.Add(routine);
            Instance.Step(routine);
            return coroutine;
        }

        public static float WaitForSeconds(float waitTime) { return LocalTime + waitTime; }

        public static float WaitUntilDone(IEnumerator<float> otherCoroutine)
        {
            pendingWait = otherCoroutine;
            return float.NaN;
        }

        public static int KillCoroutines(string tag)
        {
            return Instance.routines.RemoveAll(r => r.tag == tag);
        }

        void Update()
        {
            LocalTime += Time.deltaTime;
            foreach (Routine r in routines.ToList())
            {
                if (!routines.Contains(r) || LocalTime < r.resumeAt) continue;
                if (r.waitFor != null && routines.Any(o => o.coroutine == r.waitFor)) continue;
                Step(r);
            }
        }

        void Step(Routine r)
        {
            bool running;
            try
            {
                running = r.coroutine.MoveNext();
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
                running = false;
            }
            if (!running)
            {
                routines.Remove(r);
                return;
            }
            r.waitFor = float.IsNaN(r.coroutine.Current) ? pendingWait : null;
            r.resumeAt = r.waitFor != null ? float.NegativeInfinity : r.coroutine.Current;
        }
    }
}
