using System;
using System.Windows;
using System.Windows.Controls;
using BelneVel.Common.LogicalDisplays;

namespace BelneVel.Common.Controls
{
   /// <summary>
   /// A panel around a display content that asks its owner to close it.
   /// </summary>
   public class CloseablePanel : Border, ICloseablePanel
   {
      public event EventHandler CloseRequested;

      /// <summary>
      /// The displayed content; derived panels place it inside their own layout.
      /// </summary>
      public virtual UIElement Content
      {
         get { return Child; }
         set { Child = value; }
      }

      public void RequestClose()
      {
         CloseRequested?.Invoke(this, EventArgs.Empty);
      }
   }
}
