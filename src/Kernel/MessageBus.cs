/*
 * Keeps a list of handlers for each event type and calls them synchronously, in subscription
 * order, when an event of that type is published.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Messaging;

namespace Zaltanix.Kernel
{
    public class MessageBus : IMessageBusGlobalSubscriber
    {
        /// <summary>
        /// Keys are typeof(T) at the call site, not the runtime type of the message, so
        /// Notify&lt;Base&gt;(derived) reaches only Base subscribers.
        /// </summary>
        private readonly Dictionary<Type, List<Action<IMessageBusEvent>>> _handlers = new Dictionary<Type, List<Action<IMessageBusEvent>>>();

        public void Notify<T>(T message) where T : IMessageBusEvent
        {
            List<Action<IMessageBusEvent>> handlers;
            if (_handlers.TryGetValue(typeof(T), out handlers))
            {
                // Iterates over a copy so handlers can subscribe or unsubscribe during dispatch. A
                // handler that throws stops the handlers after it.
                foreach (var handler in handlers.ToArray())
                {
                    handler(message);
                }
            }
        }

        public void Subscribe<T>(Action<IMessageBusEvent> handler) where T : IMessageBusEvent
        {
            if (!_handlers.ContainsKey(typeof(T)))
            {
                _handlers[typeof(T)] = new List<Action<IMessageBusEvent>>();
            }
            // There is no duplicate check: a delegate subscribed twice runs twice per event.
            _handlers[typeof(T)].Add(handler);
        }

        public void UnSubscribe<T>(Action<IMessageBusEvent> handler) where T : IMessageBusEvent
        {
            List<Action<IMessageBusEvent>> handlers;
            if (_handlers.TryGetValue(typeof(T), out handlers))
            {
                // Removes one matching delegate. A newly created lambda does not match an earlier
                // one, and empty lists stay in the map.
                handlers.Remove(handler);
            }
        }
    }
}
