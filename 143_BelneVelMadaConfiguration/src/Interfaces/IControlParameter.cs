using System;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// One control parameter with its limits, access value and parameter sets. The access value is
    /// a string holding octal digits, so it must not be read as a decimal number.
    /// </summary>
    public interface IControlParameter
    {
        #region Properties

        //! Name of control parameter, equal name of MADA wizard parameter
        String Name { get; set; }

        //! Parameter access value, used by KrcControlFileGenerator. Access value is an octal value.
        IProperty<String> Access { get; }

        //! Values for evaluation boundary
        IProperty<String> EvalBoundary { get; }

        //! Index of control parameter
        IProperty<uint> Index { get; }

        //! Parameter maximum value
        IProperty<String> MaxValue { get; }

        //! Parameter minimum value
        IProperty<String> MinValue { get; }

        //! Parameter for .prm-file.
        IPropertiesList<IProperty<String>> ParameterSets { get; }

        #endregion

        #region Methods

        void SetAccessRight(Guid toolGuid, AccessRights accessRights);
        void SetAccessRight(
            Guid toolGuid, AccessRights accessRightsToReset, AccessRights accessRightsToSet);

        /// <summary>
        /// Attaches extra data to the parameter under a key.
        /// </summary>
        void AddMetaData(string key, object value);
        #endregion
    }
}
