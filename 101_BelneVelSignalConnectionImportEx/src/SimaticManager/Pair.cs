/*
 * A mutable key/value holder: both members stay settable after construction, and it has no
 * value-based equality or hashing.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
    internal class Pair<T, U>
    {
        public Pair(T key, U value)
        {
            Key = key;
            Value = value;
        }

        public T Key { get; set; }

        public U Value { get; set; }
    }
}
