// Stand-in for UniTask (Cysharp.Threading.Tasks): delays and yields that go on in the player loop on
// game time, and async UniTaskVoid methods.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public readonly struct UniTask : ICriticalNotifyCompletion
    {
        private readonly Func<bool> _ready;
        private readonly CancellationToken _token;

        private UniTask(Func<bool> ready, CancellationToken token) => (_ready, _token) = (ready, token);

        /// <summary>Waits on scaled game time.</summary>
        public static UniTask Delay(TimeSpan delayTimeSpan, CancellationToken cancellationToken = default)
        {
            double due = Time.timeAsDouble + delayTimeSpan.TotalSeconds;
            return new(() => Time.timeAsDouble >= due, cancellationToken);
        }

        public static UniTask Yield()
        {
            int frame = Time.frameCount;
            return new(() => Time.frameCount > frame, default);
        }

        public UniTask GetAwaiter() => this;
        public bool IsCompleted => _token.IsCancellationRequested || _ready();
        public void GetResult() => _token.ThrowIfCancellationRequested();

        public void OnCompleted(Action continuation)
        {
            var task = this;
            PlayerLoop.Timers.Add(() =>
            {
                if (!task.IsCompleted) return false;
                continuation();
                return true;
            });
        }

        public void UnsafeOnCompleted(Action continuation) => OnCompleted(continuation);
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskVoidMethodBuilder))]
    public readonly struct UniTaskVoid
    {
        public void Forget() { }
    }

    public struct AsyncUniTaskVoidMethodBuilder
    {
        public static AsyncUniTaskVoidMethodBuilder Create() => default;
        public UniTaskVoid Task => default;
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) { }
        public void SetResult() { }

        public void SetException(Exception exception)
        {
            if (exception is not OperationCanceledException) Debug.LogException(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            IAsyncStateMachine boxed = stateMachine;
            awaiter.OnCompleted(boxed.MoveNext);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            AwaitOnCompleted(ref awaiter, ref stateMachine);
    }

    public static class UniTaskCancellationExtensions
    {
        public static CancellationToken GetCancellationTokenOnDestroy(this Component component) => component.destroyCancellationToken;
    }
}
