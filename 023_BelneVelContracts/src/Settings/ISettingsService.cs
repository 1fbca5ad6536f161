namespace BelneVel.Contracts.Settings
{
    using System;
    using System.ServiceModel;

    /// <summary>
    /// Provides a service to store persistent settings.
    /// These settings are stored file-system based in the application local data
    /// (e.g. in Application Data\BelneVel\BelneVel.iRVOffice)
    /// Settings in enterprise mode will be stored in the same place - settings in silent mode will be stored in a well-known place to reuse it afterwards.
    /// </summary>
    [ServiceContract(Namespace = "BelneVel.Contracts")]
    public interface ISettingsService : Security.IRolesService
    {
        /// <summary>
        /// Sets the passed setting values.
        /// The setting exists in AssemblyName\Category\SubCategory\Key.<br />
        /// Read all setting values in Application Data\BelneVel or Application Data\LANDALIA_ENI or specified local path.
        /// </summary>
        /// <param name="request">Contains a list of settings which are to set.<br />
        /// If the setting already exists the value will be overwritten.</param>
        /// <exception type="MessageInfo">Faulted in case of an internal error.</exception>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        SetResponse Set(SetRequest request);

        /// <summary>
        /// Gets the setting values.<br />
        /// The setting exists in AssemblyName\Category\SubCategory\Key.<br />
        /// Read all setting values in Application Data\BelneVel or Application Data\LANDALIA_ENI or specified local path.
        /// </summary>
        /// <param name="request">Contains a list of filter criterias to get the specified settings.</param>
        /// <returns>The list of settings which match the specified filter criterias.</returns>
        /// <exception type="MessageInfo">Faulted in case of an internal error.</exception>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        GetResponse Get(GetRequest request);
    }

    /// <summary>
    /// Extended ISettingsService containing asynchronous versions of the methods.
    /// </summary>
    [ServiceContract(Name = "ISettingsService", Namespace = "BelneVel.Contracts")]
    public interface IAsyncSettingsService : ISettingsService
    {
        /// <inheritdoc cref="ISettingsService.Set" />
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSet(SetRequest request, AsyncCallback callback, object asyncState);

        /// <inheritdoc cref="ISettingsService.Set" />
        SetResponse EndSet(IAsyncResult result);

        /// <inheritdoc cref="ISettingsService.Get" />
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGet(GetRequest request, AsyncCallback callback, object asyncState);

        /// <inheritdoc cref="ISettingsService.Get" />
        GetResponse EndGet(IAsyncResult result);
    }
}
