/*
 * Supplies the file system lookup, tracing and error handling that the inline form provider
 * manager base class calls while loading providers. The constructor opens a performance log
 * bracket that stays open until Initialized disposes it, so the bracket spans the time from
 * construction to initialization. Failures in loading, creating or finding provider types are
 * traced as errors, while a failed parameter parser load is traced and then thrown.
 */
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Common.Tracing;
using System;
using System.Diagnostics;
using System.IO;

namespace BelneVel.Common.Technology.TechHandler2
{
	public class InlineFormProvidersManager : InlineFormProvidersManagerBase
	{
		private PrettyTraceSource trace;

		private PerformanceLogBracket logBracket;

		public InlineFormProvidersManager([NotNull] IServiceProvider serviceProvider, [NotNull] ISyritiaConfigurationService configService, [NotNull] PrettyTraceSource trace)
			: base(serviceProvider, configService)
		{
			// The base constructor has already run when this check happens, because a constructor
			// body runs after its base call.
			if (trace == null)
			{
				throw new ArgumentNullException("trace");
			}
			this.trace = trace;
			logBracket = trace.OpenPerformanceLogBracket("TechHandler2Component.InlineFormProvidersManager.ctor");
		}

		public PrettyTraceSource Trace
		{
			get
			{
				// If the field is null, the property falls back to the TechnologyHandler trace
				// source and keeps it.
				if (trace == null)
				{
					trace = TraceSourceFactory.GetSource("TechnologyHandler");
				}
				return trace;
			}
		}

		protected override string GetAssemblyPath(string optionPackageName, string assemblyName, string providerName)
		{
			// Without an option package the base folder is the fixed default folder; otherwise it
			// is a folder named after the package.
			string basePath = (string.IsNullOrEmpty(optionPackageName) ? "C:\\KRC\\SmartHMI" : Path.Combine("C:\\KRC\\TP", optionPackageName));
			string assemblyPath = Path.Combine(basePath, assemblyName) + ".dll";
			string subFolderPath = Path.Combine(Path.Combine(basePath, "SmartHMI"), assemblyName) + ".dll";
			string defaultPath = Path.Combine("C:\\KRC\\SmartHMI", assemblyName) + ".dll";
			// Lookup order is the package folder, then its subfolder, then the default folder; for
			// assembly A, a missing package A.dll but an existing subfolder A.dll returns the
			// subfolder path.
			if (!File.Exists(assemblyPath))
			{
				assemblyPath = subFolderPath;
			}
			if (!File.Exists(assemblyPath) && !File.Exists(defaultPath))
			{
				TraceError("Neither assembly " + assemblyPath + " nor assembly " + defaultPath + " of inline form provider " + providerName + " does exist.");
				// When no candidate exists, the error is traced and the subfolder path is still
				// returned, so the caller receives a path that does not exist.
				return assemblyPath;
			}
			if (!File.Exists(assemblyPath) && File.Exists(defaultPath))
			{
				assemblyPath = defaultPath;
			}
			return assemblyPath;
		}

		protected override void Initialized()
		{
			// The null-conditional dispose followed by the reset makes repeated calls harmless.
			logBracket?.Dispose();
			logBracket = null;
		}

		protected override void OnLoadingProviderFailed(IlfProviderConfiguration providerConfig, Exception exception)
		{
			Trace.WriteException(exception, true);
		}

		protected override void OnProviderCreationFailed(IlfProviderConfiguration providerConfig, Type type)
		{
			TraceError("Could not instantiate type the " + type?.FullName + ".");
		}

		protected override void OnProviderTypeNotFound(IlfProviderConfiguration providerConfig, string assemblyPath)
		{
			TraceError("Assembly " + assemblyPath + " does not contain type " + providerConfig.Type + ".");
		}

		protected override void OnParamParserLoadFailed(IlfParamsParserConfiguration configuration, Exception exception)
		{
			TraceError("Requested type " + configuration.Impl + " not found");
			// The caller's exception is rethrown when one is given; only a null exception is
			// replaced by a TypeLoadException.
			throw exception ?? new TypeLoadException("Requested type " + configuration.Impl + " not found");
		}

		protected override void TraceError(string message)
		{
			Trace.WriteLine(TraceEventType.Error, message);
		}
	}
}
