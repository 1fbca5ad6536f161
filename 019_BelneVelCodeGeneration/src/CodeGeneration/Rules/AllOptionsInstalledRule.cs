/*
 * Checks, for each controller, that its options that need code generation are present in the
 * solution's catalogs with the same normalized minimum version. It yields one result for each
 * option that is missing or has a different version. Validate walks the controllers lazily and
 * hands each one to ValidateForController. That method filters options through
 * ShouldOptionBeIgnored, IsProfinetForced and ShouldCheck, then looks them up with
 * GetInstalledOptionDescription. A missing option gives the not-installed message key and a
 * version difference gives the wrong-version key. Both results carry the option identifier, the
 * three-part required version and the controller's display name as parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.EnableAdditionalAxes;
using BelneVel.AtomsServices.FeatureAccess;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration.Contracts;
using BelneVel.CoreUtil.ExtensionMethods;
using JetBrains.Annotations;
using BelneVel.Atoms;

namespace BelneVel.CodeGeneration.CodeGeneration.Rules
{
	public class AllOptionsInstalledRule : ICodeGenerationRule
	{
		private const string OptionHasWrongVersionResourceKey = "RuleValidationOptionInstalledButWrongVersionWithController";
		private const string OptionNotInstalledResourceKey = "RuleValidationOptionNotInstalledWithController";
		private const string ProConOsIdentifier = "ProConOS";
	    /// <summary>
	    /// ShouldCheck asks this wrapper whether an option is skipped on project activation and
	    /// whether it has a code generator.
	    /// </summary>
	    private readonly IOptionDescriptionExtensionWrapper extensionWrapper;

		public AllOptionsInstalledRule([NotNull]IOptionDescriptionExtensionWrapper extensionWrapper)
		{
		    if (extensionWrapper == null)
            {
                throw new ArgumentNullException("extensionWrapper");
            }

            this.extensionWrapper = extensionWrapper;
		}

		/// <summary>
		/// No controller is examined until the caller enumerates the results, and results come back
		/// in controller order.
		/// </summary>
		public IEnumerable<RuleValidationResult> Validate([NotNull]IRuleParameter ruleParameter)
		{
			foreach (var deviceController in ruleParameter.DeviceControllers)
			{
			    foreach (var ruleValidationResult in ValidateForController(ruleParameter, deviceController))
                {
                    yield return ruleValidationResult;
                }
			}
		}

	    private static IOptionDescription GetInstalledOptionDescription(IObjectStore objectStore, string identifier)
	    {
	        // Each catalog's "Option" entry is cast with as, so a catalog without an option
	        // description yields null, which both lookups below skip.
	        var installedOptions = objectStore.Solution.Catalogs.Select(c => c.Value).Select(c => c["Option"] as IOptionDescription);
	        // A Profinet identifier ending in " S" is matched by prefix: the first installed
	        // option whose identifier starts with the Profinet filter is returned, whatever its
	        // exact identifier. Every other identifier needs an exact, case-sensitive match.
	        if (IsProfinet(identifier) && identifier.EndsWith(" S"))
		    {
		        return installedOptions.FirstOrDefault(
                       option => option != null && option.Identifier.StartsWith(ProfinetInformationService.ProfinetOptionPackageNameFilter));
		    }
		    return installedOptions.FirstOrDefault(
		        option => option != null && option.Identifier == identifier);
	    }

	    private static bool IsProfinet(IOptionDescription installedOption)
	    {
	        if (string.IsNullOrWhiteSpace(installedOption?.Identifier))
	        {
	            return false;
	        }

	        return IsProfinet(installedOption.Identifier);
	    }

	    private static bool IsProfinet(string identifier)
	    {
	        if (string.IsNullOrWhiteSpace(identifier))
	        {
	            return false;
	        }

	        return identifier.StartsWith(
	                   ProfinetInformationService.ProfinetOptionPackageNameFilter,
	                   StringComparison.InvariantCultureIgnoreCase);
	    }

	    /// <summary>
	    /// Profinet options are forced into the check only when
	    /// TheApplication.IsWorkVisualApplication is true; otherwise this returns false.
	    /// </summary>
	    private static bool IsProfinetForced(IOptionDescription installedOption)
	    {
	        if (!TheApplication.IsWorkVisualApplication)
	        {
	            return false;
	        }

	        return IsProfinet(installedOption);
	    }

	    /// <summary>
	    /// This runs before the forced check, so options matching the ProConOsIdentifier prefix
	    /// (any case) or EnableAdditionalAxes.OptionRegex are never reported, Profinet or not.
	    /// </summary>
	    private static bool ShouldOptionBeIgnored(IOptionDescription installedOption)
	    {
            return installedOption.Identifier.StartsWith(ProConOsIdentifier, StringComparison.InvariantCultureIgnoreCase)
                       || EnableAdditionalAxes.OptionRegex.IsMatch(installedOption.Identifier);
        }

	    private bool ShouldCheck(IOptionDescription option)
	    {
	        return !this.extensionWrapper.CheckIfOptionShouldBeIgnoredOnProjectActivation(option)
	               && this.extensionWrapper.HasCodeGenerator(option);
	    }

	    private IEnumerable<RuleValidationResult> ValidateForController(IRuleParameter ruleParameter, IDeviceController deviceController)
	    {
	        foreach (var option in deviceController.Options)
	        {
                if (ShouldOptionBeIgnored(option))
                {
                    continue;
                }

                // An option reaches the lookup if it is a forced Profinet option or if the wrapper
                // says it should be checked; in the forced case ShouldCheck is not called at all.
                if (!IsProfinetForced(option) && !ShouldCheck(option))
	            {
	                continue;
                }
                
                var installedOption = GetInstalledOptionDescription(ruleParameter.ObjectStore, option.Identifier);
	            var requiredMinVersion = option.MinVersion.NormalizeVersion();
	            // The same parameter list serves both message keys, with the version formatted as
	            // three components of the option's normalized MinVersion.
	            var parameters = new List<object> { option.Identifier, requiredMinVersion.ToString(3), deviceController.DisplayName };
	            if (installedOption == null)
	            {
                    yield return new RuleValidationResult
                    {
                        MessageKey = OptionNotInstalledResourceKey,
                        Parameters = parameters
                    };
                    // A missing option is reported once and skips the version comparison.
                    continue;
                }

	            // Any difference after normalization, higher or lower, yields the wrong-version
	            // result; equal versions yield nothing.
	            if (installedOption.MinVersion.NormalizeVersion() != requiredMinVersion)
	            {
	                yield return new RuleValidationResult
	                                 {
	                                     MessageKey = OptionHasWrongVersionResourceKey,
	                                     Parameters = parameters
	                                 };
	            }
	        }
	    }
	}
}
