/*
 * Gives access to a controller's safety axis data, either as the whole axis section or as just its
 * list of axes. Each call resolves the configuration through the injected framework data access.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.ModelAccess;

/// <summary>
/// Defines a data provider for axes data.
/// </summary>
[Export(typeof(ISafetyAxesDataProv))]
public class SafetyAxesDataProv : ISafetyAxesDataProv
{
    private readonly ISyritiaFrameworkDataAccess syritiaFrameworkAccess;

    /// <summary>
    /// Initializes a new instance of the <see cref="SafetyAxesDataProv" /> class.
    /// </summary>
    /// <param name="componentFramework">The componentFramework.</param>
    /// <exception cref="System.ArgumentNullException">syritiaFrameworkAccess.</exception>
    [ImportingConstructor]
    public SafetyAxesDataProv([Import(typeof(ISyritiaFrameworkDataAccess))] ISyritiaFrameworkDataAccess componentFramework)
    {
        syritiaFrameworkAccess = componentFramework ?? throw new ArgumentNullException(nameof(componentFramework));
    }

    /// <inheritdoc/>
    public IList<ISafetyAxis> GetAxesList(string controllerId)
    {
        // Builds on GetAxesData, so an unavailable configuration throws InvalidOperationException
        // before Axes is read. A null AxisData section would instead fail here with a
        // NullReferenceException.
        return GetAxesData(controllerId).Axes;
    }

    /// <inheritdoc />
    public ISafetyAxisData GetAxesData(string controllerId)
    {
        var safetyConfigDataAccess = syritiaFrameworkAccess.GetSafetyConfigDataAccess(controllerId);
        // Null means no controller matched the id, or the matching controller has no firmware
        // version.
        if (safetyConfigDataAccess == null)
        {
            throw new InvalidOperationException("No safety configuration data available for the given controllerId.");
        }
        return safetyConfigDataAccess.AxisData;
    }
}
