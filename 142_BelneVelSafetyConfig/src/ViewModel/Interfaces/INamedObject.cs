namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Provides Name property for ComboBox-DataBindung with ItemTemplate
    /// <see cref="SafetyConfigConstants"/>
    /// </summary>
    public interface INamedObject
    {
        /// <summary>
        /// <see cref="BelneVel.SafetyConfig.Common.LabelProvider.GetOperatingModeData"/> , 
        /// <see cref="BelneVel.SafetyConfig.Common.LabelProvider.GetCustomerKinematicData"/> 
        ///</summary>
        string Name { get; }
    }
}
