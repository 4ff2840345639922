// Stand-in for Thread Ninja's CielaSpike.Task: a coroutine wrapper whose State tells whether the wrapped
// routine is running, done or stopped by an error. It is run as a coroutine; each step moves the routine
// on and yields what the routine yields.
using System;
using System.Collections;
using UnityEngine;

namespace CielaSpike
{
    public enum TaskState { Init, Running, Done, Error }

    public class Task : IEnumerator
    {
        readonly IEnumerator routine;

        public Task(IEnumerator routine) { this.routine = routine; }

        public TaskState State { get; private set; }
        public object Current { get; private set; }

        public bool MoveNext()
        {
            if (State > TaskState.Running) return false;
            State = TaskState.Running;
            try
            {
                if (routine.MoveNext()) { Current = routine.Current; return true; }
                State = TaskState.Done;
            }
            catch (Exception e)
            {
                State = TaskState.Error;
                Debug.LogError(e);
            }
            Current = null;
            return false;
        }

        public void Reset() => throw new NotSupportedException();
    }
}
