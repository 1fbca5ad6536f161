/*
 * Immutable value describing one way to link devices: a WireType, a display caption and the
 * ForceUserSelection flag. Equality and hashing compare all three fields, so equal options match
 * in sets, dictionaries and distinct filtering.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.CellConfiguration.ViewModel
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
    public class LinkingOption : IEquatable<LinkingOption>
    {
        /// <summary>
        /// Leaves ForceUserSelection false.
        /// </summary>
        public LinkingOption(WireType type, string caption)
        {
            Type = type;
            Caption = caption;
            ForceUserSelection = false;
        }

        public LinkingOption(WireType type, string caption, bool forceUserSelection)
        {
            Type = type;
            Caption = caption;
            ForceUserSelection = forceUserSelection;
        }

        public WireType Type { get; private set; }

        public string Caption { get; private set; }

        /// <summary>
        ///     When there is only one possibility to link the devices, the user doesn't get a
        ///     selection of the link. The property <see cref="LinkingOption.ForceUserSelection" /> prevents
        ///     this behavor.
        /// </summary>
        public bool ForceUserSelection { get; private set; }

        #region Overrides of Object

        /// <summary>
        ///     Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        ///     A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return $"Type: {Type}, Caption: {Caption}, ForceUserSelection: {ForceUserSelection}";
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// The caption comparison is ordinal and case-sensitive, and two null captions count as
        /// equal.
        /// </summary>
        public bool Equals(LinkingOption other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Type == other.Type && string.Equals(Caption, other.Caption) && ForceUserSelection.Equals(other.ForceUserSelection);
        }

        #endregion

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // An exact type match is required, so a subclass instance never equals a plain
            // LinkingOption, even with the same fields.
            if (obj.GetType() != GetType())
                return false;

            return Equals((LinkingOption)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash starts from the enum's integer value. Multiplying by the prime 397
                // before each XOR mixes the fields, so swapped values rarely collide. Unchecked
                // lets the multiplication wrap on overflow instead of throwing. A null caption
                // contributes 0, which is consistent with Equals treating two null captions as
                // equal.
                var hashCode = (int)Type;
                hashCode = (hashCode * 397) ^ (Caption != null ? Caption.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ ForceUserSelection.GetHashCode();
                return hashCode;
            }
        }
    }
}
