/*
 * Publish-subscribe contract keyed by event type T. Handlers receive the event as IMessageBusEvent
 * and must cast it to the concrete type themselves.
 */
using System;
using Zaltanix.Messaging;

namespace Zaltanix.Kernel
{
    public interface IMessageBusGlobalSubscriber
    {
        void Notify<T>(T message) where T : IMessageBusEvent;
        void Subscribe<T>(Action<IMessageBusEvent> handler) where T : IMessageBusEvent;
        void UnSubscribe<T>(Action<IMessageBusEvent> handler) where T : IMessageBusEvent;
    }
}
