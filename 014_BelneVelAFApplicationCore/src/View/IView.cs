/*
 * Describes a window-like view: lifecycle events, DataContext, Name, Title and Visibility, along
 * with Show, Hide, Close and ShowDialog, so that code can drive a WPF window through this
 * interface.
 */
using JetBrains.Annotations;
using System;
using System.ComponentModel;
using System.Windows;

namespace BelneVel.AFApplicationCore.View
{
  public interface IView
  {
    event EventHandler Activated;
    event EventHandler Closed;
    event CancelEventHandler Closing;
    event EventHandler Deactivated;
    event RoutedEventHandler Loaded;
    event RoutedEventHandler Unloaded;
    event EventHandler StateChanged;

    object DataContext { get; set; }

    [NotNull]
    string Name { get; }

    string Title { get; set; }

    Visibility Visibility { get; set; }

    void Close();
    void Hide();
    void Show();

    bool? ShowDialog();
  }
}
