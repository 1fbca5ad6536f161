using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanviTix.ObjectStoreMagic.OptionsHandling
{
    /// <summary>
    /// Interaction logic for MouseWheelEventRelayListBox.xaml
    /// Its sole purpose is to relay mouse wheel events to its parent which is unconditionally required 
    /// in this special implementation.
    /// </summary>
    public partial class MouseWheelEventRelayListBox : ListBox
    {
        static MouseWheelEventRelayListBox()
        {
            // Registered with handledEventsToo = true, so the handler also runs when the ListBox's
            // own scrolling has already marked the wheel event handled.
            EventManager.RegisterClassHandler(typeof(MouseWheelEventRelayListBox), 
                                              UIElement.MouseWheelEvent, 
                                              (System.Windows.Input.MouseWheelEventHandler)HandleWheelEvent, 
                                              true);
        }

        public MouseWheelEventRelayListBox()
        {
            InitializeComponent();
        }

        private static void HandleWheelEvent(object sender, MouseWheelEventArgs e)
        {
            var listBox = sender as MouseWheelEventRelayListBox;
            if (listBox != null)
            {
                listBox.OnMouseWheel(e);
                // Clearing Handled lets the event keep bubbling, so the parent can scroll as well.
                e.Handled = false;
            }
        }
    }
}
