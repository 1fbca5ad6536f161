/*
 * Turns every queued intermediate result into an XML file in a new temporary file. Each file is
 * paired with its success flag and manifest, and the list is handed to the platform model.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using BelneVel.CodeGeneration;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions
{
	public class PersistAction : ICodeGenerationAction
	{
		private readonly Queue buildResults;
		private readonly IPlatformModel model;

		public PersistAction(Queue buildResults, IPlatformModel model)
		{
			this.buildResults = buildResults;
			this.model = model;
		}

		public void Execute(Controller controller)
		{
			var builtFiles = new List<IBuildResult>();
			// Iterating leaves the queue's contents in place, so running this action twice would
			// pass the same results again; a null queue makes Cast throw.
			foreach (var result in buildResults.Cast<IntermediateBuildResult>())
			{
				// GetTempFileName creates an empty file with a unique name, which the serializer
				// then overwrites.
				var fileName = Path.GetTempFileName();
				WriteFile(fileName, result.SerializableObject);
				builtFiles.Add(new BuildResult(result.BuildSucceeded, fileName, result.ExternalFileManifest));
			}
			model.AddBuildResults(builtFiles);
		}

		private static void WriteFile(string fileName, object fileClass)
		{
			// The serializer is built from the runtime type, so each queued object's own class
			// defines the XML layout; only the xsi prefix is declared.
			var xmlSerializer = new XmlSerializer(fileClass.GetType());
			var settings = new XmlWriterSettings {Indent = true};
			var namespaces = new XmlSerializerNamespaces();
			namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
			var writer = XmlWriter.Create(fileName, settings);
			xmlSerializer.Serialize(writer, fileClass, namespaces);
			writer.Close();
		}
	}
}
