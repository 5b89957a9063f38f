/*
 * A named worker thread that runs queued actions one after the other, in the order they were
 * queued. StopThread lets the action in progress finish and drops the ones still waiting.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace ZALNERO.Common.Logic.Tools
{
    public class ActionThread
    {
        private readonly string name;
        private readonly Queue<Action> actions = new Queue<Action>();
        private Thread thread;
        private bool stopping;

        public ActionThread(string name)
        {
            this.name = name;
        }

        public void Enqueue(Action action)
        {
            lock (actions)
            {
                actions.Enqueue(action);
                Monitor.Pulse(actions);
            }
        }

        public void StartThread()
        {
            lock (actions)
            {
                if (thread != null)
                    return;

                stopping = false;
                thread = new Thread(Run) { Name = name, IsBackground = true };
                thread.Start();
            }
        }

        public void StopThread()
        {
            Thread running;
            lock (actions)
            {
                running = thread;
                if (running == null)
                    return;

                stopping = true;
                actions.Clear();
                Monitor.Pulse(actions);
            }

            // An action that stops its own thread cannot wait for itself.
            if (running != Thread.CurrentThread)
                running.Join();

            lock (actions)
            {
                if (thread == running)
                    thread = null;
            }
        }

        private void Run()
        {
            while (true)
            {
                Action action;
                lock (actions)
                {
                    while (!stopping && actions.Count == 0)
                        Monitor.Wait(actions);

                    if (stopping)
                        return;

                    action = actions.Dequeue();
                }

                action();
            }
        }
    }
}
