/*
 * Holds a property's temporary and visibility flags and its default value.
 */
namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
    public struct PropertyInformation
    {
        public bool IsTemporary { get; set; }

        public bool IsVisible { get; set; }

        public object DefaultValue { get; set; }
    }
}
