/*
 * Base class for actions that emit a complete file. It holds the shared results queue and the
 * external target path. AddToBuildResults wraps a serializable object in a "copy" manifest for
 * that path and enqueues it for the persist step.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using BelneVel.DeploymentPackage;
using ExternalFileManifest = BelneVel.Atoms.Device.ExternalFileManifest;
using ExternalFileAdditionType = BelneVel.Atoms.Device.ExternalFileAdditionType;

namespace BelneVel.RoboTeam.CodeGeneration.Actions
{
	public abstract class CompleteFileGenerator
	{
		private readonly Queue buildResults;
		private readonly string externalFilePath;
		protected CompleteFileGenerator(Queue buildResults, string externalFilePath)
		{
			this.buildResults = buildResults;
			this.externalFilePath = externalFilePath;
		}

		/// <summary>
		/// By default the result is marked as succeeded with addition type Apply; the element type
		/// is always Config.
		/// </summary>
		protected void AddToBuildResults(object serializableObject, bool succeeded = true, ExternalFileAdditionType fileType = ExternalFileAdditionType.Apply)
		{
			var manifest = new ExternalFileManifest
			{
				Action = "copy",
				ActionParameter = externalFilePath,
				ElementType = KrcElementType.Config.ToString(),
				AdditionType = fileType
			};
			buildResults.Enqueue(new IntermediateBuildResult { ExternalFileManifest = manifest, SerializableObject = serializableObject, BuildSucceeded = succeeded });
		}
	}
}
