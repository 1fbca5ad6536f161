using System;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Interface that defines methods to get device information from an external device.
    /// </summary>
    public interface IDeviceInfoFacade : IDisposable
    {
        /// <summary>
        /// Gets the Target device.
        /// </summary>
        DeviceInfo Target { get; }

        /// <summary>
        /// Begins the get device info.
        /// </summary>
        /// <param name="userCallback">The user callback.</param>
        /// <param name="asyncState">State of the async.</param>
        IAsyncResult BeginGetDeviceInfo(AsyncCallback userCallback, object asyncState);

        /// <summary>
        /// Begins the get projects.
        /// </summary>
        /// <param name="userCallback">The user callback.</param>
        /// <param name="asyncState">State of the async.</param>
        IAsyncResult BeginGetProjects(AsyncCallback userCallback, object asyncState);

        /// <summary>
        /// Ends the get device info.
        /// </summary>
        /// <param name="asyncResult">The async result.</param>
        /// <returns>Device information of the controller.</returns>
        FullDeviceInfo EndGetDeviceInfo(IAsyncResult asyncResult);

        /// <summary>
        /// Ends the get projects.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns>Projects available on the controller.</returns>
        DeviceProjects EndGetProjects(IAsyncResult result);

        /// <summary>
        /// Gets the device information.
        /// </summary>
        /// <returns>Device information of the controller.</returns>
        /// <exception cref="CommunicationException">
        /// An error occured while trying to send commit the request or receive a response.
        /// The actual type of the exception thrown depends on the error that occured.
        /// For example, if the operation timed out the exception
        /// will be of type <see cref="TimeoutException"/>.
        /// </exception>
        FullDeviceInfo GetDeviceInfo();

        /// <summary>
        /// Gets the project file and version infos of the target device in alphabetical order by project name.
        /// </summary>
        /// <returns>Projects available on the controller.</returns>
        /// <exception cref="CommunicationException">
        /// An error occured while trying to send commit the request or receive a response.
        /// The actual type of the exception thrown depends on the error that occured.
        /// For example, if the operation timed out the exception
        /// will be of type <see cref="TimeoutException"/>.
        /// </exception>
        DeviceProjects GetProjects();


        /// <summary>
        /// Sets the device information.
        /// </summary>
        /// <param name="info">Full device information of the controller.</param>
        void SetDeviceInfo(FullDeviceInfo info);

        /// <summary>
        /// Sets the device information.
        /// </summary>
        /// <param name="name">The hostname.</param>
        /// <param name="description">The hostname description.</param>
        void SetDeviceInfo(string name, string description);

        /// <summary>
        /// Sets the device information.
        /// </summary>
        /// <param name="cellId">The cell id.</param>
        /// <param name="cellName">The cell name.</param>
        /// <param name="cellDescription">The cell description.</param>
        /// <param name="name">The hostname.</param>
        /// <param name="description">The hostname description.</param>
        void SetDeviceInfo(string cellId, string cellName, string cellDescription, string name, string description);

        /// <summary>
        /// Sets the device information.
        /// </summary>
        /// <param name="controllerProperties">The controller properties.</param>
        /// <param name="kinematicProperties">The kinematic properties.</param>
        /// <param name="cellProperties">The cell properties.</param>
        void SetDeviceInfo(ControllerProperties controllerProperties, KinematicProperties kinematicProperties, CellProperties cellProperties);
    }
}
