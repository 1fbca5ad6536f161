/*
 * Ordered child descriptors, each of which ContainerItemEditor shows as one editor view.
 */
using System.Collections.Generic;

namespace LanviTix.Properties.Editors.ItemContainer
{
   public class ContainerItemData : IContainerItemData
   {
      #region Properties

      public IList<IPropertyDescriptor> Values { get; set; }

      #endregion
   }
}
