/*
 * Runs queued routines on a single Unity coroutine. StartUpdateCoroutine adds a routine to a
 * MicroCoroutine and starts the runner on first use. The runner then steps every queued routine
 * once per frame until End stops it.
 */
using System.Collections;
using UnityEngine;

namespace GameSystem
{
    public class CoroutineManager : MonoBehaviour
    {
        private MicroCoroutine updateMicroCoroutine = new MicroCoroutine();
        private Coroutine runner;

        public void StartUpdateCoroutine(IEnumerator routine)
        {
            updateMicroCoroutine.AddCoroutine(routine);
            if (runner == null)
            {
                runner = StartCoroutine(RunUpdateMicroCoroutine());
            }
        }
        /// <summary>
        /// Routines still queued stay in the list after End and resume once a later
        /// StartUpdateCoroutine restarts the runner.
        /// </summary>
        public void End()
        {
            if (runner != null)
            {
                StopCoroutine(runner);
                runner = null;
            }
        }


        private IEnumerator RunUpdateMicroCoroutine()
        {
            while (true)
            {
                yield return null;
                updateMicroCoroutine.Run();
            }
        }
    }
}
