/*
 * Reads kinematic references from an XML source file and answers lookups by identifier. The file
 * is loaded once, on the first GetInformation call, into KinematicInformation records holding
 * TrafoName, RDC and any additional component names. A lookup first tries the identifier as given,
 * case-insensitively. It then retries with leading '#' characters and a trailing voltage suffix
 * removed. GetAdditionalComponents and GetPreferredRdc both build on GetInformation.
 */
using Landalia.MachineConfig.Io;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MachineInformation
{
	internal class MachineInformationFile : IMachineInformationFile
	{
		/// <summary>
		/// Set only after every Kinematic entry has been added to References.
		/// </summary>
		private bool isInitialized;

		public string[] GetAdditionalComponents(string identifier)
		{
			// Gives an empty array when no entry matches or the entry has no AdditionalComponents
			// element.
			return GetInformation(identifier)?.Components?.ToArray() ?? new string[0];
		}

		public string GetPreferredRdc(string identifier)
		{
			string rdc = GetInformation(identifier)?.RDC;
			// An empty RDC attribute is treated like a missing one and gives null.
			if (!(rdc == string.Empty))
			{
				return rdc;
			}
			return null;
		}

		internal IList<KinematicInformation> References { get; }

		internal IFileInfo SourceFile { get; }

		public MachineInformationFile(IFileInfo file)
		{
			SourceFile = file ?? throw new ArgumentNullException("file");
			References = new List<KinematicInformation>();
		}

		public KinematicInformation GetInformation(string identifier)
		{
			Initialize();
			KinematicInformation kinematicInformation = References.FirstOrDefault((KinematicInformation r) => string.Equals(r.Identifier, identifier, StringComparison.InvariantCultureIgnoreCase));
			if (kinematicInformation == null)
			{
				// Fallback lookup: for example, "#AB 12 400" becomes "AB 12" and is compared
				// again.
				string normalizedIdentifier = GetMaterialNameWithoutVoltage(identifier);
				kinematicInformation = References.FirstOrDefault((KinematicInformation r) => string.Equals(r.Identifier, normalizedIdentifier, StringComparison.InvariantCultureIgnoreCase));
			}
			return kinematicInformation;
		}

		internal static string GetMaterialNameWithoutVoltage(string trafoName)
		{
			if (string.IsNullOrEmpty(trafoName))
			{
				return trafoName;
			}
			// TrimStart removes every leading '#', not just one.
			trafoName = trafoName.TrimStart('#');
			string[] values = new string[5] { "230", "380", "400", "440", "480" };
			// Removes one whitespace character plus a listed number only at the very end, then
			// trims. For example, "AB 12 230" gives "AB 12", while "AB 12 2300" stays unchanged
			// because 230 is not at the end.
			return new Regex("\\s{1}(" + string.Join("|", values) + ")$").Replace(trafoName, string.Empty).Trim();
		}

		private void Initialize()
		{
			if (isInitialized)
			{
				return;
			}
			using (XmlReader reader = XmlReader.Create(SourceFile.OpenRead()))
			{
				XElement kinematicReferences = XDocument.Load(reader).Element("KinematicReferences");
				if (kinematicReferences == null)
				{
					// The root must be named KinematicReferences; any other root throws.
					throw new InvalidOperationException("Invalid XML schema for source file given.");
				}
				foreach (XElement item in kinematicReferences.Elements("Kinematic"))
				{
					XAttribute trafoNameAttribute = item.Attribute("TrafoName");
					XAttribute rdcAttribute = item.Attribute("RDC");
					KinematicInformation kinematicInformation = new KinematicInformation
					{
						Identifier = trafoNameAttribute?.Value,
						RDC = rdcAttribute?.Value
					};
					XElement additionalComponents = item.Element("AdditionalComponents");
					if (additionalComponents != null)
					{
						kinematicInformation.Components = new List<string>();
						IEnumerable<XElement> componentElements = additionalComponents.Elements("AdditionalComponent");
						// Component elements with empty text are left out of the list.
						kinematicInformation.Components.AddRange(componentElements.Select((XElement c) => c.Value).Where((string c) => !string.IsNullOrEmpty(c)));
					}
					References.Add(kinematicInformation);
				}
			}
			isInitialized = true;
		}
	}
}
