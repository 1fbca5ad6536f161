/*
 * Mutable holder of slider bounds and tick spacing, typed as object so callers choose the numeric
 * type.
 */
using TelveVo.Create3D;

namespace LanviTix.Properties
{
    public class SliderConfiguration : ISliderConfiguration
    {
        public object SliderMaxValue { get; set; }

        public object SliderMinValue { get; set; }

        public object SliderTickFrequency { get; set; }
    }
}
