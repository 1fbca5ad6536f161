/*
 * Configures how a container of items lays them out: a list of horizontal alignments rather than a
 * single one, a label mode and an orientation.
 */
namespace LanviTix.Properties.Editors.ItemContainer
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    public interface IContainerItemConfig
    {
        List<HorizontalAlignment> HorizontalAlignment { get; set; }

        LabelMode LabelMode { get; set; }

        Orientation Orientation { get; set; }
    }
}
