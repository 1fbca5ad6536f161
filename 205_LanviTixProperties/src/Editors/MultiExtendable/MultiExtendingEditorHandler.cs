/*
 * Fills a MultiExtendableEditor with controls: HandleEditors builds the main editor in the
 * configured editor column, then the additional editor in the additional column. For the main
 * editor, ComboBoxItemEditor is handled specially, other types are created by reflection when
 * CanHandle accepts them, and rejected types get an error box. The additional editor is picked
 * from the first selected object's metadata keys, checked in the order error, actions, image,
 * text, editor type; the first match wins and no match adds nothing. Created editors are stored on
 * the owner so its Close reaches them, and their LabelMode is set to None where writable, since
 * the owner shows the label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using LanviTix.Properties.Editors.ActionBar;
using LanviTix.Properties.Editors.ActionBar.Data;
using LanviTix.Properties.Editors.MultiExtendable.Extensions;
using TelveVo.UX.Shared;

namespace LanviTix.Properties.Editors.MultiExtendable
{
    public class MultiExtendingEditorHandler : IMultiExtendingEditorHandler
    {
        private MultiExtendableEditor MultiExtendableEditor { get; }

        /// <summary>
        /// Starts as a default configuration with EditorColumnIndex 1, AdditionalEditorColumnIndex
        /// 2 and the default black list; the owner's SetConfiguration may replace it on each Load.
        /// </summary>
        public IMultiExtendableEditorConfiguration Configuration { get; set; } =
            new MultiExtendableEditorConfiguration();

        public MultiExtendingEditorHandler(MultiExtendableEditor multiExtendableEditor)
        {
            this.MultiExtendableEditor = multiExtendableEditor;
        }

        #region Public API
        /// <summary>
        /// Handles the Editor and the AdditionalEditor content
        /// </summary>
        /// <param name="editorType">The used editor as type</param>
        /// <param name="propertyItem">The property item that is selected</param>
        public void HandleEditors(Type editorType, IPropertyItem propertyItem)
        {
            // Main editor first, then the additional one; both go into the owner's MainGrid, which
            // Load has already cleared.
            this.HandleEditor(propertyItem, editorType);
            this.HandleAdditionalEditor(propertyItem);
        }

        /// <summary>
        /// A non-null white list decides alone, and an empty one rejects every type. Otherwise a
        /// null black list accepts every type, and an empty black list rejects every type because
        /// Any() is false. Example with the defaults: TableItemEditor is in the black list, so the
        /// result is false; TextBoxItemEditor is not, so it is true.
        /// </summary>
        public virtual bool CanHandle(Type editorType)
        {
            if (editorType is null)
            {
                return false;
            }

            if (this.Configuration.WhiteEditorList != null)
            {
                return this.Configuration.WhiteEditorList.Any() &&
                       this.Configuration.WhiteEditorList.Contains(editorType);
            }

            return this.Configuration.BlackEditorList is null ||
                   this.Configuration.BlackEditorList.Any() &&
                   !this.Configuration.BlackEditorList.Contains(editorType);
        }
        #endregion


        #region Private methods

        private static void AddMetadataIfKeyExists(IReadOnlyList<IPropertyItemObject> selectedObjects,
                                                   PropertyDescriptor<object> descriptor, string key)
        {
            if (!ContainsKey(selectedObjects, key))
            {
                return;
            }

            // Only the first selected object's value is copied.
            descriptor.Metadata.Add(key, selectedObjects[0].Metadata[key]);
        }

        private static bool ContainsKey(IReadOnlyList<IPropertyItemObject> selectedObjects, string key)
        {
            // Only the first selected object is checked, so the list must have at least one entry.
            return selectedObjects[0].Metadata.Keys.Contains(key);
        }

        private static PropertyInfo GetPropertyInfo(Type type, string propertyName)
        {
            PropertyInfo propertyInfo;
            // GetProperty with NonPublic does not return private properties declared on base
            // classes. The loop therefore walks up the base types until a match is found or the
            // chain ends, and returns null when no type has the property.
            do
            {
                propertyInfo = type.GetProperty(propertyName,
                                                BindingFlags.Instance | BindingFlags.Public |
                                                BindingFlags.NonPublic);
                type = type.BaseType;
            } while (propertyInfo == null && type != null);

            return propertyInfo;
        }

        private void AddErrorEditor(string text, int columnIndex)
        {
            InfoBoxItemEditor errorItemEditor = new InfoBoxItemEditor();
            errorItemEditor.Value = text;
            errorItemEditor.TextStyle = InfoTextStyle.Error;
            // Clears the slot for this column so the owner's Close does not reach an earlier
            // editor there; any index other than the additional one counts as the main editor
            // slot.
            if (columnIndex == Configuration.AdditionalEditorColumnIndex)
            {
                this.MultiExtendableEditor.AdditionalEditor = null;
            }
            else
            {
                this.MultiExtendableEditor.Editor = null;
            }
            this.MultiExtendableEditor.SetEditor(errorItemEditor, columnIndex);
        }

        private void HandleAdditionalEditor(IPropertyItem propertyItem)

        {
            // A null item gets an error box in the additional column instead of an additional
            // editor.
            if (propertyItem == null)
            {
                this.AddErrorEditor(
                                    $"propertyItem is null !!!!",
                                    this.Configuration.AdditionalEditorColumnIndex);
                return;
            }
            // An error entry wins over every other key because it is checked first.
            if (ContainsKey(propertyItem.SelectedObjects, PropertyDescriptorExtensions.MultiExtendableErrorKey))
            {
                this.AddErrorEditor(
                                    propertyItem.SelectedObjects[0]
                                                .Metadata[PropertyDescriptorExtensions.MultiExtendableErrorKey]
                                                .ToString(),
                                    this.Configuration.AdditionalEditorColumnIndex);
                return;
            }
            else if (ContainsKey(propertyItem.SelectedObjects,
                     PropertyDescriptorExtensions.MultiExtendableActionsKey))
            {
                ActionBarItemEditor actionBarItemEditor = new ActionBarItemEditor();
                // AdditionalEditor is assigned before Load so the call below reaches the new
                // editor.
                this.MultiExtendableEditor.AdditionalEditor = actionBarItemEditor;
                this.MultiExtendableEditor.SetEditor(actionBarItemEditor,
                                                     this.Configuration.AdditionalEditorColumnIndex);
                // The metadata value must be an IList<IActionItem>; any other type makes the cast
                // throw InvalidCastException.
                var actions = (IList<IActionItem>)propertyItem.SelectedObjects[0]
                                                              .Metadata[PropertyDescriptorExtensions
                                                                           .MultiExtendableActionsKey];
                ActionBarData actionBarData = new ActionBarData()
                    { Actions = actions };

                // The actions are passed as an ActionBarData value of a property named Position,
                // wrapped so the action bar loads it like any property.
                IPropertyItem propItem =
                    new MultiExtendablePropertyItem(PropertySetup.For<ActionBarData>("Position", actionBarData));

                this.MultiExtendableEditor.AdditionalEditor.Load(propItem);
            }
            else if (ContainsKey(propertyItem.SelectedObjects,
                                 PropertyDescriptorExtensions.MultiExtendableImageKey))

            {
                IconItemEditor iconItemEditor = new IconItemEditor();
                this.MultiExtendableEditor.AdditionalEditor = iconItemEditor;
                this.MultiExtendableEditor.SetEditor(iconItemEditor,
                                                     this.Configuration.AdditionalEditorColumnIndex);
                var iconPath = propertyItem.SelectedObjects[0]
                                           .Metadata[PropertyDescriptorExtensions.MultiExtendableImageKey];
                PropertyDescriptor<object> descriptor = PropertySetup.For<object>("IconPath", iconPath);
                // The image proportion entry is optional and is copied onto the icon descriptor
                // only when present.
                AddMetadataIfKeyExists(propertyItem.SelectedObjects, descriptor,
                                       PropertyDescriptorExtensions.MultiExtendableImageProportionKey);
                IPropertyItem propItem = new MultiExtendablePropertyItem(descriptor);
                this.MultiExtendableEditor.AdditionalEditor.Load(propItem);
            }
            else if (ContainsKey(propertyItem.SelectedObjects,
                                 PropertyDescriptorExtensions.MultiExtendableTextExtensionKey))
            {
                InfoBlockItemEditor infoBlockItemEditor = new InfoBlockItemEditor();
                this.MultiExtendableEditor.AdditionalEditor = infoBlockItemEditor;
                this.MultiExtendableEditor.SetEditor(infoBlockItemEditor,
                                                     this.Configuration.AdditionalEditorColumnIndex);
                var text = propertyItem.SelectedObjects[0]
                                       .Metadata[PropertyDescriptorExtensions.MultiExtendableTextExtensionKey];
                IPropertyItem propItem =
                    new MultiExtendablePropertyItem(PropertySetup.For<object>("InfoText", text));
                // In this branch LabelMode is set before Load, while the reflection-created
                // editors get it after Load.
                PropertyInfo labelMode = GetPropertyInfo(typeof(InfoBlockItemEditor), "LabelMode");
                if (labelMode != null && labelMode.CanWrite)
                {
                    infoBlockItemEditor.LabelMode = LabelMode.None;
                }

                this.MultiExtendableEditor.AdditionalEditor.Load(propItem);
            }
            else if (ContainsKey(propertyItem.SelectedObjects,
                                 PropertyDescriptorExtensions.MultiExtendableEditorTypeKey))
            {
                Type editorType = (Type)propertyItem.SelectedObjects[0]
                                                    .Metadata[PropertyDescriptorExtensions
                                                                 .MultiExtendableEditorTypeKey];

                // This branch does not go through CanHandle, so neither type list limits it. The
                // type needs a public parameterless constructor. A control that does not implement
                // IPropertyItemEditor is still placed, but AdditionalEditor is null and the
                // null-conditional skips Load.
                var control = Activator.CreateInstance(editorType) as Control;
                this.MultiExtendableEditor.AdditionalEditor = control as IPropertyItemEditor;
                this.MultiExtendableEditor.SetEditor(control,
                                                     this.Configuration.AdditionalEditorColumnIndex);

                // Unlike the other branches, this additional editor loads the outer property item
                // itself instead of a wrapped value.
                this.MultiExtendableEditor.AdditionalEditor?.Load(propertyItem);
                PropertyInfo labelMode = GetPropertyInfo(editorType, "LabelMode");
                if (labelMode != null && labelMode.CanWrite)
                {
                    labelMode.SetValue(control, LabelMode.None);
                }
            }
        }

        private void HandleEditor(IPropertyItem propertyItem, Type editorType)
        {
            // Example: if the selector yields ComboBoxItemEditor but the first selected object has
            // no allowed values, a TextBoxItemEditor is shown instead.
            if (editorType == typeof(ComboBoxItemEditor))
            {
                if (PropertyDescriptorMetadata.GetAllowedValues(propertyItem.SelectedObjects[0]) != null)
                {
                    ComboBoxItemEditor comboBoxItemEditor = new ComboBoxItemEditor();
                    this.MultiExtendableEditor.Editor = comboBoxItemEditor;
                    this.MultiExtendableEditor.SetEditor(comboBoxItemEditor, this.Configuration.EditorColumnIndex);
                    this.MultiExtendableEditor.Editor.Load(propertyItem);
                    // Set after Load; the text box path below leaves LabelMode unchanged.
                    comboBoxItemEditor.LabelMode = LabelMode.None;
                    return;
                }

                TextBoxItemEditor textBoxItemEditor = new TextBoxItemEditor();
                this.MultiExtendableEditor.Editor = textBoxItemEditor;
                this.MultiExtendableEditor.SetEditor(textBoxItemEditor, this.Configuration.EditorColumnIndex);
                this.MultiExtendableEditor.Editor.Load(propertyItem);
            }
            else if (this.CanHandle(editorType))
            {
                // Same reflection path as the editor-type branch of the additional editor, but
                // reached only for types that CanHandle accepts.
                var control = Activator.CreateInstance(editorType) as Control;
                this.MultiExtendableEditor.Editor = control as IPropertyItemEditor;
                this.MultiExtendableEditor.SetEditor(control, this.Configuration.EditorColumnIndex);
                this.MultiExtendableEditor.Editor?.Load(propertyItem);
                PropertyInfo labelMode = GetPropertyInfo(editorType, "LabelMode");
                if (labelMode != null && labelMode.CanWrite)
                {
                    labelMode.SetValue(control, LabelMode.None);
                }
            }
            else
            {
                // A null editorType also ends here because CanHandle rejects null; the message
                // then contains no type name.
                this.AddErrorEditor(
                                    $"NOT SUPPORTED: {editorType} !!!!",
                                    this.Configuration.EditorColumnIndex);
            }
        }
        #endregion
    }
}
