/*
 * Carries a new value and the value it replaced, both fixed at construction, for changes of any
 * type T.
 */
namespace LanviTix.Programming.Online.Connection.ServiceHost
{
    public class ValueChangedEventArgs<T>
    {
        public ValueChangedEventArgs(T value, T oldValue)
        {
            Value = value;
            OldValue = oldValue;
        }

        public T Value { get; }

        public T OldValue { get; }
    }
}
