/*
 * Holds up to 127 enumerators and advances each one by a single MoveNext per Run call, dropping
 * those that have finished.
 */
using System.Collections;
using System.Collections.Generic;


namespace GameSystem
{
    internal class MicroCoroutine
    {
        /// <summary>
        /// Adding a 128th routine throws. The cap also keeps the byte index in Run within range.
        /// </summary>
        private const byte STACK_SIZE = 127;
        private List<IEnumerator> _coroutines = new List<IEnumerator>();

        internal void AddCoroutine(IEnumerator enumerator)
        {
            if (_coroutines.Count == STACK_SIZE)
            {
                throw (new System.Exception("OverFlow"));
            }

            _coroutines.Add(enumerator);
        }

        internal void Run()
        {
            byte i = 0;

            while(i < _coroutines.Count)
            {
                // After RemoveAt the next routine shifts into slot i, so i is not advanced.
                if(_coroutines[i].MoveNext() == false)
                {
                    _coroutines.RemoveAt(i);
                    continue;
                }
                i++;
            }
        }
    }
}
