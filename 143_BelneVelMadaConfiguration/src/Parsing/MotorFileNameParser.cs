/*
 * Reads version, current, voltage and a special-case key out of motor file names. The name,
 * without its extension, is split at underscores, and the last part is the version when it starts
 * with V. Names whose first part is M and names whose first part contains a hyphen follow separate
 * rules. A name that fits no rule gives -1, or null or an empty string for the key.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace BelneVel.MadaConfiguration.Parsing
{
	internal static class MotorFileNameParser
	{
		/// <summary>
		/// Gives -1 for an empty name or one whose last part does not start with V.
		/// </summary>
		public static int GetVersion(string fileName)
		{
			int version;
			GetSplit(fileName, out version);
			return version;
		}

		public static int GetCurrentFromMotorFile(string fileName)
		{
			int version;
			string[] split = GetSplit(fileName, out version);
			// This guard also catches a null split from an empty name, so split[0] is safe below.
			if (version < 0)
			{
				return -1;
			}
			// This exact name is matched before the general rules and always gives 40.
			if ("00-115-925_H_16_V1.xml".Equals(fileName, StringComparison.InvariantCultureIgnoreCase))
			{
				return 40;
			}
			if ("M".Equals(split[0], StringComparison.InvariantCultureIgnoreCase))
			{
				if (split.Length >= 3)
				{
					// For example, M_abc_KSP40_V1 splits into M, abc, KSP40, V1, and the third
					// part KSP40 gives 40.
					switch (split[2].ToUpperInvariant())
					{
					case "KSP20":
						return 20;
					case "KSP40":
						return 40;
					case "KSP64":
						return 64;
					case "PDS":
						// For PDS with six parts, the fourth part is the current:
						// M_x_PDS_20_400V_V1 gives 20. With five parts the result is 40.
						if (split.Length == 6)
						{
							return int.Parse(split[3]);
						}
						if (split.Length == 5)
						{
							return 40;
						}
						break;
					}
					// Otherwise the first part anywhere in the name that starts with KSP decides
					// the current.
					string kspPart = split.FirstOrDefault((string s) => s.StartsWith("KSP", StringComparison.OrdinalIgnoreCase));
					if (kspPart != null)
					{
						return GetCurrentFromKsp(kspPart);
					}
				}
				return -1;
			}
			// Hyphenated names need exactly four parts; the third is rounded up to 20, 40 or 64.
			// For example, 00-111_X_30_V2 gives 40.
			if (split[0].Contains("-"))
			{
				if (split.Length != 4)
				{
					return -1;
				}
				return GetNextValidKspCurrent(int.Parse(split[2]));
			}
			return -1;
		}

		public static int GetVoltageFromMotorFile(string fileName)
		{
			int version;
			string[] split = GetSplit(fileName, out version);
			if (version < 0)
			{
				return -1;
			}
			if ("M".Equals(split[0], StringComparison.InvariantCultureIgnoreCase))
			{
				if (split.Length >= 4)
				{
					// With a KSP third part, the voltage is the fourth part without V:
					// M_x_KSP40_400V_V1 gives 400.
					if (split[2].StartsWith("KSP", StringComparison.InvariantCultureIgnoreCase))
					{
						return int.Parse(split[3].Replace("V", string.Empty));
					}
					if ("PDS".Equals(split[2], StringComparison.InvariantCultureIgnoreCase) && split.Length >= 5)
					{
						// A PDS current of 20 moves the voltage to the fifth part:
						// M_x_PDS_20_400V_V1 gives 400, while M_x_PDS_600V_V1 gives 600.
						if (split[3] == "20")
						{
							if (split.Length < 5)
							{
								return -1;
							}
							return int.Parse(split[4].Replace("V", string.Empty));
						}
						return int.Parse(split[3].Replace("V", string.Empty));
					}
				}
				if (split.Length >= 7)
				{
					// From the sixth part on, looks for a KSP part directly followed by a part
					// ending in V.
					for (int i = 5; i < split.Length - 1; i++)
					{
						if (split[i].StartsWith("KSP", StringComparison.InvariantCultureIgnoreCase) && split[i + 1].EndsWith("V"))
						{
							return int.Parse(split[i + 1].Replace("V", string.Empty));
						}
					}
				}
				return -1;
			}
			if (split[0].Contains("-"))
			{
				// Hyphenated names always give 400.
				return 400;
			}
			return -1;
		}

		public static string GetSpecialCaseKeyFromMotorFile(string fileName)
		{
			int version;
			string[] split = GetSplit(fileName, out version);
			if (version < 0)
			{
				return null;
			}
			// For hyphenated names the first part itself is the key.
			if (split[0].Contains("-"))
			{
				return split[0];
			}
			if ("M".Equals(split[0], StringComparison.InvariantCultureIgnoreCase))
			{
				// A result of 0 means no KSP part was found, since position 0 holds M here.
				int kspGroupPosition = GetKspGroupPosition(split);
				if (kspGroupPosition != 0)
				{
					StringBuilder stringBuilder = new StringBuilder();
					string kspPart = split[kspGroupPosition];
					// For KSP300 or KSP600 parts with at least three hyphen pieces, the last piece
					// starts the key: KSP300-30-X gives "X".
					if (kspPart.StartsWith("KSP300", StringComparison.InvariantCultureIgnoreCase) || kspPart.StartsWith("KSP600", StringComparison.InvariantCultureIgnoreCase))
					{
						string[] kspPieces = kspPart.Split('-');
						if (kspPieces.Length > 2)
						{
							string lastKspPiece = kspPieces.LastOrDefault();
							if (lastKspPiece != null)
							{
								stringBuilder.Append(lastKspPiece);
							}
						}
					}
					// Then appends the parts from two after the KSP part up to, but not including,
					// the version, joined by spaces. M_a_KSP40_400V_B_C_V1 gives "B C".
					for (int i = kspGroupPosition + 2; i < split.Length - 1; i++)
					{
						if (stringBuilder.Length > 0)
						{
							stringBuilder.Append(' ');
						}
						stringBuilder.Append(split[i]);
					}
					return stringBuilder.ToString();
				}
			}
			// An M name without a KSP part, or a first part that is neither M nor hyphenated,
			// gives an empty key.
			return string.Empty;
		}

		private static int GetKspGroupPosition(string[] candidates)
		{
			// The last part is skipped because it holds the version.
			for (int i = 0; i < candidates.Length - 1; i++)
			{
				if (candidates[i].StartsWith("KSP", StringComparison.InvariantCultureIgnoreCase))
				{
					return i;
				}
			}
			return 0;
		}

		private static string[] GetSplit(string fileName, out int version)
		{
			string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
			version = -1;
			// An empty name gives null parts and leaves the version at -1.
			if (string.IsNullOrEmpty(fileNameWithoutExtension))
			{
				return null;
			}
			string[] parts = fileNameWithoutExtension.Split('_');
			if (parts.Length != 0)
			{
				string versionPart = parts[parts.Length - 1];
				if (versionPart.StartsWith("V", StringComparison.InvariantCultureIgnoreCase))
				{
					// All V and v letters are removed, so V12 gives 12; a non-numeric rest throws
					// FormatException.
					version = int.Parse(versionPart.Replace("V", string.Empty).Replace("v", string.Empty));
				}
			}
			return parts;
		}

		private static int GetNextValidKspCurrent(int value)
		{
			// Rounds up to the next of 20, 40 or 64. Values of zero or below are returned
			// unchanged, and values above 64 give -1.
			if (value <= 0)
			{
				return value;
			}
			if (value <= 20)
			{
				return 20;
			}
			if (value <= 40)
			{
				return 40;
			}
			if (value <= 64)
			{
				return 64;
			}
			return -1;
		}

		private static int GetCurrentFromKsp(string kspString)
		{
			// KSP300, KSP600 and KSP320 take the number after the first hyphen, so KSP300-30 gives
			// 30. A piece that is not numeric throws FormatException.
			if (kspString.StartsWith("KSP300", StringComparison.InvariantCultureIgnoreCase) || kspString.StartsWith("KSP600", StringComparison.InvariantCultureIgnoreCase))
			{
				return int.Parse(kspString.Split('-')[1]);
			}
			if (kspString.StartsWith("KSP320", StringComparison.InvariantCultureIgnoreCase))
			{
				return int.Parse(kspString.Split('-')[1]);
			}
			if (kspString.StartsWith("KSPsr", StringComparison.InvariantCultureIgnoreCase))
			{
				// KSPsr16 gives 16, and below, KSP40 gives 40.
				return int.Parse(kspString.Substring(5));
			}
			if (kspString.StartsWith("KSP", StringComparison.InvariantCultureIgnoreCase))
			{
				return int.Parse(kspString.Substring(3));
			}
			return -1;
		}
	}
}
