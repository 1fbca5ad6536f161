/*
 * Pairs a value from before an edit with the value after it and a flag saying whether it changed.
 * Callers may pass that flag themselves or let the two-argument constructor derive it.
 */
using System.Diagnostics;

namespace Landalia.TechnologyCore
{
    [DebuggerDisplay("{" + nameof(HasChanged) + "}")]
    public class PropertyChangedInfo<T>
    {
        public PropertyChangedInfo(T originalValue, T currentValue, bool hasChanged)
        {
            OriginalValue = originalValue;
            CurrentValue = currentValue;
            HasChanged = hasChanged;
        }

        /// <summary>
        /// Derives the flag with object.Equals, so (null, null) or (3, 3) gives false and (3, 4)
        /// gives true.
        /// </summary>
        public PropertyChangedInfo(T originalValue, T currentValue)
            : this(originalValue, currentValue, !Equals(originalValue, currentValue))
        {
        }

        public T CurrentValue { get; internal set; }

        public bool HasChanged { get; internal set; }

        public T OriginalValue { get; internal set; }
    }
}
