// Stand-in for UniRx: ReactiveProperty<T> as a plain value holder (no subscriptions).
namespace UniRx
{
    public class ReactiveProperty<T>
    {
        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { Value = initialValue; }
        /// <summary>
        /// Setting Value notifies nothing here, unlike UniRx, which pushes changed values to
        /// subscribers.
        /// </summary>
        public T Value { get; set; }
    }
}
