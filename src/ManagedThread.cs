using System.Collections.Generic;
using System.Threading;

namespace Lotus.Threading
{
    /// <summary>
    /// A worker thread that runs the tasks it is given, one after another, in the order they came.
    /// The number is the Xbox 360 hardware thread it ran on; the desktop has no such affinity.
    /// </summary>
    class ManagedThread
    {
        private Queue<ThreadTask> Tasks = new Queue<ThreadTask>();
        private bool Killed = false;

        public ManagedThread(int hardwareThread)
        {
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        public void AddTask(ThreadTask task)
        {
            lock (Tasks)
            {
                Tasks.Enqueue(task);
                Monitor.Pulse(Tasks);
            }
        }

        public void KillImmediately()
        {
            lock (Tasks)
            {
                Killed = true;
                Tasks.Clear();
                Monitor.Pulse(Tasks);
            }
        }

        private void Run()
        {
            while (true)
            {
                ThreadTask task;
                lock (Tasks)
                {
                    while (!Killed && Tasks.Count == 0)
                        Monitor.Wait(Tasks);
                    if (Killed)
                        return;
                    task = Tasks.Dequeue();
                }
                task.Work();
            }
        }
    }

    class ThreadTask
    {
        public ThreadTaskDelegate Work;

        public ThreadTask(ThreadTaskDelegate work)
        {
            Work = work;
        }
    }
}
