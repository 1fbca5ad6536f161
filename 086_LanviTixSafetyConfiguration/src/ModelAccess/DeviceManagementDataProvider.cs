/*
 * Serves four exported contracts from one object: bus synchronization, and the CIP safety, safety
 * ID and safety network sections of a controller's safety configuration. The three getters follow
 * one pattern. On each call they resolve the controller's configuration through the injected
 * framework data access and throw when none exists. Synchronize forwards to a framework service
 * that is captured once in the constructor.
 */
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;
using BelneVel.Interfaces.Safety;
using System;
using System.ComponentModel.Composition;

namespace LanviTix.SafetyConfiguration.ModelAccess;

/// <summary>
/// Defines a data provider for device management.
/// </summary>
/// <seealso cref="IBusSynchronization" />
[Export(typeof(IBusSynchronization))]
[Export(typeof(ISafetyIdDataProvider))]
[Export(typeof(ISafetyNetworkDataProvider))]
[Export(typeof(ICipSafetyDataProvider))]
public class DeviceManagementDataProvider : IBusSynchronization, ISafetyIdDataProvider, ISafetyNetworkDataProvider, ICipSafetyDataProvider
{
    private readonly ISyritiaFrameworkDataAccess syritiaFrameworkAccess;
    /// <summary>
    /// This is the framework's own bus synchronization interface, written with its namespace
    /// because the IBusSynchronization this class implements is a different type.
    /// </summary>
    private readonly BelneVel.AtomsServices.Interfaces.IBusSynchronization frameworkBusSync;

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceManagementDataProvider" /> class.
    /// </summary>
    /// <param name="componentFramework">The componentFramework.</param>
    /// <exception cref="ArgumentNullException">syritiaFrameworkAccess.</exception>
    [ImportingConstructor]
    public DeviceManagementDataProvider([Import(typeof(ISyritiaFrameworkDataAccess))] ISyritiaFrameworkDataAccess componentFramework)
    {
        syritiaFrameworkAccess = componentFramework ?? throw new ArgumentNullException(nameof(componentFramework));
        // Resolved once, at construction; if the framework offers no such service, the field stays
        // null and later Synchronize calls fail with a NullReferenceException.
        frameworkBusSync = syritiaFrameworkAccess.GetBusSynchronizationService();
    }

    /// <summary>
    /// Synchronizes the bus.
    /// </summary>
    public void Synchronize()
    {
        frameworkBusSync.Synchronize();
    }

    /// <inheritdoc/>
    public ICipSafetyData GetCipSafetyData(string controllerId)
    {
        // The configuration is looked up again on every call, so nothing is cached by this
        // provider between calls.
        var safetyConfigDataAccess = syritiaFrameworkAccess.GetSafetyConfigDataAccess(controllerId);
        if (safetyConfigDataAccess == null)
        {
            throw new InvalidOperationException("No safety configuration data available for the given controllerId.");
        }
        return safetyConfigDataAccess.CipSafetyData;
    }

    /// <inheritdoc/>
    public ISafetyIdData GetSafetyIdData(string controllerId)
    {
        var safetyConfigDataAccess = syritiaFrameworkAccess.GetSafetyConfigDataAccess(controllerId);
        if (safetyConfigDataAccess == null)
        {
            throw new InvalidOperationException("No safety configuration data available for the given controllerId.");
        }
        return safetyConfigDataAccess.SafetyIdData;
    }

    /// <inheritdoc/>
    public ISafetyNetworkData GetSafetyNetworkData(string controllerId)
    {
        // The same null rule applies as in the other getters: an unknown id or a controller
        // without a firmware version ends in InvalidOperationException.
        var safetyConfigDataAccess = syritiaFrameworkAccess.GetSafetyConfigDataAccess(controllerId);
        if (safetyConfigDataAccess == null)
        {
            throw new InvalidOperationException("No safety configuration data available for the given controllerId.");
        }
        return safetyConfigDataAccess.SafetyNetworkData;
    }
}
