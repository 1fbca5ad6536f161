using BelneVel.KrcOnline.SystemInfo.ViewModel;
using BelneVel.OnlineServicesFacade;
using System;
using OperationMode = BelneVel.KrcOnline.SystemInfo.ViewModel.KrcEnumTypes.OperationMode;

namespace LanviTix.Programming.Online.Connection.ServiceHost
{
    /// <summary>Defines the functionality that the AtomsServices supports when accessing the controller's runtime.</summary>
    /// <remarks>
    /// This is a backplane interface only. All other classes within the application use <see cref="BelneVel.OnlineServicesFacade.IRuntimeManagerFacade"/> which can
    /// be displayed in the GUI.
    /// </remarks>
    public interface IControllerRuntime : IRuntimeManagerFacade, IDisposable
    {
        #region Events

        /// <summary>Occurs when the state of the runtime is changed.</summary>
        event EventHandler<ValueChangedEventArgs<OperationMode>> OperationModeChanged;

        #endregion Events

        #region Properties

        /// <summary>Gets the operation mode of the robot controller.</summary>
        OperationMode OperationMode { get; }

        #endregion Properties
    }
}
