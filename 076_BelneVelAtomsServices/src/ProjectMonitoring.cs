/*
 * Holds the project change events in one object shared by the whole process and created on the
 * first GetInstance call. Each Raise method invokes its event synchronously on the caller's
 * thread, passing sender and arguments through unchanged, and does nothing when no handler is
 * attached. Because the arguments object is the one the caller passed, anything a subscriber sets
 * on it, such as the cancel arguments of the Updating events, is visible to the caller once the
 * Raise call returns.
 */
namespace BelneVel.AtomsServices
{
    using System;
    using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;

    /// <summary>
    /// The one place where the changes of a project (controllers, files, options) are announced;
    /// commands raise the events, tools subscribe to them.
    /// </summary>
    public sealed class ProjectMonitoring : IProjectMonitoring
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the instance only once, even when several
        /// threads ask for it at the same time.
        /// </summary>
        private static readonly Lazy<ProjectMonitoring> Instance = new Lazy<ProjectMonitoring>(() => new ProjectMonitoring());

        private ProjectMonitoring()
        {
        }

        public event EventHandler<DeviceControllerAddedEventArgs> DeviceControllerAdded;

        public event EventHandler<DeviceControllerRemovedEventArgs> DeviceControllerRemoved;

        public event EventHandler<FileChangedEventArgs> FileChanged;

        public event EventHandler<OptionDeletedEventArgs> OptionDeleted;

        public event EventHandler<OptionsUpdatedEventArgs> OptionsUpdated;

        public event EventHandler<OptionsUpdatingCancelEventArgs> OptionsUpdating;

        public event EventHandler<OptionUpdateEventArgs> OptionUpdated;

        public event EventHandler<OptionUpdateCancelEventArgs> OptionUpdating;

        /// <summary>
        /// Gets the instance shared by the whole application.
        /// </summary>
        public static IProjectMonitoring GetInstance()
        {
            return Instance.Value;
        }

        public void RaiseDeviceControllerAdded(object sender, DeviceControllerAddedEventArgs e)
        {
            // The null-conditional call reads the delegate once, so a handler removed on another
            // thread between the check and the call cannot cause a null reference.
            this.DeviceControllerAdded?.Invoke(sender, e);
        }

        public void RaiseDeviceControllerRemoved(object sender, DeviceControllerRemovedEventArgs e)
        {
            this.DeviceControllerRemoved?.Invoke(sender, e);
        }

        public void RaiseFileChanged(object sender, FileChangedEventArgs e)
        {
            this.FileChanged?.Invoke(sender, e);
        }

        public void RaiseOptionDeleted(object sender, OptionDeletedEventArgs e)
        {
            this.OptionDeleted?.Invoke(sender, e);
        }

        public void RaiseOptionsUpdated(object sender, OptionsUpdatedEventArgs e)
        {
            this.OptionsUpdated?.Invoke(sender, e);
        }

        public void RaiseOptionsUpdating(object sender, OptionsUpdatingCancelEventArgs e)
        {
            // Handlers run in the order they subscribed; an exception thrown by one stops the
            // remaining handlers and reaches the caller.
            this.OptionsUpdating?.Invoke(sender, e);
        }

        public void RaiseOptionUpdated(object sender, OptionUpdateEventArgs e)
        {
            this.OptionUpdated?.Invoke(sender, e);
        }

        public void RaiseOptionUpdating(object sender, OptionUpdateCancelEventArgs e)
        {
            this.OptionUpdating?.Invoke(sender, e);
        }
    }
}
