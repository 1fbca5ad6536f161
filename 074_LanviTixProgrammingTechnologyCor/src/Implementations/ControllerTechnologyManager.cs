/*
 * Resolves technologies from a map of providers keyed by technology name, where each provider
 * builds its technology from the one shared context. GetTechnologies calls every provider lazily.
 * It drops a provider's result if the provider throws, returns null, or returns a technology whose
 * name differs from the provider's TechnologyName. GetInlineForm searches only those checked
 * technologies. GetTechnology looks a provider up by key and applies neither the name check nor
 * the exception handling.
 */
using System;
using System.Collections.Generic;
using Landalia.Logging;
using Landalia.TechnologyCore;
using BelneVel.Krl2.Annotations;
namespace LanviTix.Programming.TechnologyCore.Implementations;

internal class ControllerTechnologyManager : IControllerTechnologyManager
{
	private readonly SimTechnologyContext context;

	private readonly IDictionary<string, ISimTechnologyProvider> technologyProviders;

	private readonly ILogger logger = LoggerFactory.GetLogger<ControllerTechnologyManager>();

	public ControllerTechnologyManager([NotNull] IDictionary<string, ISimTechnologyProvider> technologyProviders, [NotNull] SimTechnologyContext context)
	{
		this.technologyProviders = technologyProviders ?? throw new ArgumentNullException("technologyProviders");
		this.context = context ?? throw new ArgumentNullException("context");
	}

	/// <summary>
	/// Each enumeration calls every provider again, so the results are rebuilt rather than cached;
	/// failures are logged and skipped.
	/// </summary>
	public IEnumerable<ITechnology> GetTechnologies()
	{
		foreach (ISimTechnologyProvider value in technologyProviders.Values)
		{
			ITechnology technologyFromProvider = GetTechnologyFromProvider(value);
			if (technologyFromProvider != null)
			{
				yield return technologyFromProvider;
			}
		}
	}

	/// <summary>
	/// Exceptions thrown by the provider propagate to the caller, and a name mismatch is not
	/// detected here.
	/// </summary>
	public ITechnology GetTechnology(string name)
	{
		if (!technologyProviders.TryGetValue(name, out var value))
		{
			return null;
		}
		return value.GetTechnology(context);
	}

	/// <summary>
	/// The first non-null form wins, so when several technologies answer the same
	/// provider/command/variant, the order of the dictionary's values decides the result.
	/// </summary>
	public IInlineForm GetInlineForm(string provider, string command, string variant)
	{
		foreach (ITechnology technology in GetTechnologies())
		{
			IInlineForm inlineForm = technology.GetInlineForm(provider, command, variant);
			if (inlineForm != null)
			{
				return inlineForm;
			}
		}
		return null;
	}

	private ITechnology GetTechnologyFromProvider(ISimTechnologyProvider provider)
	{
		try
		{
			ITechnology technology = provider.GetTechnology(context);
			// The mismatch is thrown inside the try so it is logged and turned into null, just
			// like any other provider failure.
			if (technology != null && technology.Name != provider.TechnologyName)
			{
				throw new InvalidOperationException("The provider " + provider.GetType().Name + " returned a technology with name " + technology.Name + " witch does not match the provides technology name of " + provider.TechnologyName);
			}
			return technology;
		}
		catch (Exception exception)
		{
			logger.Error("Error while getting technology " + provider.TechnologyName + " from provider " + provider.GetType().FullName, exception);
			return null;
		}
	}
}
