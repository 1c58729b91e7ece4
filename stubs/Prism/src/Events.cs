// Stand-in for Prism's event aggregator (Prism.Events), which no package registry serves.
// Holds only what the Twilight parts call: GetEvent, Publish, Subscribe with a ThreadOption.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Prism.Events
{
    /// <summary>Where a subscriber is called.</summary>
    public enum ThreadOption
    {
        /// <summary>On the thread that publishes.</summary>
        PublisherThread,
        /// <summary>Through the SynchronizationContext captured when the aggregator was made.</summary>
        UIThread,
        /// <summary>On a thread-pool thread.</summary>
        BackgroundThread
    }

    /// <summary>Identifies one subscription, so that it can be removed again.</summary>
    public class SubscriptionToken
    {
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Hands out one instance per event type. The SynchronizationContext current when the
    /// aggregator is made (the UI thread's, in the program) is given to every event.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out EventBase ev))
                {
                    ev = new TEventType { SynchronizationContext = _context };
                    _events.Add(typeof(TEventType), ev);
                }
                return (TEventType)ev;
            }
        }
    }

    /// <summary>
    /// Keeps the subscribers of one event and calls them on the thread each one asked for.
    /// Subscribers are held by strong references whatever keepSubscriberReferenceAlive says.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<KeyValuePair<SubscriptionToken, Action<object>>> _subscriptions = new List<KeyValuePair<SubscriptionToken, Action<object>>>();

        public SynchronizationContext SynchronizationContext { get; set; }

        protected SubscriptionToken InternalSubscribe(Action<object> action, ThreadOption threadOption)
        {
            Action<object> call;
            switch (threadOption)
            {
                case ThreadOption.UIThread:
                    call = payload =>
                    {
                        SynchronizationContext context = SynchronizationContext;
                        if (context == null)
                            action(payload);
                        else
                            context.Post(_ => action(payload), null);
                    };
                    break;
                case ThreadOption.BackgroundThread:
                    call = payload => Task.Run(() => action(payload));
                    break;
                default:
                    call = action;
                    break;
            }

            var token = new SubscriptionToken();
            lock (_subscriptions)
                _subscriptions.Add(new KeyValuePair<SubscriptionToken, Action<object>>(token, call));
            return token;
        }

        protected void InternalPublish(object payload)
        {
            KeyValuePair<SubscriptionToken, Action<object>>[] subscriptions;
            lock (_subscriptions)
                subscriptions = _subscriptions.ToArray();
            foreach (var subscription in subscriptions)
                subscription.Value(payload);
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(subscription => subscription.Key == token);
        }
    }

    /// <summary>An event without payload.</summary>
    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action, ThreadOption threadOption = ThreadOption.PublisherThread, bool keepSubscriberReferenceAlive = false)
        {
            return InternalSubscribe(_ => action(), threadOption);
        }

        public void Publish() => InternalPublish(null);
    }

    /// <summary>An event carrying a payload of type TPayload.</summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption = ThreadOption.PublisherThread, bool keepSubscriberReferenceAlive = false)
        {
            return InternalSubscribe(payload => action((TPayload)payload), threadOption);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive);
        }

        public void Publish(TPayload payload) => InternalPublish(payload);
    }
}
