/*
 * Supplies the WPF grid column widths for the editor column and for the additional editor column.
 */
namespace LanviTix.Properties.Editors.MultiExtendable
{
    using System.Windows;

    public interface IMultiExtendableEditorColumnDefinitions
    {
        GridLength AdditionalEditorColumnWidth { get; }

        GridLength EditorColumnWidth { get; }
    }
}
