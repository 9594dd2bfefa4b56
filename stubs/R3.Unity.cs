// Stand-in for R3's Unity integration: AddTo(Component), and game time as R3's default time provider.
using System;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace R3
{
    public static class ComponentDisposableExtensions
    {
        /// <summary>Disposes when the component's object is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            component.destroyCancellationToken.Register(disposable.Dispose);
            return disposable;
        }
    }

    internal sealed class GameTimeProvider : TimeProvider
    {
        public override long TimestampFrequency => TimeSpan.TicksPerSecond;
        public override long GetTimestamp() => (long)(Time.timeAsDouble * TimeSpan.TicksPerSecond);
        /// <summary>
        /// Timers are polled through PlayerLoop.Timers and follow scaled game time, while
        /// TimeProvider.System fires timers on thread-pool threads by the wall clock.
        /// </summary>
        public override ITimer CreateTimer(TimerCallback callback, object state, TimeSpan dueTime, TimeSpan period) =>
            new GameTimer(callback, state, dueTime, period);

        private sealed class GameTimer : ITimer
        {
            private readonly TimerCallback _callback;
            private readonly object _state;
            private double _due;
            private TimeSpan _period;
            private bool _disposed;

            public GameTimer(TimerCallback callback, object state, TimeSpan dueTime, TimeSpan period)
            {
                (_callback, _state) = (callback, state);
                Change(dueTime, period);
                PlayerLoop.Timers.Add(Poll);
            }

            public bool Change(TimeSpan dueTime, TimeSpan period)
            {
                _due = dueTime == Timeout.InfiniteTimeSpan ? double.MaxValue : Time.timeAsDouble + dueTime.TotalSeconds;
                _period = period;
                return true;
            }

            private bool Poll()
            {
                if (!_disposed && Time.timeAsDouble >= _due)
                {
                    _due = _period > TimeSpan.Zero ? _due + _period.TotalSeconds : double.MaxValue;
                    _callback(_state);
                }
                return _disposed;
            }

            public void Dispose() => _disposed = true;

            public ValueTask DisposeAsync()
            {
                Dispose();
                return default;
            }
        }
    }
}

namespace R3.Triggers
{
    /// <summary>The namespace of R3's Unity triggers; the game uses none of them.</summary>
    public static class ObservableTriggers { }
}
