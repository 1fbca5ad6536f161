/*
 * Holds the two column widths that MultiExtendableEditor applies to its main and additional editor
 * columns, with two preset layouts.
 */
using System.Windows;

namespace LanviTix.Properties.Editors.MultiExtendable
{
    public class MultiExtendableEditorColumnDefinitions : IMultiExtendableEditorColumnDefinitions
    {
        /// <summary>
        /// Each read builds a new instance, so changing one result never affects another; equal
        /// star shares split the width half and half.
        /// </summary>
        public static MultiExtendableEditorColumnDefinitions FiftyFifty =>
            new MultiExtendableEditorColumnDefinitions()
            {
                EditorColumnWidth = new GridLength(0.5, GridUnitType.Star),
                AdditionalEditorColumnWidth = new GridLength(0.5, GridUnitType.Star)
            };

        /// <summary>
        /// The main editor takes all remaining width and the additional editor is sized to its
        /// content, the same as the property defaults below.
        /// </summary>
        public static MultiExtendableEditorColumnDefinitions StartAuto =>
            new MultiExtendableEditorColumnDefinitions()
            {
                EditorColumnWidth = new GridLength(1, GridUnitType.Star),
                AdditionalEditorColumnWidth = new GridLength(1, GridUnitType.Auto)
            };

        public GridLength AdditionalEditorColumnWidth { get; set; } = new GridLength(1, GridUnitType.Auto);

        public GridLength EditorColumnWidth { get; set; } = new GridLength(1, GridUnitType.Star);
    }
}
