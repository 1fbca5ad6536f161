/*
 * Configures a multi-extendable editor layout: the grid column indices of the editor and of the
 * additional editor, their widths through column definitions, and black and white lists of editor
 * types.
 */
namespace LanviTix.Properties.Editors.MultiExtendable
{
    using System;
    using System.Collections.Generic;

    public interface IMultiExtendableEditorConfiguration
    {
        int AdditionalEditorColumnIndex { get; }

        IEnumerable<Type> BlackEditorList { get; }

        IMultiExtendableEditorColumnDefinitions ColumnDefinitions { get; }

        int EditorColumnIndex { get; }

        IEnumerable<Type> WhiteEditorList { get; }
    }
}
