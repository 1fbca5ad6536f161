/*
 * Maps controller names and firmware versions onto the platform node names used for dependencies,
 * such as "KR_C V8.3". BestMatchPlatformNodeName picks the most specific listed name for a
 * controller, and GetControllerType turns free-form controller strings into the ControllerType
 * enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.OptionHandling
{
	public static class PlatformDependencyFilter
	{
		public static string BestMatchPlatformNodeName(
			IList<string> platformNodes, ControllerType controllerType, Version firmwareVersion)
		{
			if (platformNodes == null
				|| !platformNodes.Any()
				|| controllerType == ControllerType.Undefined
				|| firmwareVersion == null)
			{
				return null;
			}
			// The "~" prefix is used only when every name carries it, so a list that mixes
			// prefixed and plain names is matched without it.
			var tilde = platformNodes.All(name => name.StartsWith("~")) ? "~" : string.Empty;

			// Tries names from most to least specific: for KR_C with firmware 8.3.1 it tests "KR_C
			// V8.3", then "KR_C V8", then "KR_C". Matching ignores case, but the returned string
			// is the built one, not the list's spelling.
			var bestMatchNode = string.Format("{0}{1} V{2}.{3}",
				tilde, controllerType, firmwareVersion.Major, firmwareVersion.Minor);
			if (platformNodes.Any(x => x.Equals(bestMatchNode, StringComparison.InvariantCultureIgnoreCase)))
			{
				return bestMatchNode;
			}

			bestMatchNode = string.Format("{0}{1} V{2}", tilde, controllerType, firmwareVersion.Major);
			if (platformNodes.Any(x => x.Equals(bestMatchNode, StringComparison.InvariantCultureIgnoreCase)))
			{
				return bestMatchNode;
			}

			bestMatchNode = string.Format("{0}{1}", tilde, controllerType);
			if (platformNodes.Any(x => x.Equals(bestMatchNode, StringComparison.InvariantCultureIgnoreCase)))
			{
				return bestMatchNode;
			}

			return null;
		}

		public static string ConvertToCorrespondingNameNotation(string controllerType, string version)
		{
			return (string.IsNullOrEmpty(version) ? "{0}" : "{0} V{1}").FormatInvariant(controllerType, version);
		}

		public static ControllerType GetControllerType(string controllerType)
		{
			if (string.IsNullOrEmpty(controllerType))
				return ControllerType.Undefined;

			// "KR C" is tested first, while "VR C" must match exactly; any other unrecognized
			// non-empty name throws NotSupportedException rather than returning Undefined.
			if (controllerType.StartsWith("KR C", StringComparison.InvariantCultureIgnoreCase))
			{
				return ControllerType.KR_C;
			}

			if (string.Equals(controllerType, "VR C", StringComparison.InvariantCultureIgnoreCase))
			{
				return ControllerType.VKR_C;
			}

			if (controllerType.StartsWith("KRC",StringComparison.InvariantCultureIgnoreCase))
			{
				return ControllerType.KR_C;
			}

			if (controllerType.StartsWith("VKRC", StringComparison.InvariantCultureIgnoreCase))
			{
				return ControllerType.VKR_C;
			}

			if (controllerType.StartsWith("VKR C", StringComparison.InvariantCultureIgnoreCase))
			{
				return ControllerType.VKR_C;
			}

			throw new NotSupportedException("Controller type '{0}' is not supported".FormatInvariant(controllerType));
		}

		public static bool IsControllerType(string identifier)
		{
			if (string.IsNullOrEmpty(identifier))
				return false;
			// Enum.IsDefined with a string is case-sensitive and matches member names only, so
			// "KR_C" is accepted but "KR C" or "kr_c" is not.
			return Enum.IsDefined(typeof(ControllerType), identifier);
		}
	}
}
