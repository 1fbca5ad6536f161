using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace BelneVel.Common.Controls
{
   /// <summary>
   /// Selection of one item out of a list of items; the selected item is shown in the content site
   /// (template part <c>PART_ContentSite</c>, else the control itself), and a click on it is reported by
   /// <see cref="ContentSiteMouseLeftButtonDown"/> (e.g. to open a list selector popup with
   /// <see cref="ListSelectorPopupTemplate"/>).
   /// </summary>
   [TemplatePart(Name = contentSiteTemplateName, Type = typeof(FrameworkElement))]
   public class SelectionControlExt : Selector
   {
      private const string contentSiteTemplateName = "PART_ContentSite";

      public static readonly DependencyProperty ListSelectorPopupTemplateProperty =
         DependencyProperty.Register("ListSelectorPopupTemplate", typeof(DataTemplate), typeof(SelectionControlExt));

      private FrameworkElement contentSite;

      /// <summary>
      /// Raised when the left mouse button goes down on the content site; the sender is the content site.
      /// </summary>
      public event MouseButtonEventHandler ContentSiteMouseLeftButtonDown;

      /// <summary>
      /// The template of the items in a list selector popup of this control.
      /// </summary>
      public DataTemplate ListSelectorPopupTemplate
      {
         get { return (DataTemplate)GetValue(ListSelectorPopupTemplateProperty); }
         set { SetValue(ListSelectorPopupTemplateProperty, value); }
      }

      public override void OnApplyTemplate()
      {
         base.OnApplyTemplate();
         this.contentSite = GetTemplateChild(contentSiteTemplateName) as FrameworkElement;
      }

      protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
      {
         base.OnPreviewMouseLeftButtonDown(e);
         var site = this.contentSite ?? this;
         if (!e.Handled && site.IsMouseOver)
         {
            ContentSiteMouseLeftButtonDown?.Invoke(site, e);
         }
      }
   }
}
