/*
 * Lists the label modes an editor can be given: default, none, empty or on top.
 */
namespace LanviTix.Properties.Editors
{
    public enum LabelMode
    {
        Default,
        None,
        Empty,
        Top
    }
}
