/*
 * Re-raises value-changed on the adaptable descriptor behind each selected object of a property
 * item. It reaches that descriptor through a private instance field named propertyDescriptor found
 * by reflection on the runtime type. Objects lacking the field, or holding another type there, are
 * skipped.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace LanviTix.Properties.Editors.ItemContainer
{
   internal static class Extensions
   {
      public static void RaiseValueChanged( this IPropertyItem item )
      {
         if( item?.SelectedObjects == null || item.SelectedObjects.Count == 0 || item.SelectedObjects[0] == null )
         {
            return;
         }

         foreach( var selectedObject in item.SelectedObjects )
         {
            var fieldInfo = selectedObject.GetType().GetField(
               "propertyDescriptor",
               BindingFlags.Instance | BindingFlags.NonPublic );
            if( fieldInfo == null )
            {
               continue;
            }

            if( !( fieldInfo.GetValue( selectedObject ) is AdaptablePropertyDescriptor propertyDescriptor ) )
            {
               continue;
            }

            propertyDescriptor.RaiseValueChanged();
         }
      }
   }
}
