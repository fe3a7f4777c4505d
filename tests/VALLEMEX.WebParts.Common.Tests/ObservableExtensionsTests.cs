/*
 * Drives OnTimeoutDo on a HistoricalScheduler, whose clock moves only when AdvanceBy is called, so
 * the 20-second timeout is tested without waiting. Three subscriptions cover the three outcomes:
 * no value in time, an error from the source, and a value before the deadline. The call and error
 * lists are cleared between cases, but received is not.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using VALLEMEX.WebParts.ExtensionMethods;
using Xunit;

public class ObservableExtensionsTests
{
    [Fact]
    public void OnTimeoutDo_calls_the_timeout_or_error_action_and_passes_values_in_time()
    {
        var scheduler = new HistoricalScheduler();
        var calls = new List<string>();
        var received = new List<int>();
        var errors = new List<Exception>();

        // Nothing arrives in time: onTimeout, and the subscriber sees the TimeoutException.
        new Subject<int>().OnTimeoutDo(() => calls.Add("timeout"), TimeSpan.FromSeconds(20), e => calls.Add("error"), scheduler)
                          .Subscribe(received.Add, errors.Add);
        // Twenty-one seconds is just past the 20-second limit, so the timeout fires exactly once.
        scheduler.AdvanceBy(TimeSpan.FromSeconds(21));
        Assert.Equal(new[] { "timeout" }, calls);
        Assert.IsType<TimeoutException>(Assert.Single(errors));

        // An error: onError with it, and on to the subscriber.
        calls.Clear();
        errors.Clear();
        var failing = new Subject<int>();
        failing.OnTimeoutDo(() => calls.Add("timeout"), TimeSpan.FromSeconds(20), e => calls.Add("error " + e.Message), scheduler)
               .Subscribe(received.Add, errors.Add);
        failing.OnError(new InvalidOperationException("refused"));
        Assert.Equal(new[] { "error refused" }, calls);
        Assert.Equal("refused", Assert.Single(errors).Message);

        // A value in time passes through; no action runs.
        calls.Clear();
        var answering = new Subject<int>();
        answering.OnTimeoutDo(() => calls.Add("timeout"), TimeSpan.FromSeconds(20), e => calls.Add("error"), scheduler)
                 .Subscribe(received.Add, errors.Add);
        scheduler.AdvanceBy(TimeSpan.FromSeconds(5));
        answering.OnNext(7);
        answering.OnCompleted();
        // The sequence has already completed, so moving 30 more seconds must not fire the timeout.
        scheduler.AdvanceBy(TimeSpan.FromSeconds(30));
        Assert.Equal(new[] { 7 }, received);
        Assert.Empty(calls);
    }
}
