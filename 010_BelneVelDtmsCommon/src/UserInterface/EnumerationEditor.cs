/*
 * Drop-down editor for a property grid whose values come from a fixed list of EnumerationValue
 * entries. EditValue resolves the current value with EnumerationValue.Parse and shows an
 * EnumerationListBox through the editor service. When the drop-down closes, it returns the
 * selected entry or the unchanged value. A click in the list closes the drop-down, which ends the
 * blocking DropDownControl call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace BelneVel.Dtms.Common.UserInterface
{
    public class EnumerationEditor : UITypeEditor
    {
        /// <summary>
        /// Options shown in every drop-down; set once by the public constructor.
        /// </summary>
        private IEnumerable<EnumerationValue> Values;
        //
        // Constructors
        //
        private EnumerationEditor()
        {
        }

        public EnumerationEditor(IEnumerable<EnumerationValue> values)
        {
            Values = values;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService windowsFormsEditorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            // Without the editor service no drop-down can be shown, so the value passes through
            // unchanged.
            if (windowsFormsEditorService == null)
            {
                return value;
            }
            EnumerationListBox editor = new EnumerationListBox(Values, EnumerationValue.Parse(value, Values), windowsFormsEditorService);
            // Blocks until CloseDropDown is called or the drop-down is dismissed.
            windowsFormsEditorService.DropDownControl(editor);
            // With no selection the original value comes back untouched (a string stays a string);
            // otherwise the result is an EnumerationValue.
            if (editor.SelectedItem != null)
            {
                value = editor.SelectedItem;
            }
            return value;
        }

        // Helpers
        private class EnumerationListBox : ListBox
        {
            private IWindowsFormsEditorService FormsEditorService;

            //
            // Constructors
            //
            private EnumerationListBox()
            {
            }

            public EnumerationListBox(IEnumerable<EnumerationValue> values, EnumerationValue selected, IWindowsFormsEditorService formsEditorService)
            {
                BorderStyle = BorderStyle.None;
                int index = 0;
                foreach (EnumerationValue value in values)
                {
                    Items.Add(value);
                    // Preselection compares references, so only the instance that Parse returned
                    // is highlighted, not an equal separate object.
                    if (ReferenceEquals(value, selected))
                    {
                        SelectedIndex = index;
                    }
                    index++;
                }
                FormsEditorService = formsEditorService;
            }

            protected override void OnClick(EventArgs e)
            {
                base.OnClick(e);
                // base.OnClick runs first so the selection is already updated when the drop-down
                // closes.
                FormsEditorService.CloseDropDown();
            }
        }

    }
}
