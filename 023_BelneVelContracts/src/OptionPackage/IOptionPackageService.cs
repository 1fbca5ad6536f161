namespace BelneVel.Contracts.OptionPackage
{
    using System;
    using System.ServiceModel;

    /// <summary>
    /// The interface IOptionPackageService. It contains all methods for managing software packages on industrial PCs.
    /// </summary>
    [ServiceContract(Namespace = "BelneVel.Contracts")]
    public interface IOptionPackageService : Security.IRolesService
    {
        /// <summary>
        /// Gets a list of all installed software packages.
        /// </summary>
        /// <param name="request">The request containing the information which options should be contained in the result.</param>
        /// <returns>An object of type GetOptionsResult containing a list of all installed software packages.</returns>
        /// <exception type="MessageInfo">Faulted in case of an internal error.</exception>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        GetOptionsResult GetOptions(GetOptionsRequest request);

        /// <summary>
        /// Downloads a software package identified by its PackageId.
        /// </summary>
        /// <param name="request">The request containing the PackageId, the VendorInformation and the Version of the software package to download.</param>
        /// <returns>An object of type DownloadOptionResult containing all information about a specified software package.</returns>
        /// <exception type="MessageInfo">Faulted in case of an internal error, if the specified software package is not available or 
        /// if no PackageId respectively VendorInformation combination is specified.</exception>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        DownloadOptionResult DownloadOption(DownloadOptionRequest request);

        /// <summary>
        /// Installs the passed software package on the robot controller.
        /// </summary>
        /// <param name="request">The request containing the Stream, PackageId, name and VendorInformation of the software package to install.</param>
        /// <exception type="MessageInfo">Faulted in case of an internal error or if the specified software package could not be installed.</exception>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        void UploadOption(UploadOptionRequest request);

        /// <summary>
        /// Uploads a software package to the history.
        /// </summary>
        /// <param name="request">Contains the software package to install.</param>
        /// <exception type="MessageInfo">Faulted in case of an internal error or if the specified software package could not be uploaded to history.</exception>
        /// <remarks>This method won't install the software package, just uploads it to history.</remarks>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        void UploadOptionHistory(UploadOptionRequest request);

        /// <summary>
        /// Downloads a software package from the controller history.
        /// </summary>
        /// <param name="request">The request containing the PackageId, the VendorInformation and the Version of the software package to download.</param>
        /// <returns>An object of type DownloadOptionHistoryResult containing all information about a specified software package.</returns>
        /// <exception type="MessageInfo">Faulted in case of an internal error.</exception>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        DownloadOptionHistoryResult DownloadOptionHistory(DownloadOptionHistoryRequest request);
    }

    /// <summary>
    /// Extended IOptionPackageService containing asynchronous versions of the methods.
    /// </summary>
    [ServiceContract(Namespace = "BelneVel.Contracts", Name = "IOptionPackageService")]
    public interface IAsyncOptionPackageService : IOptionPackageService
    {
        /// <inheritdoc cref="IOptionPackageService.GetOptions" />
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetOptions(GetOptionsRequest request, AsyncCallback callback, object asyncState);

        /// <inheritdoc cref="IOptionPackageService.GetOptions" />
        GetOptionsResult EndGetOptions(IAsyncResult result);

        /// <inheritdoc cref="IOptionPackageService.DownloadOption" />
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDownloadOption(DownloadOptionRequest request, AsyncCallback callback, object asyncState);

        /// <inheritdoc cref="IOptionPackageService.DownloadOption" />
        DownloadOptionResult EndDownloadOption(IAsyncResult result);

        /// <inheritdoc cref="IOptionPackageService.UploadOption" />
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUploadOption(UploadOptionRequest request, AsyncCallback callback, object asyncState);

        /// <inheritdoc cref="IOptionPackageService.UploadOption" />
        void EndUploadOption(IAsyncResult result);
    }

    /// <summary>
    /// The outcome of uninstalling a software package.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "BelneVel.Contracts")]
    public enum UninstallOptionAction
    {
        /// <summary>
        /// The uninstallation failed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Failed = -1,

        /// <summary>
        /// The uninstallation succeeded.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Succeed = 1,

        /// <summary>
        /// A reboot is needed to complete the uninstallation.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        NeedReboot = 99
    }

}
