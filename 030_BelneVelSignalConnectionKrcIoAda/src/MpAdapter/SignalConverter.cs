/*
 * Turns a connection variable back into a new catalog signal declaration created through the
 * object store. Basic fields are copied and the address is rebuilt from the bit offset and
 * segment. The direction comes from the variable's address prefix or its PDD flag. The remaining
 * values are stored as named properties that CatalogVariable reads back.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter
{
    using System;

    using Syritia.ObjectStore;

    using BelneVel.AtomsServices;

    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.Atoms.Device;

    using global::BelneVel.SignalConnection.Common;

    public class SignalConverter : ISignalConverter
    {
        #region Fields

        private readonly IObjectStore objectStore;

        #endregion

        #region Constructor

        public SignalConverter(IObjectStore objectStore)
        {
            this.objectStore = objectStore;
        }

        #endregion

        #region Implement ISignalConverter

        /// <inheritdoc />
        public ISignalDeclaration ConvertSignal(IMpVariable variable)
        {
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            // A converter built with a null store fails here, on its first use, rather than in the
            // constructor.
            if (this.objectStore == null)
            {
                throw new InvalidOperationException("Set objectStore in constructor.");
            }

            var declaration = this.objectStore.CreateDomainObject<ISignalDeclaration>(null);
            declaration.DisplayName = variable.Name;
            // Both the display name and the name take the variable's short Name, not its FullName.
            declaration.Name = variable.Name;
            declaration.IecType = variable.DataType.ToSyritia();
            declaration.Address = this.ReformatAdress(variable);
            declaration.IOType = ParseIoType(variable);
            declaration.Description = variable.Description;

            // The property names must match the ones CatalogVariable looks up, or those values
            // fall back to defaults when read back.
            declaration.CreateProperty("UsedBitWidth", variable.UsedBitWidth);
            declaration.CreateProperty("TypeName", variable.TypeName);

            // array properties
            declaration.CreateProperty("IsArray", variable.IsArray);
            declaration.CreateProperty("ArrayElementType", variable.ArrayElementType);
            declaration.CreateProperty("ArrayIndices", variable.ArrayIndices);

            // pdd property
            declaration.CreateProperty("PddFlag", variable.PddFlag);

            return declaration;
        }
        #endregion

        #region Help methods

        private static global::Syritia.Atom.IOType ParseIoType(IMpVariable address)
        {
            if (address.Address.StartsWith("%I"))
            {
                return global::Syritia.Atom.IOType.Input;
            }

            if (address.Address.StartsWith("%Q"))
            {
                return global::Syritia.Atom.IOType.Output;
            }

            if (address.PddFlag)
            {
                return global::Syritia.Atom.IOType.Both;
            }

            throw new FormatException("Address has an invalid format (should start with %Q or %I or have a PddFlag).");
        }

        private string ReformatAdress(IMpVariable value)
        {
            // -1 (no segment) gives an empty address. Otherwise BitOffset 99 with SegmentId 5
            // gives 12.3@5, the byte.bit@segment form that CatalogVariable parses.
            if (value.BitOffset == -1)
            {
                return string.Empty;
            }

            return string.Format("{0}.{1}@{2}", value.BitOffset / 8, value.BitOffset % 8, value.SegmentId);
        }

        #endregion
    }
}
