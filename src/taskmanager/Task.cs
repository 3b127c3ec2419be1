/*
 * Abstract task component. StartTask clears the completion flag and runs the subclass's DoStart,
 * and the subclass calls Complete when it is done, which only sets the flag.
 */
using UnityEngine;

namespace zaltanix.taskmanager
{
    public abstract class Task : MonoBehaviour
    {
        public bool isCompleted { get; private set; }

        public void StartTask()
        {
            // Cleared before DoStart so that a restarted task reads as incomplete, while a DoStart
            // that calls Complete straight away still finishes as completed.
            isCompleted = false;
            DoStart();
        }

        protected abstract void DoStart();

        protected void Complete()
        {
            isCompleted = true;
        }
    }
}
