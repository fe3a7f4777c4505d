using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace VALLEMEX.WebParts.ExtensionMethods
{
    public static class ObservableExtensions
    {
        /// <summary>
        /// Passes the source's values on. If nothing arrives within dueTime, onTimeout is called;
        /// on any other error, onError is called. Either way the error (a TimeoutException for the
        /// timeout) then goes on to the subscriber, as with Do.
        /// </summary>
        public static IObservable<T> OnTimeoutDo<T>(this IObservable<T> source, Action onTimeout, TimeSpan dueTime, Action<Exception> onError, IScheduler scheduler = null)
        {
            return source.Timeout(dueTime, scheduler ?? Scheduler.Default)
                         .Do(value => { }, exception =>
                         {
                             if (exception is TimeoutException)
                                 onTimeout();
                             else
                                 onError(exception);
                         });
        }
    }
}
