/*
 * A plain in-memory snapper property holding a name, a value and temporary/visible flags.
 */
using System;
using Create3D = TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Implementations
{
    /// <summary>
    /// Implements <see cref="Create3D.ISnapperProperty"/>
    /// </summary>
    public class SnapperProperty : Create3D.ISnapperProperty
    {
        /// <inheritdoc/>
        public Boolean IsTemporary { get; set; }

        /// <inheritdoc/>
        public Boolean IsVisible { get; set; }

        /// <inheritdoc/>
        public String Name { get; set; }

        /// <inheritdoc/>
        public Object Value { get; set; }

        /// <inheritdoc/>
        public Create3D.ISnapperProperty Clone()
        {
            // The copy assigns Value directly, so a reference-type value is shared between the
            // original and the clone.
            return new SnapperProperty
            {
                Name = Name,
                Value = Value,
                IsTemporary = IsTemporary,
                IsVisible = IsVisible
            };
        }

        /// <summary>
        /// The explicit ICloneable.Clone forwards to the typed Clone, so both return the same kind
        /// of copy.
        /// </summary>
        Object System.ICloneable.Clone() {
            return Clone();
        }
    }
}
