namespace BelneVel.Dtms.Base.UserInterface.WpfSimpleControls.Interfaces
{
    /// <summary>
    /// User-defined DTM controls may implement this interface to allow calling the apply changed-function of a device interface object instance.
    /// After the dialogue controller ApplyChanges function is called, it will check, if the user-defined DTM control viewmodel has implemented this interface
    /// In this case, the ApplyChanges function of this viewmodel will be called.
    /// If no further settings have to be applied, it is not necessary to implement this interface.
    /// </summary>
    public interface IDtmControlViewModel
    {
        /// <summary>
        /// ApplyChanges is called before the dialogue gets closed.
        /// All changed settings are allowed to be applied to the device interface.
        /// The ViewModel should never call directly this function
        /// </summary>
        void ApplyChanges();
    }
}
