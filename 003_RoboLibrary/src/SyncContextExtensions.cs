/*
 * Adds a delayed Post: after the given delay, a one-shot timer queues the action on the captured
 * context.
 */
using System;
using System.Threading;

namespace RoboLibrary
{
    public static class SyncContextExtensions
    {
        public static void Post(this SynchronizationContext context, TimeSpan delay, Action action)
        {
            Timer timer = null;

            // The timer is created disabled, so the callback cannot run before timer is assigned.
            timer = new Timer(delegate(object ignore)
            {
                timer.Dispose();
                context.Post(ignore2 => action(), null);
            }, null, TimeSpan.FromMilliseconds(-1), TimeSpan.FromMilliseconds(-1));
            timer.Change(delay, TimeSpan.FromMilliseconds(-1));
        }
    }
}
