using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    /// <exclude />
    /// <summary>
    ///     Interface for a the simple usage of a DTMCheckBox for use in many DTMs
    /// </summary>
    public interface IDtmUnlocalizedCheckBox : IDtmControl, IOwnedByDtm
    {

        #region Public Properties

        /// <exclude />
        /// <summary>Gets/Sets the value of the control.</summary>
        bool Value { get; set; }

        #endregion

        #region Public Methods

        /// <exclude />
        /// <summary>Sets the control in a disabled state.</summary>
        void SetDisabled();

        /// <exclude />
        /// <summary>Sets the control in a enabled state.</summary>
        void SetEnabled();
        
        /// <exclude />
        /// <summary>
        ///     Applies the value in the user interface to the DTM's data.
        /// </summary>
        /// <param name="suppressPropertySet">Suppress setting the property</param>
        /// <remarks>Call this method explicit to ensure that the property is set</remarks>
        void Apply(bool suppressPropertySet);

        #endregion

    }
}
