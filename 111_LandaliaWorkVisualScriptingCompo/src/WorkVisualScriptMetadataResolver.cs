using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using Landalia.Logging;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Scripting;

namespace Landalia.WorkVisual.ScriptingComponent
{
	/// <summary>
	/// Metadata resolver for workvisual.
	/// If an assembly/reference cannot be found it will be searched in the configured search paths.
	/// </summary>
	public sealed class WorkVisualScriptMetadataResolver : MetadataReferenceResolver, IEquatable<ScriptMetadataResolver>
	{
		/// <summary>
		/// Instance logger, so each resolver reports under its own type name.
		/// </summary>
		readonly ILogger logger = LoggerFactory.GetLogger<WorkVisualScriptMetadataResolver>();

		/// <summary>
		/// Cache of missing-assembly lookups keyed by identity, so each identity is resolved once
		/// per resolver; a null result is cached too and is not retried.
		/// </summary>
		readonly Dictionary<AssemblyIdentity, PortableExecutableReference> resolvedReferences =
			new Dictionary<AssemblyIdentity, PortableExecutableReference>();
		
		private readonly string baseDirectory;
		private readonly ScriptMetadataResolver scriptMetadataResolver;

		/// <summary>
		/// The base directory is checked first by ResolveReference and also handed to the wrapped
		/// resolver, which then falls back to the search paths.
		/// </summary>
		internal WorkVisualScriptMetadataResolver(IEnumerable<string> searchPaths, string baseDirectory)
		{
			this.baseDirectory = baseDirectory;
			this.scriptMetadataResolver = ScriptMetadataResolver.Default.WithBaseDirectory(baseDirectory).WithSearchPaths(searchPaths);
		}

		/// <summary>
		/// Equality and hash code both come from the wrapped resolver, so two instances built with
		/// the same base directory and search paths compare equal.
		/// </summary>
		public bool Equals(ScriptMetadataResolver other)
		{
			return scriptMetadataResolver.Equals(other);
		}

		public override bool ResolveMissingAssemblies
		{
			get
			{
				return scriptMetadataResolver.ResolveMissingAssemblies;
			}
		}

		public override bool Equals(object other)
		{
			return Equals(other as ScriptMetadataResolver);
		}

		public override int GetHashCode()
		{
			return scriptMetadataResolver.GetHashCode();
		}

		/// <summary>
		/// Not synchronized, so one resolver should serve one compilation at a time.
		/// </summary>
		public override PortableExecutableReference ResolveMissingAssembly(MetadataReference definition, AssemblyIdentity referenceIdentity)
		{
			PortableExecutableReference result;
			if (!resolvedReferences.TryGetValue(referenceIdentity, out result))
			{
				result = scriptMetadataResolver.ResolveMissingAssembly(definition, referenceIdentity);

				resolvedReferences[referenceIdentity] = result;
			}

			return result;
		}

		/// <summary>
		/// Checks if the given reference path is resolvable from the configured base directory and returns a metadata
		/// implementation for the reference when the file has been found.
		/// If it isn't resolvable using the base directory the reference path is passed to the script metadata resolver
		/// for resolution.
		/// </summary>
		/// <param name="reference">Path to assembly file</param>
		/// <param name="baseFilePath">Reference source instance path</param>
		/// <param name="properties">Additional reference properties</param>
		public override ImmutableArray<PortableExecutableReference> ResolveReference(string reference, string baseFilePath, MetadataReferenceProperties properties)
		{
			// A rooted reference path makes Path.Combine return it unchanged, so absolute paths
			// are checked as they stand.
			var referencePath = Path.Combine(this.baseDirectory, reference);
			if (File.Exists(referencePath))
			{
				var resolvedReference = MetadataReference.CreateFromFile(referencePath);
				logger.Trace($"Successfully resolved assembly reference {reference} at {referencePath}");

				// Returns a one-element array holding the file found under the base directory,
				// without asking the wrapped resolver.
				return ImmutableArray.Create<PortableExecutableReference>().Add(resolvedReference);
			}

			return this.scriptMetadataResolver.ResolveReference(reference, baseFilePath, properties);
		}
	}
}
