/*
 * Runs work queued from any thread inside this component's Update, on Unity's main loop. Callers
 * reach it through the singleton Instance, so an object with this component must exist in a scene.
 * Both Enqueue overloads queue a closure that starts a coroutine, and a plain Action is wrapped in
 * a coroutine that calls it immediately.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyMonetization
{
    public class UnityMainThreadDispatcher : MonoBehaviour
    {
        public static UnityMainThreadDispatcher Instance { get; private set; }

        /// <summary>
        /// Static and shared by every copy; all access goes through lock on the queue itself.
        /// </summary>
        private static readonly Queue<Action> _executionQueue = new Queue<Action>();
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this.gameObject);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

        private void Update()
        {
            // The lock is held for the whole drain; because C# locks are reentrant, an action that
            // enqueues more work on this thread is drained in the same Update.
            lock (_executionQueue)
            {
                while (_executionQueue.Count > 0)
                {
                    _executionQueue.Dequeue().Invoke();
                }
            }
        }

        public void Enqueue(IEnumerator action)
        {
            lock (_executionQueue)
            {
                _executionQueue.Enqueue(() =>
                {
                    StartCoroutine(action);
                });
            }
        }

        public void Enqueue(Action action)
        {
            Enqueue(ActionWrapper(action));
        }


        IEnumerator ActionWrapper(Action a)
        {
            a();
            yield return null;
        }
    }
}
