// Stand-in for Silverlight's System.Windows.Threading: a dispatcher whose queue the plug-in host runs.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace System.Windows.Threading
{
    /// <summary>
    /// The UI thread's queue. BeginInvoke only queues; the plug-in host runs the queue on the thread
    /// it owns (Silverlight.Stub.PluginHost.RunUntilIdle). CheckAccess is true on that thread.
    /// </summary>
    public sealed class Dispatcher
    {
        readonly Queue<Action> _queue = new Queue<Action>();
        internal readonly Thread Thread;

        internal Dispatcher(Thread thread) { Thread = thread; }

        // Operations begun on the UI thread's SynchronizationContext whose completion has not come yet.
        internal int PendingOperations;

        public bool CheckAccess() { return Thread.CurrentThread == Thread; }

        public DispatcherOperation BeginInvoke(Action a) { return Enqueue(a); }

        public DispatcherOperation BeginInvoke(Delegate d, params object[] args)
        {
            return Enqueue(() =>
            {
                try { d.DynamicInvoke(args); }
                catch (TargetInvocationException e) { throw e.InnerException; }
            });
        }

        DispatcherOperation Enqueue(Action action)
        {
            lock (_queue)
            {
                _queue.Enqueue(action);
                Monitor.PulseAll(_queue);
            }
            return new DispatcherOperation();
        }

        /// <summary>Takes the next queued action, waiting up to the given time for one.</summary>
        internal bool TryDequeue(TimeSpan wait, out Action action)
        {
            lock (_queue)
            {
                if (_queue.Count == 0 && wait > TimeSpan.Zero)
                    Monitor.Wait(_queue, wait);
                action = _queue.Count > 0 ? _queue.Dequeue() : null;
                return action != null;
            }
        }
    }

    public sealed class DispatcherOperation { }

    /// <summary>Posts to the dispatcher's queue; the plug-in host installs it on its thread, as Silverlight does on the UI thread.</summary>
    public sealed class DispatcherSynchronizationContext : SynchronizationContext
    {
        readonly Dispatcher _dispatcher;

        public DispatcherSynchronizationContext(Dispatcher dispatcher) { _dispatcher = dispatcher; }

        public override void Post(SendOrPostCallback d, object state) { _dispatcher.BeginInvoke(() => d(state)); }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (_dispatcher.CheckAccess())
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEvent(false))
            {
                _dispatcher.BeginInvoke(() => { try { d(state); } finally { done.Set(); } });
                done.WaitOne();
            }
        }

        public override SynchronizationContext CreateCopy() { return new DispatcherSynchronizationContext(_dispatcher); }

        /// <summary>Counts an asynchronous operation (a network call) until its completion is posted.</summary>
        public override void OperationStarted() { Interlocked.Increment(ref _dispatcher.PendingOperations); }

        public override void OperationCompleted() { Interlocked.Decrement(ref _dispatcher.PendingOperations); }
    }
}
