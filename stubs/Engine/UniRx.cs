// Stand-in for UniRx (Reactive Extensions for Unity): BoolReactiveProperty, and cold observables from coroutines that
// run on a hidden kept object; after OnError or OnCompleted an observer gets nothing more.
using System;
using System.Collections;
using UnityEngine;

namespace UniRx
{
    public interface IObserver<T>
    {
        void OnNext(T value);
        void OnError(Exception error);
        void OnCompleted();
    }

    public interface IObservable<T>
    {
        IDisposable Subscribe(IObserver<T> observer);
    }

    public struct CancellationToken
    {
        readonly Subscription subscription;

        internal CancellationToken(Subscription subscription) { this.subscription = subscription; }

        public bool IsCancellationRequested { get { return subscription != null && subscription.disposed; } }
    }

    /// <summary>
    /// Value only holds the bool. Unlike UniRx's BoolReactiveProperty, it cannot be subscribed to,
    /// so setting it notifies nothing.
    /// </summary>
    public class BoolReactiveProperty
    {
        public BoolReactiveProperty(bool initialValue) { Value = initialValue; }

        public bool Value { get; set; }
    }

    class Subscription : IDisposable
    {
        public bool disposed;

        public void Dispose() { disposed = true; }
    }

    class Observer<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        readonly Action<Exception> onError;
        readonly Action onCompleted;
        bool stopped;

        public Observer(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public void OnNext(T value)
        {
            if (!stopped) onNext(value);
        }

        public void OnError(Exception error)
        {
            if (stopped) return;
            stopped = true;
            onError(error);
        }

        public void OnCompleted()
        {
            if (stopped) return;
            stopped = true;
            onCompleted();
        }
    }

    class FromCoroutineObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, CancellationToken, IEnumerator> coroutine;

        public FromCoroutineObservable(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine) { this.coroutine = coroutine; }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            var subscription = new Subscription();
            var safe = new Observer<T>(observer.OnNext, observer.OnError, observer.OnCompleted);
            MainThreadDispatcher.Instance.StartCoroutine(coroutine(safe, new CancellationToken(subscription)));
            return subscription;
        }
    }

    public class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;

        internal static MainThreadDispatcher Instance
        {
            get
            {
                if (instance == null) instance = Host.Hidden<MainThreadDispatcher>("MainThreadDispatcher");
                return instance;
            }
        }
    }

    public static class Observable
    {
        /// <summary>
        /// Cold: each Subscribe runs the coroutine anew; disposing the subscription cancels it.
        /// </summary>
        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine)
        {
            return new FromCoroutineObservable<T>(coroutine);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
        {
            return source.Subscribe(new Observer<T>(onNext, onError, () => { }));
        }
    }
}
