/*
 * Picks the editor type to use for a property of a given selected object.
 */
using System;
using LanviTix.Properties.Editors;

namespace LanviTix.Properties
{
    public interface IEditorSelector
    {
        Type GetEditorType(object selectedObject, IPropertyDescriptor property);
    }
}
