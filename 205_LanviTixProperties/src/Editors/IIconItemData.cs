/*
 * Describes an icon item by a single settable source string.
 */
namespace LanviTix.Properties.Editors
{
    public interface IIconItemData
    {
        string Source { get; set; }
    }
}
