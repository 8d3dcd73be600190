// Stand-in for UniRx, Reactive Extensions for Unity (not UniRx itself): the members the game's
// scripts call, running on the engine stand-in's frame loop and scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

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

    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    class Observer<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        public Observer(Action<T> onNext) { this.onNext = onNext; }
        public void OnNext(T value) { onNext(value); }
        public void OnError(Exception error) { throw error; }
        public void OnCompleted() { }
    }

    class Disposable : IDisposable
    {
        Action dispose;
        public Disposable(Action dispose) { this.dispose = dispose; }
        public void Dispose() { var d = dispose; dispose = null; if (d != null) d(); }
    }

    class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;
        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer); }
    }

    public class Subject<T> : IObservable<T>, IObserver<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public virtual void OnNext(T value) { foreach (var o in observers.ToArray()) o.OnNext(value); }
        public void OnError(Exception error) { foreach (var o in observers.ToArray()) o.OnError(error); }
        /// <summary>
        /// Observers stay subscribed after completion, and later OnNext calls still reach them,
        /// unlike UniRx, where a completed subject emits nothing more.
        /// </summary>
        public void OnCompleted() { foreach (var o in observers.ToArray()) o.OnCompleted(); }

        public virtual IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            return new Disposable(() => observers.Remove(observer));
        }
    }

    // Replays every past value to a late subscriber.
    public class ReplaySubject<T> : Subject<T>
    {
        readonly List<T> values = new List<T>();

        public override void OnNext(T value)
        {
            values.Add(value);
            base.OnNext(value);
        }

        public override IDisposable Subscribe(IObserver<T> observer)
        {
            foreach (var v in values.ToArray()) observer.OnNext(v);
            return base.Subscribe(observer);
        }
    }

    // Emits a new value when it differs from the current one; a subscriber gets the current one at once.
    public class ReactiveProperty<T> : IObservable<T>
    {
        T value;
        readonly Subject<T> changes = new Subject<T>();

        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get { return value; }
            set { if (!EqualityComparer<T>.Default.Equals(this.value, value)) SetValueAndForceNotify(value); }
        }

        public void SetValueAndForceNotify(T value)
        {
            this.value = value;
            changes.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            var subscription = changes.Subscribe(observer);
            observer.OnNext(value);
            return subscription;
        }
    }

    public class Vector3ReactiveProperty : ReactiveProperty<Vector3> { }

    public static class Observable
    {
        static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) { return new AnonymousObservable<T>(subscribe); }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) { return source.Subscribe(new Observer<T>(onNext)); }

        public static IDisposable Subscribe<T>(this IObservable<T> source) { return source.Subscribe(_ => { }); }

        // Disposes the subscription when the component's object is destroyed.
        public static IDisposable AddTo(this IDisposable disposable, Component component)
        {
            component.gameObject.disposeOnDestroy.Add(disposable);
            return disposable;
        }

        /// <summary>
        /// OnCompleted is not passed on by these operators, since the inner subscriber's
        /// OnCompleted does nothing; UniRx operators forward completion.
        /// </summary>
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Create<T>(o => source.Subscribe(x => { if (predicate(x)) o.OnNext(x); }));
        }

        public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector)
        {
            return Create<R>(o => source.Subscribe(x => o.OnNext(selector(x))));
        }

        public static IObservable<T> Skip<T>(this IObservable<T> source, int count)
        {
            return Create<T>(o =>
            {
                int left = count;
                return source.Subscribe(x => { if (left > 0) left--; else o.OnNext(x); });
            });
        }

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext)
        {
            return Create<T>(o => source.Subscribe(x => { onNext(x); o.OnNext(x); }));
        }

        // Emits the latest value once dueTime of scaled time passes with no newer one; always on a later frame.
        public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Create<T>(o =>
            {
                IDisposable pending = null;
                var subscription = source.Subscribe(x =>
                {
                    if (pending != null) pending.Dispose();
                    pending = Host.Schedule(dueTime, () => { pending = null; o.OnNext(x); });
                });
                return new Disposable(() => { subscription.Dispose(); if (pending != null) pending.Dispose(); });
            });
        }

        // Emits a value, then drops the rest until dueTime of scaled time has passed.
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Create<T>(o =>
            {
                bool closed = false;
                return source.Subscribe(x =>
                {
                    if (closed) return;
                    closed = true;
                    Host.Schedule(dueTime, () => closed = false);
                    o.OnNext(x);
                });
            });
        }

        public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source)
        {
            var property = new ReactiveProperty<T>();
            source.Subscribe(x => property.Value = x);
            return property;
        }

        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            // Emits 0 but never completes, unlike UniRx's Timer, which calls OnCompleted after its
            // value.
            return Create<long>(o => Host.Schedule(dueTime, () => o.OnNext(0L)));
        }

        /// <summary>
        /// Each value is the engine's frame count, unlike UniRx, where EveryUpdate counts from 0
        /// for each subscriber.
        /// </summary>
        public static IObservable<long> EveryUpdate() { return Create<long>(o => Host.updates.Subscribe(o)); }

        public static IObservable<long> EveryFixedUpdate() { return Create<long>(o => Host.fixedUpdates.Subscribe(o)); }

        public static IObservable<bool> EveryApplicationPause() { return Create<bool>(o => Host.pauses.Subscribe(o)); }

        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return Create<Unit>(o =>
            {
                UnityAction call = () => o.OnNext(Unit.Default);
                button.onClick.AddListener(call);
                return new Disposable(() => button.onClick.RemoveListener(call));
            });
        }

        // Emits the toggle's current value on subscribe, then each change.
        public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle)
        {
            return Create<bool>(o =>
            {
                UnityAction<bool> call = o.OnNext;
                o.OnNext(toggle.isOn);
                toggle.onValueChanged.AddListener(call);
                return new Disposable(() => toggle.onValueChanged.RemoveListener(call));
            });
        }

        public static IDisposable SubscribeToText(this IObservable<string> source, Text text)
        {
            return source.Subscribe(x => text.text = x);
        }
    }
}

namespace UniRx.Triggers
{
    // Added to an object on first use; receives the engine's trigger entries.
    public class ObservableTrigger2DTrigger : MonoBehaviour
    {
        readonly Subject<Collider2D> entered = new Subject<Collider2D>();

        void OnTriggerEnter2D(Collider2D other) { entered.OnNext(other); }

        public IObservable<Collider2D> OnTriggerEnter2DAsObservable() { return entered; }
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<Collider2D> OnTriggerEnter2DAsObservable(this Component component)
        {
            var trigger = component.GetComponent<ObservableTrigger2DTrigger>() ?? component.gameObject.AddComponent<ObservableTrigger2DTrigger>();
            return trigger.OnTriggerEnter2DAsObservable();
        }
    }
}
