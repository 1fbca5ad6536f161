namespace LanviTix.Properties
{
    /// <summary>
    /// If a PropertyItemEditor uses a slider to display a property, the slider will look for this interface to configure itself.
    /// It it is not implemented, defaults will be used.
    /// </summary>
    public interface ISliderConfiguration
    {
        /// <summary>
        /// All three are object-typed, so no numeric type is enforced here.
        /// </summary>
        object SliderMaxValue { get; set; }
        object SliderMinValue { get; set; }
        object SliderTickFrequency { get; set; }
    }
}
