/*
 * Resolves configured ILF provider types by type name and writes every failure reported by the
 * base class to the error log. ComputeProviderType tries the bare type name, then the name
 * qualified with the configured assembly. A type that cannot be resolved is logged and returned as
 * null. GetAssemblyPath gives no path, and the hint path is not used.
 */
using System;
using System.Reflection;
using Syritia.Components;
using BelneVel.BasisTech.InlineForms.Comments;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.TechHandler2;
using Landalia.Logging;

namespace LanviTix.TechnologyManager.Ilf
{
    /// <summary>
    /// Inline form providers manager that resolves the configured provider types by their type names.
    /// </summary>
    public class SimInlineFormProvidersManager : InlineFormProvidersManagerBase
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<SimInlineFormProvidersManager>();

        public SimInlineFormProvidersManager(IServiceProvider serviceProvider, ISyritiaConfigurationService configService)
            : base(serviceProvider, configService)
        {
            // Naming these types loads their assemblies, so each assembly's full name and load
            // location can be traced.
            var asm = typeof(OldMovementInlineForm).Assembly;
            Logger.Trace("Location of {0} is {1}.", asm.FullName, asm.Location);
            asm = typeof(Comment).Assembly;
            Logger.Trace("Location of {0} is {1}.", asm.FullName, asm.Location);
        }

        protected override Type ComputeProviderType(IlfProviderConfiguration providerConfig, string hintPath)
        {
            try
            {
                // With throwOnError false, a bare name that cannot be found gives null instead of
                // an exception; without an assembly qualifier, only the calling assembly and the
                // core library are searched.
                var providerType = Type.GetType(providerConfig.Type, false);
                if (providerType != null)
                {
                    return providerType;
                }
                // For example, Type "N.Provider" with Assembly "N.Lib" is retried as "N.Provider,
                // N.Lib". throwOnError true turns a failure into an exception, which is caught
                // below.
                return Type.GetType($"{providerConfig.Type}, {providerConfig.Assembly}", true);
            }
            catch (Exception exception)
            {
                // The exception is logged and null is returned, so the base class receives null
                // rather than an exception.
                Logger.Error($"Error loading ILF provider type {providerConfig.Type}.", exception);
                return null;
            }
        }

        /// <summary>
        /// Returns no assembly path for any option package, assembly or provider name.
        /// </summary>
        protected override string GetAssemblyPath(string optionPackageName, string assemblyName, string providerName)
        {
            return null;
        }

        protected override void OnLoadingProviderFailed(IlfProviderConfiguration providerConfig, Exception exception)
        {
            TraceError($"Error while loading the configured IlfProvider '{providerConfig.Type}'.", exception);
        }

        protected override void OnProviderCreationFailed(IlfProviderConfiguration providerConfig, Type type)
        {
            // Uses type.FullName, so the message names the type that was resolved but could not be
            // used as a provider.
            Logger.Error($"Could not create an instance of the type '{type.FullName}' or it does not implement the '{typeof(InlineFormProviderBase).FullName}' base class.");
        }

        protected override void OnProviderTypeNotFound(IlfProviderConfiguration providerConfig, string assemblyPath)
        {
            var message = $"Could not resolve the configured IlfProvider type '{providerConfig.Type}'.";
            Logger.Error(message);
        }

        protected override void OnParamParserLoadFailed(IlfParamsParserConfiguration configuration, Exception exception)
        {
            TraceError($"Could not resolve the configured IlfParamsParser type '{configuration.Impl}'.", exception);
        }

        protected override void OnParamParserCreationFailed(IlfParamsParserConfiguration configuration, Exception exception)
        {
            TraceError($"Could not instantiate configured IlfParamsParser type '{configuration.Impl}'.", exception);
        }

        /// <summary>
        ///     Logs an error trace.
        /// </summary>
        /// <param name="message">Error message to log.</param>
        protected override void TraceError(string message)
        {
            Logger.Error(message);
        }

        /// <summary>
        ///     Logs an error trace with exception.
        /// </summary>
        /// <param name="message">Error message to log.</param>
        /// <param name="exception">Exception to log.</param>
        private static void TraceError(string message, Exception exception)
        {
            // A null exception gets the message-only log overload; otherwise the exception is
            // logged with the message.
            if (exception != null)
            {
                Logger.Error(message, exception);
            }
            else
            {
                Logger.Error(message);
            }
        }
    }
}
