/*
 * Abstracts the main window as a Win32 window with Loaded, Closing and Closed events. It also
 * offers configuration, a synchronization object for cross-thread calls, a Run entry point and
 * modal display of WPF windows.
 */
namespace BelneVel.AFApplicationCore.Contracts
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Forms;
    
    public interface IApplicationMainWindow : IWin32Window
    {
        event EventHandler<EventArgs> Closed;
        event EventHandler<CancelEventArgs> Closing;
        event EventHandler<EventArgs> Loaded;
        object Window { get; }
        void Configure(ApplicationConfiguration configuration);
        ISynchronizeInvoke GetSynchronizeInvoke();
        void Run();
        bool? ShowDialog(Window window);
    }
}
