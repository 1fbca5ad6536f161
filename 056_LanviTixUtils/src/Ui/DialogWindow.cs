/*
 * Window subclass with its own default style and a bindable SVG icon string. After its template is
 * applied, it stops the template's caption buttons from taking keyboard focus, and it finds those
 * buttons with the general logical-tree walk FindLogicalChildren.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Linq;
using TelveVo.UX.Shared;

namespace LanviTix.Utils.Ui
{
    public class DialogWindow : Window
    {
        public static readonly DependencyProperty SvgIconProperty = DependencyProperty.Register("SvgIcon", typeof(string), typeof(DialogWindow), new PropertyMetadata(null));

        static DialogWindow() => DefaultStyleKeyProperty.OverrideMetadata(typeof(DialogWindow), new FrameworkPropertyMetadata(typeof(DialogWindow)));

        public string SvgIcon
        {
            get => (string)GetValue(SvgIconProperty);
            set => SetValue(SvgIconProperty, value);
        }

        /// <summary>
        /// Breadth-first over the logical tree, yielding lazily; parent itself is never returned,
        /// and matching elements are still queued so that their own descendants are searched too.
        /// </summary>
        public static IEnumerable<T> FindLogicalChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            var queue = new Queue<DependencyObject>(new[] { parent });
            while (queue.Any())
            {
                // Logical children can include non-element content such as strings; OfType drops
                // them before they are tested or queued.
                var children = LogicalTreeHelper.GetChildren(queue.Dequeue()).OfType<DependencyObject>();
                foreach (var element in children)
                {
                    if (element is T t)
                    {
                        yield return t;
                    }

                    queue.Enqueue(element);
                }
            }
        }

        public override void OnApplyTemplate()
        {
            // When the template lacks a part with this name, or the part is of another type, the
            // override does nothing.
            if (GetTemplateChild("windowCaptionButtons") is WindowCaptionButtons buttons)
            {
                foreach (var logicalChild in FindLogicalChildren<ButtonBase>(buttons))
                {
                    logicalChild.Focusable = false;
                }
            }
        }
    }
}
