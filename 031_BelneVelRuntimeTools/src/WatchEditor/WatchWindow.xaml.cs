/*
 * Opens a modeless window that shows watched values through a WatchViewModel set as its data
 * context; the static Show overloads funnel single values and optional titles into the list-based
 * one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms.Integration;

namespace BelneVel.RuntimeTools.WatchEditor
{
    /// <summary>
    /// Interaktionslogik für WatchWindow.xaml
    /// </summary>
    public partial class WatchWindow : Window
    {
        public WatchWindow()
        {
            InitializeComponent();
        }

        public static void Show(string title, List<string> names, List<object> objects, List<System.Type> types)
        {
            WatchWindow w = new WatchWindow();
            // A null title keeps whatever title the window already has.
            if (title != null)
            {
                w.Title = title;
            }
            w.DataContext = new WatchViewModel(names, objects, types);
            // Lets keyboard input reach this WPF window when it is opened from a Windows Forms
            // application.
            ElementHost.EnableModelessKeyboardInterop(w);
            w.Show();
        }

        public static void Show(List<string> names, List<object> objects, List<System.Type> types)
        {
            Show(null, names, objects, types);
        }

        public static void Show(string title, string name, object o, System.Type type)
        {
            Show(title, new List<string>() { name }, new List<object>() { o }, new List<System.Type>() { type });
        }

        public static void Show(string name, object o, System.Type type)
        {
            Show(null, name, o, type);
        }
    }
}
