// Stand-in for the phone's main (UI) thread loop: work posted to it runs on the thread that pumps it.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace AndroidDevice
{
    public class MainLoop : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _queue =
            new BlockingCollection<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Current == this)
            {
                d(state);
                return;
            }

            using (var done = new ManualResetEventSlim())
            {
                Post(_ => { d(state); done.Set(); }, null);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// Runs the work that is waiting, and the work that it posts in turn.
        /// </summary>
        public void RunUntilIdle()
        {
            while (_queue.TryTake(out var work)) work.Callback(work.State);
        }

        /// <summary>
        /// Lets time pass: runs work as it arrives, timers' work included, for the given time.
        /// </summary>
        public void RunFor(TimeSpan time)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < time)
            {
                if (_queue.TryTake(out var work, time - clock.Elapsed)) work.Callback(work.State);
            }
        }
    }
}
