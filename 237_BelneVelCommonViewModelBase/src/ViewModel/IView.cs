using System;

namespace BelneVel.Common.ViewModel
{
    /// <summary>
    /// A view the view manager shows in a logical display and connects to its view model.
    /// </summary>
    public interface IView
    {
        IServiceProvider ServiceProvider { get; set; }

        bool IsConnected { get; }

        /// <summary>False while the view must stay connected (e.g. unsaved input).</summary>
        bool CanDisconnect { get; }

        void Connect(IViewModel viewModel, string viewSystemName, object connectionArgument);

        void Disconnect();

        /// <summary>Asks the view to close itself.</summary>
        void RequestClose();
    }
}
