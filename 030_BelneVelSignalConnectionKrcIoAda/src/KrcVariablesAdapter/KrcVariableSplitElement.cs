/*
 * Represents one part of a KRL variable that has been split: either a single element of an array
 * variable or a single named member, built on top of the parent IKrcVariable it came from. Name,
 * FullName and DisplayPath are the parent's values plus a suffix, and the file, global flag,
 * read-only flag, provider name and jump target all come from the parent. The I/O direction is
 * read and stored through the owning provider, passing this instance. Equality and hashing rely on
 * FullName alone.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.KrcVariablesAdapter
{
    using System;
    using System.Collections.Generic;

    using Syritia.SignalConnection;

    using BelneVel.AtomsServices.Interfaces.TextEditor;
    using BelneVel.SignalConnection.Common;

    /// <summary>
    /// Provides a container for one signal element variable.
    /// </summary>
    internal class KrcVariableSplitElement : IKrcVariable
    {
        /// <summary>
        /// Provider that stores the I/O direction; this instance is passed to it on every get and
        /// set.
        /// </summary>
        private readonly KrcVariablesSignalProvider owner;
        private readonly IKrcVariable splittedFrom;
        /// <summary>
        /// Positive for an array element; the member constructor sets -1. NameExtension and
        /// TypeName use this sign to tell the two kinds apart.
        /// </summary>
        private readonly int arrayIndex;
        private readonly string elementName;
        private readonly string elementType;

        /// <summary>
        /// Builds an array element. The index must be at least 1, so 0 and negative values throw
        /// ArgumentException.
        /// </summary>
        public KrcVariableSplitElement(KrcVariablesSignalProvider owner, IKrcVariable splittedFrom, int arrayIndex)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            if (splittedFrom == null)
            {
                throw new ArgumentNullException("splittedFrom");
            }

            if (arrayIndex <= 0)
            {
                throw new ArgumentException("arrayIndex");
            }

            this.owner = owner;
            this.splittedFrom = splittedFrom;
            this.arrayIndex = arrayIndex;
            this.elementName = null;
            this.elementType = null;
        }

        /// <summary>
        /// Builds a named member. The name and type are stored without checks, and the array index
        /// is set to -1 so the instance counts as a member.
        /// </summary>
        public KrcVariableSplitElement(KrcVariablesSignalProvider owner, IKrcVariable splittedFrom, string elementName, string elementType)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            if (splittedFrom == null)
            {
                throw new ArgumentNullException("splittedFrom");
            }

            this.owner = owner;
            this.splittedFrom = splittedFrom;
            this.elementName = elementName;
            this.elementType = elementType;
            this.arrayIndex = -1;
        }

        /// <summary>
        /// Gets the name of the signal element.
        /// </summary>
        public string Name
        {
            get
            {
                // For example, parent "SIG" with array index 3 gives "SIG[3]", and member "X"
                // gives "SIG.X".
                return this.splittedFrom.Name + this.NameExtension;
            }
        }

        /// <summary>
        /// Gets the full name of the signal element. This is always unique per signal provider.
        /// </summary>
        public string FullName
        {
            get
            {
                // The parent's FullName already includes its file name, so "mod.dat\SIG" becomes
                // "mod.dat\SIG[3]". This keeps split elements distinct from their parent and from
                // each other.
                return this.splittedFrom.FullName + this.NameExtension;
            }
        }

        /// <summary>
        /// Gets the description of the signal element.
        /// </summary>
        /// <remarks>
        /// Optional.
        /// </remarks>
        public string Description
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the system name of the signal provider which owns this signal element.
        /// </summary>
        public string SignalProviderSystemName
        {
            get
            {
                return this.splittedFrom.SignalProviderSystemName;
            }
        }

        public string FileName
        {
            get
            {
                return this.splittedFrom.FileName;
            }
        }

        /// <summary>
        /// Gets the data type.
        /// </summary>
        public IecType DataType
        {
            get
            {
                // Maps the element's type name to an IEC type without regard to case. Any other
                // name, such as "STRING", gives Unknown. An array element of an enum array gets
                // "INT" from its parent and so maps to DT_INT.
                switch (this.TypeName.ToUpperInvariant())
                {
                    case "BOOL":
                        return IecType.DT_BOOL;
                    case "INT":
                        return IecType.DT_INT;
                    case "CHAR":
                        return IecType.DT_BYTE;
                    case "REAL":
                        return IecType.DT_REAL;
                    default:
                        return IecType.Unknown;
                }
            }
        }

        /// <summary>
        /// Gets I/O type of this signal - input, output or internal.
        /// </summary>
        public IOType IOType
        {
            get
            {
                return this.owner.GetCurrentIODirection(this);
            }
        }

        /// <summary>
        /// Resolution in bits.
        /// </summary>
        public int UsedBitWidth
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets value indicating whether this signal is safety-oriented.
        /// </summary>
        public bool IsSafeSignal
        {
            get
            {
                return false;
            }
        }

        public string Comment
        {
            get
            {
                return string.Empty;
            }
        }

        public string TypeName
        {
            get
            {
                // An array element takes its type from the parent's ArrayElementType; a member
                // uses the type passed to its constructor.
                if (this.arrayIndex > 0)
                {
                    return this.splittedFrom.ArrayElementType;
                }

                return this.elementType;
            }
        }

        public string DisplayPath
        {
            get
            {
                return this.splittedFrom.DisplayPath + this.NameExtension;
            }
        }

        public bool IsGlobal
        {
            get
            {
                return this.splittedFrom.IsGlobal;
            }
        }

        public bool IsArray
        {
            get
            {
                // A split element always reports itself as scalar, so ArrayElementType and
                // ArrayIndices below are null.
                return false;
            }
        }

        public string ArrayElementType
        {
            get
            {
                return null;
            }
        }

        public IList<int> ArrayIndices
        {
            get
            {
                return null;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return this.splittedFrom.IsReadOnly;
            }
        }

        public Uri JumpUri
        {
            get
            {
                // No position of its own is kept, so jumping leads to the parent's declaration.
                return this.splittedFrom.JumpUri;
            }
        }

        public IKrcVariable SplittedFrom
        {
            get
            {
                return this.splittedFrom;
            }
        }

        private string NameExtension
        {
            get
            {
                // Index 3 gives "[3]". Any non-positive index falls through to the member form, so
                // a null member name gives a bare ".".
                if (this.arrayIndex > 0)
                {
                    return "[" + this.arrayIndex.ToString() + "]";
                }
                else
                {
                    return "." + this.elementName;
                }
            }
        }

        public bool Equals(IKrcVariable other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Compares FullName as a case-sensitive ordinal string, so a split element equals any
            // IKrcVariable, of either class, that has the same full name.
            return object.Equals(other.FullName, this.FullName);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            if (!(obj is IKrcVariable))
            {
                return false;
            }

            return this.Equals((IKrcVariable)obj);
        }

        public override int GetHashCode()
        {
            // Matches Equals: instances with equal FullName produce the same hash.
            return this.FullName.GetHashCode();
        }

        /// <summary>
        /// Sets the current I/O direction of the signal.
        /// </summary>
        /// <param name="direction">The type of I/O.</param>
        /// <param name="raiseChangedEvent">If set to <c>true</c> the provider raises <c>AvailableSignalsChanged</c>.</param>
        public void SetIODirection(IOType direction, bool raiseChangedEvent)
        {
            // The direction is stored by the provider for this split element, not for its parent.
            this.owner.SetCurrentIODirection(this, direction, raiseChangedEvent);
        }
    }
}
