using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace TeltaVio.Utilities
{
    public class MainThreadDispatcher : Singleton<MainThreadDispatcher>
    {
        private readonly Queue<Action> _executionQueue = new Queue<Action>();

        private MainThreadDispatcher() { }
        
        /// <summary>
        /// Unity calls Update on the main thread each frame, so queued work runs there.
        /// </summary>
        public void Update()
        {
            lock (_executionQueue)
            {
                while (_executionQueue.Count > 0)
                {
                    // Starting a coroutine runs it up to its first yield while the lock is held.
                    // An item enqueued from inside re-enters the lock and is drained in this same
                    // loop.
                    _executionQueue.Dequeue().Invoke();
                }
            }
        }

        /// <summary>
        /// Locks the queue and adds the IEnumerator to the queue
        /// </summary>
        /// <param name="action">IEnumerator function that will be executed from the main thread.</param>
        public void Enqueue(IEnumerator action)
        {
            lock (_executionQueue)
            {
                // Each entry starts a coroutine. Code after the first yield continues on later
                // frames.
                _executionQueue.Enqueue(() =>
                {
                    StartCoroutine(action);
                });
            }
        }

        /// <summary>
        /// Locks the queue and adds the Action to the queue
        /// </summary>
        /// <param name="action">function that will be executed from the main thread.</param>
        public void Enqueue(Action action)
        {
            Enqueue(ActionWrapper(action));
        }
        /// <summary>
        /// The action runs right away when started, then yields once so the coroutine ends next
        /// frame.
        /// </summary>
        IEnumerator ActionWrapper(Action a)
        {
            a();
            yield return null;
        }
    }
}
