/*
 * Settings read by MultiExtendingEditorHandler: the column indexes for both editors, optional
 * column widths and the type lists that CanHandle uses.
 */
using System;
using System.Collections.Generic;
using LanviTix.Properties.Editors.HowTo;
using LanviTix.Properties.Editors.Table;
using LanviTix.Properties.Editors.TableList;

namespace LanviTix.Properties.Editors.MultiExtendable
{
    public class MultiExtendableEditorConfiguration : IMultiExtendableEditorConfiguration
    {
        public IMultiExtendableEditorColumnDefinitions ColumnDefinitions { get; set; }

        public int AdditionalEditorColumnIndex { get; set; } = 2;

        /// <summary>
        /// By default this control and the container-style editors are rejected; a non-null
        /// WhiteEditorList overrides this list entirely.
        /// </summary>
        public IEnumerable<Type> BlackEditorList { get; set; } = new List<Type>()
        {
            typeof(MultiExtendableEditor),
            typeof(HowToEditor),
            typeof(InnerGridItemEditor),
            typeof(TableItemEditor),
            typeof(TableListItemEditor)
        };

        public int EditorColumnIndex { get; set; } = 1;

        public IEnumerable<Type> WhiteEditorList { get; set; }
    }
}
