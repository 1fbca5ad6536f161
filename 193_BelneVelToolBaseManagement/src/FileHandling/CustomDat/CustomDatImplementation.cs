/*
 * Reads and writes load-data-check reactions in the $LDC_CONFIG array of a parsed KRL data model,
 * and hashes that array's declarations into a checksum. The array is looked up once, on the first
 * call of any public method. If the model has no such array, reads return LdcReaction.Empty,
 * writes do nothing and IsValid reports false.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BelneVel.Atoms.Kinematic;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.Krl;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;

namespace BelneVel.ToolBaseManagement.FileHandling.CustomDat
{
	public class CustomDatImplementation : ICustomDat
	{
		internal IKrlDatModel CustomDat { get; }

		private KrlArrayClass<KrlStructClass> ldcArray;
		private bool variablesInitialized;

		public CustomDatImplementation(IKrlDatModel customDatModel)
		{
			if (customDatModel == null) throw new ArgumentNullException(nameof(customDatModel));
			variablesInitialized = false;
			CustomDat = customDatModel;
		}

		public LdcReaction GetLdcData(int index)
		{
			EnsureVariables();
			if (ldcArray == null) return LdcReaction.Empty;
			return ToLdcConfig(ldcArray[index]);
		}

		public void SetLdcData(int index, LdcReaction ldcReaction)
		{
			EnsureVariables();
			if (ldcArray == null) return;
			var ldcEntry = ldcArray[index];
			// Modes are stored as KRL enumeration literals: the mode name with a leading #.
			ldcEntry.SetValue("UNDERLOAD", $"#{ldcReaction.Underload}");
			ldcEntry.SetValue("OVERLOAD", $"#{ldcReaction.Overload}");
		}

		public string GetLdcChecksum()
		{
			EnsureVariables();
			var module = (Module)CustomDat.ContainedModel;
			// The checksum is the MD5 of the KRL text of every $LDC_CONFIG declaration, one per
			// line, as 32 uppercase hex characters. Any change to those declarations' text changes
			// it.
			using (var stream = new MemoryStream())
			using (var streamWriter = new StreamWriter(stream))
			{
				WriteArray(streamWriter, module, "$LDC_CONFIG");
				streamWriter.Flush();
				var md5 = MD5.Create();
				stream.Position = 0;
				var computeHash = md5.ComputeHash(stream);

				var sBuilder = new StringBuilder();

				foreach (var b in computeHash)
				{
					sBuilder.Append(b.ToString("X2"));
				}

				return sBuilder.ToString();
			}
		}

		public bool IsValid()
		{
			EnsureVariables();
			return ldcArray != null;
		}

		private static void WriteArray(TextWriter writer, Module module, string arrayName)
		{
			foreach (var declaration in module.DeclarationList.ArrayGetDeclarations(arrayName))
			{
				writer.WriteLine(declaration.ToKrl());
			}
		}

		private void EnsureVariables()
		{
			// The flag is set even when the lookup returns null, so a missing array is never
			// searched for again.
			if (variablesInitialized) return;
			ldcArray = CustomDat.GetVariable<KrlArrayClass<KrlStructClass>>("$LDC_CONFIG");
			variablesInitialized = true;
		}

		private LdcReaction ToLdcConfig(KrlStructClass ldc)
		{
			// Both fields must be enumerations whose names parse as LdcMode; any other shape gives
			// Empty rather than a partial reaction.
			if (ldc["UNDERLOAD"] is KrlEnumerationClass underload
				&& ldc["OVERLOAD"] is KrlEnumerationClass overload
				&& Enum.TryParse(underload.Value.Name, out LdcMode lower) && Enum.TryParse(overload.Value.Name, out LdcMode higher))
			{
				return new LdcReaction(lower, higher);
			}
			return LdcReaction.Empty;
		}
	}
}
