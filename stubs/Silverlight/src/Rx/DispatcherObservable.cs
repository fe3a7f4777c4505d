// Stand-in for Rx's Silverlight dispatcher operators (System.Reactive.Windows.Threading), over the stand-in's Dispatcher.
using System;
using System.Windows;
using System.Windows.Threading;

namespace System.Reactive.Linq
{
    public static class DispatcherObservable
    {
        /// <summary>Delivers the notifications through the UI dispatcher's queue.</summary>
        public static IObservable<TSource> ObserveOnDispatcher<TSource>(this IObservable<TSource> source)
        {
            return source.ObserveOn(new DispatcherSynchronizationContext(System.Windows.Deployment.Current.Dispatcher));
        }
    }
}
