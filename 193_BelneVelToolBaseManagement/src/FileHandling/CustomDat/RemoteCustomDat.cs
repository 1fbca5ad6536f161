/*
 * Serves LDC reactions by reading $LDC_CONFIG elements live from a controller through a
 * data-access facade. Writing always throws, the checksum is always empty, and IsValid always
 * reports true.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Atoms.Kinematic;
using BelneVel.Contracts.DataAccess;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.ToolBaseManagement.FileHandling.CustomDat
{
	public class RemoteCustomDat : ICustomDat
	{
		public RemoteCustomDat([NotNull] DeviceInfo deviceInfo, ICredentialProvider credentialsProvider)
		{
			if (deviceInfo == null) throw new ArgumentNullException(nameof(deviceInfo));
			Facade = new DataAccessFacade(deviceInfo, credentialsProvider);
		}

		internal DataAccessFacade Facade { get; }

		public LdcReaction GetLdcData(int index)
		{
			var read = Facade.Read(new List<DataIdentifier> { new DataIdentifier($"$LDC_CONFIG[{index}]") });
			// The read value is cast to ComplexType, so a value of another type throws instead of
			// giving Empty.
			if (TryParseLdcReaction((ComplexType)read[0].CurrentValue.Value, out var reaction)) return reaction;
			return LdcReaction.Empty;
		}

		public void SetLdcData(int index, LdcReaction ldcReaction)
		{
			throw new InvalidOperationException();
		}

		public string GetLdcChecksum()
		{
			return string.Empty;
		}

		public bool IsValid() => true;

		internal static bool TryParseLdcReaction(ComplexType value, out LdcReaction reaction)
		{
			reaction = LdcReaction.Empty;
			// Fewer than two elements fails at once. Any element other than UNDERLOAD or OVERLOAD
			// also fails, and a repeated name keeps its last value.
			if (value.Elements.Length < 2) return false;

			foreach (var element in value.Elements)
			{
				// Element values arrive as KRL enum literals, so a leading # is removed before the
				// LdcMode name is parsed.
				var elementValue = ((string)element.Element).TrimStart('#');
				switch (element.Name)
				{
					case "UNDERLOAD":
						if (!Enum.TryParse(elementValue, out LdcMode lower)) return false;
						reaction.Underload = lower;
						break;
					case "OVERLOAD":
						if (!Enum.TryParse(elementValue, out LdcMode higher)) return false;
						reaction.Overload = higher;
						break;
					default:
						return false;
				}
			}

			return true;
		}
	}
}
