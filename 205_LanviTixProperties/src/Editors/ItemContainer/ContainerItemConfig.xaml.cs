/*
 * Layout settings read by ContainerItemEditor: child axis, alignments by child index, and label
 * mode, which defaults to None.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Properties.Editors.ItemContainer
{
   public class ContainerItemConfig : IContainerItemConfig
   {
      #region Properties

      public Orientation Orientation { get; set; }

      public List<HorizontalAlignment> HorizontalAlignment { get; set; }
      public LabelMode LabelMode { get; set; } = LabelMode.None;

      #endregion
   }
}
