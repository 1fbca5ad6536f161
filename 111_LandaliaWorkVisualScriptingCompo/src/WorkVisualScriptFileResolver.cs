using System;
using System.Collections.Generic;
using System.IO;
using Landalia.Logging;
using Microsoft.CodeAnalysis;

namespace Landalia.WorkVisual.ScriptingComponent
{
	/// <summary>
	/// Source file resolver for workvisual (#load directives).
	/// A relative path is looked up in the script's directory first and then in the configured search paths.
	/// </summary>
	public sealed class WorkVisualScriptFileResolver : SourceReferenceResolver, IEquatable<SourceFileResolver>
	{
		readonly ILogger logger = LoggerFactory.GetLogger<WorkVisualScriptFileResolver>();

		private readonly SourceFileResolver sourceFileResolver;

		/// <summary>
		/// The base directory is the directory of the executed script; the search paths are the directories the
		/// script runner offers for shared script files.
		/// </summary>
		internal WorkVisualScriptFileResolver(IEnumerable<string> searchPaths, string baseDirectory)
		{
			this.sourceFileResolver = new SourceFileResolver(searchPaths, baseDirectory);
		}

		public bool Equals(SourceFileResolver other)
		{
			return sourceFileResolver.Equals(other);
		}

		public override bool Equals(object other)
		{
			return Equals(other as SourceFileResolver);
		}

		public override int GetHashCode()
		{
			return sourceFileResolver.GetHashCode();
		}

		public override string NormalizePath(string path, string baseFilePath)
		{
			return sourceFileResolver.NormalizePath(path, baseFilePath);
		}

		public override string ResolveReference(string path, string baseFilePath)
		{
			string resolved = sourceFileResolver.ResolveReference(path, baseFilePath);
			if (resolved == null)
			{
				logger.Warn($"The script file {path} could not be found.");
			}
			else
			{
				logger.Trace($"Successfully resolved script file {path} at {resolved}");
			}

			return resolved;
		}

		public override Stream OpenRead(string resolvedPath)
		{
			return sourceFileResolver.OpenRead(resolvedPath);
		}
	}
}
