/*
 * Controls how inline form provider types are resolved and how loading failures are reported,
 * building on InlineFormProvidersManagerBase. A provider type is looked up by its configured name
 * alone first, then by that name qualified with the configured assembly, and no assembly path is
 * ever supplied. Four of the five failure hooks write to the trace logger and also to the message
 * logger under the "General" category. When an exception is present, it also goes to the debug
 * logger.
 */
using System;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Technology
{
    public class WorkVisualInlineFormProvidersManager : InlineFormProvidersManagerBase
    {
        private readonly ITraceLogger logger = LoggerFactory.GetLogger(typeof(WorkVisualInlineFormProvidersManager));

        public WorkVisualInlineFormProvidersManager([NotNull] IServiceProvider serviceProvider, [NotNull] ISyritiaConfigurationService configService)
            : base(serviceProvider, configService)
        {
        }

        protected override Type ComputeProviderType(IlfProviderConfiguration providerConfig, string hintPath)
        {
            try
            {
                // With throwOnError false, a name that cannot be resolved yields null instead of
                // an exception.
                Type type = Type.GetType(providerConfig.Type, false);
                if (type != null)
                {
                    return type;
                }
                // Fallback builds an assembly-qualified name, e.g. Type "A.B" and Assembly "C"
                // give "A.B, C".
                return Type.GetType(providerConfig.Type + ", " + providerConfig.Assembly, false);
            }
            catch (Exception exception)
            {
                // Any exception that still escapes is written to the debug logger and treated like
                // an unresolved type by returning null.
                DebugLogger.WriteError(exception);
                return null;
            }
        }

        protected override string GetAssemblyPath(string optionPackageName, string assemblyName, string providerName)
        {
            // Returns null for every option package, assembly and provider name.
            return null;
        }

        protected override void OnLoadingProviderFailed(IlfProviderConfiguration providerConfig, Exception exception)
        {
            string message = "Error while loading the configured IlfProvider '" + providerConfig.Type + "'.";
            TraceError(message, exception);
            CoreUtil.Logging.MessageLogger.WriteError("General", message, "");
        }

        protected override void OnProviderCreationFailed(IlfProviderConfiguration providerConfig, Type type)
        {
            // This hook only writes to the trace logger. It reads type.FullName, so it expects a
            // non-null type.
            logger.Error("Could not create an instance of the type '" + type.FullName + "' or it does not implement the '" + typeof(InlineFormProviderBase).FullName + "' base class.");
        }

        protected override void OnProviderTypeNotFound(IlfProviderConfiguration providerConfig, string assemblyPath)
        {
            string message = "Could not resolve the configured IlfProvider type '" + providerConfig.Type + "'.";
            logger.Error(message);
            CoreUtil.Logging.MessageLogger.WriteError("General", message, "");
        }

        protected override void OnParamParserLoadFailed(IlfParamsParserConfiguration configuration, Exception exception)
        {
            string message = "Could not resolve the configured IlfParamsParser type '" + configuration.Impl + "'.";
            TraceError(message, exception);
            CoreUtil.Logging.MessageLogger.WriteError("General", message, "");
        }

        protected override void OnParamParserCreationFailed(IlfParamsParserConfiguration configuration, Exception exception)
        {
            string message = "Could not instantiate configured IlfParamsParser type '" + configuration.Impl + "'.";
            TraceError(message, exception);
            CoreUtil.Logging.MessageLogger.WriteError("General", message, "");
        }

        protected override void TraceError(string message)
        {
            logger.Error(message, (object[])null);
        }

        /// <summary>
        /// Writes the message to the trace logger. With an exception, it then logs the exception to
        /// both the trace and debug loggers; without one, only the message reaches the debug
        /// logger.
        /// </summary>
        private void TraceError(string message, Exception exception)
        {
            logger.Error(message);
            if (exception != null)
            {
                logger.Error(exception);
                DebugLogger.WriteError(exception, message);
            }
            else
            {
                DebugLogger.WriteError(message, 0);
            }
        }
    }
}
