namespace BelneVel.SignalConnection.KrcIoAdapter.KrcVariablesAdapter
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;

    using Syritia.SignalConnection;

    using BelneVel.AtomsServices.Interfaces.TextEditor;
    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.Common.KrcSpecific;

    /// <summary>
    /// Provides a container for one signal element variable.
    /// </summary>
    internal class KrcVariable : IKrcVariable
    {
        private readonly KrcVariablesSignalProvider owner;
        private readonly IKrlModelVariable variable;
        private readonly string fileName;
        private readonly bool isReadOnly;
        private bool isArray = false;
        private IecType iecType = IecType.Unknown;
        private string typeName;
        private string arrayElementType = null;
        private IList<int> arrayIndices = null;

        public KrcVariable(KrcVariablesSignalProvider owner, IKrlModelProvider krlModelProvider, IKrlModelVariable variable)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            if (krlModelProvider == null)
            {
                throw new ArgumentNullException("krlModelProvider");
            }

            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            this.variable = variable;

            this.owner = owner;
            // Path.GetFileName returns null for a null path; the empty fallback keeps the
            // StartsWith checks and FullName from failing. The name keeps its extension.
            this.fileName = Path.GetFileName(variable.ModulePath);
            this.fileName = this.fileName ?? string.Empty;

            // && binds tighter than ||. Read-only is a file starting with "$" other than "$config"
            // or "$config.dat" (compared case-sensitively), or any file starting with "operate" or
            // "$operate" in any case. E.g. "$abc.dat" is read-only and "$config.dat" is not.
            this.isReadOnly = this.fileName.StartsWith("$")
                              && !this.fileName.Equals("$config")
                              && !this.fileName.Equals("$config.dat")
                              || this.fileName.StartsWith("operate", StringComparison.InvariantCultureIgnoreCase)
                              || this.fileName.StartsWith("$operate", StringComparison.InvariantCultureIgnoreCase);

            // Type information is computed once here; later changes on the model variable are not
            // reflected.
            this.RefreshTypeInformations();
        }

        /// <summary>
        /// Gets the name of the variable
        /// </summary>
        public string Name
        {
            get
            {
                return this.variable.Name;
            }
        }

        /// <summary>
        /// Gets the full name of the signal element. This is always unique per signal provider.
        /// Format: file name + \\ + variable name
        /// </summary>
        public string FullName
        {
            get
            {
                // FullName is the identity used by Equals and GetHashCode, and the prefix of every
                // split element's name.
                return this.fileName + "\\" + this.variable.Name;
            }
        }

        /// <summary>
        /// Gets the description of the variable
        /// </summary>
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
                return this.owner.SystemName;
            }
        }

        /// <summary>
        /// Gets the data type.
        /// </summary>
        public IecType DataType
        {
            get
            {
                return this.iecType;
            }
        }

        /// <summary>
        /// Gets I/O type of this signal - input, output or internal.
        /// </summary>
        public IOType IOType
        {
            get
            {
                // The direction is kept by the owning provider, not by this instance.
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

        /// <summary>
        /// Gets the name of the file where the variable resides.
        /// </summary>
        public string FileName
        {
            get
            {
                return this.fileName;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the variable is on a read only module
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return this.isReadOnly;
            }
        }

        /// <summary>
        /// Gets the comment of the variable
        /// </summary>
        public string Comment
        {
            get
            {
                return this.variable.Comment;
            }
        }

        /// <summary>
        /// Gets the type of the variable
        /// </summary>
        public string TypeName
        {
            get
            {
                return this.typeName;
            }
        }

        /// <summary>
        /// Gets the displayed path of the variable
        /// </summary>
        public string DisplayPath
        {
            get
            {
                return this.FileName + "\\" + this.Name;
            }
        }

        /// <summary>
        /// Gets a value indicating if the variable is declared with the GLOBAL keyword
        /// </summary>
        public bool IsGlobal
        {
            get
            {
                return this.variable.IsGlobal;
            }
        }

        /// <summary>
        /// Gets a value indicating if the variable is an array
        /// </summary>
        public bool IsArray
        {
            get
            {
                return this.isArray;
            }
        }

        /// <summary>
        /// Gets the type of the array base type if <see cref="IsArray"/> is <see langword="true" />
        /// </summary>
        public string ArrayElementType
        {
            get
            {
                return this.arrayElementType;
            }
        }

        /// <summary>
        /// Gets the dimensions of an array if <see cref="IsArray"/> is <see langword="true" />
        /// </summary>
        public IList<int> ArrayIndices
        {
            get
            {
                return this.arrayIndices;
            }
        }

        /// <summary>
        /// Gets the parsed position of the variable. This allows a direct jump to the variable
        /// </summary>
        public Uri JumpUri
        {
            get
            {
                // The jump target is the module's .dat file, and the length spans the variable
                // name.
                return new TextEditorJumpUri(this.variable.ModulePath + ".dat", this.variable.ParsedFromLine, this.variable.ParsedFromColumn, this.variable.Name.Length);
            }
        }

        /// <summary>
        /// Gets the signal this signal results from when it was split into its parts.
        /// </summary>
        /// <remarks>
        /// Instances of this class are never split from another signal, so it's always null
        /// </remarks>
        public IKrcVariable SplittedFrom
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Sets the current I/O direction of the signal.
        /// </summary>
        /// <param name="direction">The type of I/O.</param>
        /// <param name="raiseChangedEvent">If set to <c>true</c> the provider raises <c>AvailableSignalsChanged</c>.</param>
        public void SetIODirection(IOType direction, bool raiseChangedEvent)
        {
            this.owner.SetCurrentIODirection(this, direction, raiseChangedEvent);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Name: {0}, TypeName: {1}, FilePath: {2}", this.Name, this.typeName, this.variable.ModulePath);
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

            // Equality rests on FullName alone, compared ordinally and case-sensitively, so two
            // instances for the same file and variable name are equal whatever their type.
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
            // Hashed on FullName to stay consistent with Equals.
            return this.FullName.GetHashCode();
        }

        // private APIs
        private static string GetArrayDeclarationText(IList<int> indices)
        {
            // Null or no dimensions give an empty suffix, so the type name stays unchanged.
            if (indices == null || indices.Count == 0)
            {
                return string.Empty;
            }

            // A multi-dimensional array is written as a single declaration of its rank, e.g. [2,3,4].
            StringBuilder text = new StringBuilder();
            foreach (int i in indices)
            {
                if (text.Length > 0)
                {
                    text.Append(',');
                }

                text.Append(i);
            }

            return "[" + text + "]";
        }

        private void RefreshTypeInformations()
        {
            // The array shape is read first because every SetTypeInformations call below depends
            // on it.
            this.isArray = this.variable.IsArray;
            this.arrayIndices = this.variable.ArrayIndices;

            switch (this.variable.TypeName.ToUpper(CultureInfo.InvariantCulture))
            {
                case "BOOL":
                    this.SetTypeInformations(IecType.DT_BOOL, "BOOL", this.isArray, this.arrayIndices);
                    break;

                case "CHAR":
                    this.SetTypeInformations(IecType.DT_BYTE, "CHAR", this.isArray, this.arrayIndices);
                    break;

                case "INTEGER":
                    // KRL INTEGER is reported as "INT"; split array elements map "INT" back to
                    // DT_INT.
                    this.SetTypeInformations(IecType.DT_INT, "INT", this.isArray, this.arrayIndices);
                    break;

                case "REAL":
                    this.SetTypeInformations(IecType.DT_REAL, "REAL", this.isArray, this.arrayIndices);
                    break;

                case "STRING":
                    this.SetTypeInformations(IecType.DT_UNICODESTRING, "STRING", this.isArray, this.arrayIndices);
                    break;

                // Any other type keeps its upper-cased name with an Unknown IEC type.
                default:
                    this.SetTypeInformations(IecType.Unknown, this.variable.TypeName.ToUpper(CultureInfo.InvariantCulture), this.isArray, this.arrayIndices);
                    // An enum overwrites the Unknown result just set and is mapped as an integer,
                    // with " (ENUM)" appended to its name.
                    if (this.variable.IsEnum)
                    {
                        this.SetTypeInformations(IecType.DT_INT, this.variable.TypeName.ToUpper(CultureInfo.InvariantCulture) + " (ENUM)", this.isArray, this.arrayIndices);
                    }

                    break;
            }
        }

        private void SetTypeInformations(IecType type, string name, bool isArray, IList<int> arrayIndices = null)
        {
            if (!isArray)
            {
                this.iecType = type;
                this.typeName = name;
                this.arrayElementType = null;
            }
            else
            {
                // Arrays have no single IEC type. The dimensions are appended to the name and the
                // base name is kept as the element type, e.g. REAL with [10] gives "REAL[10]".
                this.iecType = IecType.Unknown;
                this.typeName = name + GetArrayDeclarationText(arrayIndices);
                this.arrayElementType = name;
                if (name.Contains(" (ENUM)"))
                {
                    this.arrayElementType = "INT";
                    // Dimensions go before the enum suffix: "MODE (ENUM)" with [5] becomes
                    // "MODE[5] (ENUM)", while the element type stays "INT".
                    this.typeName = name.Insert(name.IndexOf(' '), GetArrayDeclarationText(arrayIndices));
                }

                // A one-dimensional CHAR array is exposed as a string; CHAR arrays of any other
                // rank stay Unknown.
                if (name.Contains("CHAR") &&
                   ((arrayIndices != null) && (arrayIndices.Count == 1)))
                {
                    this.iecType = IecType.DT_UNICODESTRING;
                }
                else if (name.Contains("CHAR"))
                {
                    this.iecType = IecType.Unknown;
                }
            }
        }
    }
}
