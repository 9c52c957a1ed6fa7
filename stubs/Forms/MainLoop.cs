// Stand-in for the phone's main (UI) thread: Android's Looper/Handler, iOS's main run loop. Work posted
// from any thread waits in a queue until the thread that owns the loop pumps it; timers fire on that
// loop too. The thread that called Attach is the main thread, and awaits made there come back to it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Stubs
{
    public static class MainLoop
    {
        class Timer { public DateTime Due; public TimeSpan Interval; public Func<bool> Tick; }

        static readonly object gate = new object();
        static readonly Queue<Action> queue = new Queue<Action>();
        static readonly List<Timer> timers = new List<Timer>();

        /// <summary>The main thread: the one that called Attach.</summary>
        public static Thread Thread { get; private set; }

        public static bool IsMainThread => Thread.CurrentThread == Thread;

        /// <summary>Makes the calling thread the main thread, with an empty queue and no timers.</summary>
        public static void Attach()
        {
            lock (gate) { queue.Clear(); timers.Clear(); }
            Thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new Context());
        }

        /// <summary>Queues work for the main thread (Handler.post); it runs at the next pump.</summary>
        public static void Post(Action action)
        {
            lock (gate) { queue.Enqueue(action); Monitor.PulseAll(gate); }
        }

        /// <summary>Calls tick on the main thread every interval for as long as it returns true.</summary>
        public static void StartTimer(TimeSpan interval, Func<bool> tick)
        {
            lock (gate) { timers.Add(new Timer { Due = DateTime.UtcNow + interval, Interval = interval, Tick = tick }); Monitor.PulseAll(gate); }
        }

        /// <summary>Runs the queued work and the due timers until none is ready; returns how many ran.</summary>
        public static int Pump()
        {
            int ran = 0;
            while (TryTake(out Action action)) { action(); ran++; }
            return ran;
        }

        /// <summary>Pumps, waiting for work, until the condition holds (true) or the timeout passes (false).</summary>
        public static bool RunUntil(Func<bool> condition, TimeSpan timeout)
        {
            DateTime end = timeout == System.Threading.Timeout.InfiniteTimeSpan ? DateTime.MaxValue : DateTime.UtcNow + timeout;
            while (true)
            {
                Pump();
                if (condition()) return true;
                lock (gate)
                {
                    DateTime now = DateTime.UtcNow;
                    if (now >= end) return false;
                    if (queue.Count > 0) continue;
                    DateTime next = timers.Count > 0 ? timers.Min(t => t.Due) : end;
                    double wait = Math.Min((Min(next, end) - now).TotalMilliseconds, 50);
                    if (wait > 0) Monitor.Wait(gate, TimeSpan.FromMilliseconds(wait));
                }
            }
        }

        static DateTime Min(DateTime a, DateTime b) => a < b ? a : b;

        static bool TryTake(out Action action)
        {
            lock (gate)
            {
                if (queue.Count > 0) { action = queue.Dequeue(); return true; }
                Timer timer = timers.Where(t => t.Due <= DateTime.UtcNow).OrderBy(t => t.Due).FirstOrDefault();
                action = null;
                if (timer == null) return false;
                timers.Remove(timer);
                action = () =>
                {
                    if (!timer.Tick()) return;
                    timer.Due = DateTime.UtcNow + timer.Interval;
                    lock (gate) timers.Add(timer);
                };
                return true;
            }
        }

        /// <summary>The main thread's SynchronizationContext: continuations of awaits made there are posted back.</summary>
        class Context : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainLoop.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread) { d(state); return; }
                Exception error = null;
                using (var done = new ManualResetEventSlim())
                {
                    MainLoop.Post(() => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } });
                    done.Wait();
                }
                if (error != null) throw error;
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
