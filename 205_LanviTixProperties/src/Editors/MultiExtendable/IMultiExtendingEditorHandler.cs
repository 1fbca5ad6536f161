/*
 * Handler that holds a configuration, can be asked through CanHandle whether it takes an editor
 * type, and handles editors of that type for a property item.
 */
namespace LanviTix.Properties.Editors.MultiExtendable
{
    using System;

    public interface IMultiExtendingEditorHandler
    {
        IMultiExtendableEditorConfiguration Configuration { get; set; }

        bool CanHandle(Type editorType);

        void HandleEditors(Type editorType, IPropertyItem propertyItem);
    }
}
