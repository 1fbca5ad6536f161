/*
 * Runs C# scripts either once as a whole, returning an int exit code, or through interactive
 * engines made by CreateEngine. Both paths go through LoadScriptHost, which builds ScriptOptions
 * with default references, imports and file resolvers, adds the assemblies and namespaces of the
 * extension manager, and creates a ScriptHost from the container with the call's execution options
 * registered. The constructor first registers the types exported by extensions, so the host and
 * its dependencies can resolve them. Execute lets only one run at a time proceed and turns every
 * failure into a return code, announced through ScriptExecutionFinished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;
using Syritia.Components;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.IO;

namespace Landalia.WorkVisual.ScriptingComponent
{
    public class ScriptExecutionService : IScriptExecutionService
    {
        protected IScriptingExtensionManager ExtensionManager { get; }
        private readonly IContainer container;
        private readonly ILogger logger = LoggerFactory.GetLogger<ScriptExecutionService>();

        /// <summary>
        /// Guards only the check and set of IsExecuting; the script itself runs outside the lock,
        /// so a second concurrent Execute throws instead of waiting.
        /// </summary>
        private readonly object executionLock = new object();

        public bool IsExecuting { get; private set; }

        public event EventHandler<ScriptExecutionFinishedEventArgs> ScriptExecutionFinished;

        public event EventHandler<ScriptExecutionEventArgs> ScriptExecutionStarting;

        public ScriptExecutionService([NotNull] IContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            this.container = container;
            this.ExtensionManager = container.Resolve<IScriptingExtensionManager>();
            // Registration happens before any host is created, so hosts built later can receive
            // extension-provided implementations.
            this.RegisterExtensionTypes(ExtensionManager);
        }

        public int Execute(string code)
        {
            ScriptExecutionOptions executionOptions = new ScriptExecutionOptions();

            return this.Execute(code, executionOptions);
        }

        public int Execute([NotNull] string code, ScriptExecutionOptions executionOptions)
        {
            if (code == null)
            {
                throw new ArgumentNullException(nameof(code));
            }

            // Checking and setting the flag under one lock keeps two callers from both passing the
            // check.
            lock (this.executionLock)
            {
                if (this.IsExecuting)
                {
                    throw new InvalidOperationException("Script execution in progress");
                }
                this.IsExecuting = true;
            }

            ScriptExecutionStarting?.Invoke(this, new ScriptExecutionEventArgs(executionOptions));

            try
            {
                ScriptHost scriptHost = this.LoadScriptHost(executionOptions, out var scriptOptions);

                logger.Trace("Starting script execution.");

                // Result blocks until the script finishes and wraps exceptions thrown by the
                // running script in an AggregateException, which the second catch handles; compile
                // failures are handled by the first catch.
                int returnValue = CSharpScript.EvaluateAsync<int>(code, scriptOptions, scriptHost).Result;

                ScriptExecutionFinished?.Invoke(this, new ScriptExecutionFinishedEventArgs(executionOptions, returnValue));
                return returnValue;
            }
            catch (CompilationErrorException compilationErrorException)
            {
                int returnCode = ScriptExecutorReturnCodes.ScriptCompilationError;
                this.logger.Error("Script compilation error.");

                foreach (Diagnostic diagnostic in compilationErrorException.Diagnostics)
                {
                    this.logger.Error(diagnostic.ToString());
                }

                this.RaiseFailed(executionOptions, returnCode, compilationErrorException);

                return returnCode;
            }
            catch (AggregateException aggregateException)
            {
                int returnCode = ScriptExecutorReturnCodes.ExceptionDuringScriptExecution;
                // GetBaseException unwraps to the innermost exception, which is the one checked
                // for a script-chosen exit code.
                Exception failedException = aggregateException.GetBaseException();

                this.logger.Error("Error during script execution. " + failedException.Message, failedException);

                // A ScriptException with an ExitCode lets the script pick the return code:
                // ExitCode 5 returns 5, while no value keeps ExceptionDuringScriptExecution.
                ScriptException scriptException = failedException as ScriptException;
                if (scriptException != null)
                {
                    if (scriptException.ExitCode.HasValue)
                    {
                        returnCode = scriptException.ExitCode.Value;
                    }
                }

                // Subscribers receive the wrapping AggregateException, not the unwrapped one used
                // for logging and the exit code.
                this.RaiseFailed(executionOptions, returnCode, aggregateException);

                return returnCode;
            }
            catch (Exception exception)
            {
                this.logger.Error("Unknown Error during script execution. " + exception.Message, exception);

                int returnCode = ScriptExecutorReturnCodes.UnknownExecutionError;
                this.RaiseFailed(executionOptions, returnCode, exception);

                return returnCode;
            }
            finally
            {
                // Reset in finally so a later Execute is allowed after success and after every
                // handled failure alike.
                lock (this.executionLock)
                {
                    this.IsExecuting = false;
                }
            }
        }

        public IScriptEngine CreateEngine()
        {
            var executionOptions = new ScriptExecutionOptions();
            return CreateEngine(executionOptions);
        }

        public IScriptEngine CreateEngine(ScriptExecutionOptions executionOptions)
        {
            // Each engine gets its own host and options, so engines share no script state.
            ScriptHost scriptHost = this.LoadScriptHost(executionOptions, out var scriptOptions);
            return new ScriptEngine(scriptHost, scriptOptions);
        }

        private static ScriptOptions CreateDefaultScriptOptions(ScriptExecutionOptions executionOptions)
        {
            // The working directory is the base for relative paths given to the resolvers, such as
            // #load and #r; a script file moves it to that file's folder.
            string workingDirectory = AppContext.BaseDirectory;

            if (!string.IsNullOrEmpty(executionOptions.ScriptPath))
            {
                workingDirectory = Path.GetDirectoryName(executionOptions.ScriptPath);
            }
            
            // Directories searched when a #load or #r path is not found relative to the working
            // directory.
            var searchPaths = new List<string>
            {
                AppContext.BaseDirectory,
                ApplicationPaths.UserDataPath,
                Path.Combine(ApplicationPaths.UserDataPath, "Scripts"),
                ApplicationPaths.ApplicationDataPath,
                Path.Combine(ApplicationPaths.ApplicationDataPath, "Scripts")
            };

            var sourceResolver = new WorkVisualScriptFileResolver(searchPaths, workingDirectory);
            var metaDataResolver = new WorkVisualScriptMetadataResolver(searchPaths, workingDirectory);

            var scriptOptions = ScriptOptions.Default
                .AddReferences(typeof(IScriptExecutionService).Assembly)
                .AddImports(typeof(IScriptExecutionService).Namespace)
                .AddImports("System") //Including Task-Support
                .AddImports("System.IO")
                .AddImports("System.Linq")
                .AddImports("System.Collections.Generic")
                .WithSourceResolver(sourceResolver)
                .WithMetadataResolver(metaDataResolver);

            // only if we execute a script as a file, include debug info and file encoding
            if ((executionOptions.ScriptMode == ScriptMode.File) && !string.IsNullOrEmpty(executionOptions.ScriptPath) && File.Exists(executionOptions.ScriptPath))
            {
                // A file path and debug information let diagnostics and exceptions point to lines
                // of the script file; the encoding is detected from the file itself.
                scriptOptions = scriptOptions
                    .WithFilePath(executionOptions.ScriptPath)
                    .WithFileEncoding(GetFileEncoding(executionOptions.ScriptPath))
                    .WithEmitDebugInformation(true);
            }

            return scriptOptions;
        }

        private static Encoding GetFileEncoding(string filePath)
        {
            // FileShare.ReadWrite lets the file be read while another program holds it open for
            // writing.
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                Encoding encoding = EncodedStreamReader.GetEncoding(stream);
                // Encoding.Default from the detector is taken as no detected encoding, and UTF-8
                // without a byte order mark is used instead.
                if (!Equals(encoding, Encoding.Default))
                {
                    return encoding;
                }
            }

            return new UTF8Encoding(false);
        }

        private ScriptHost LoadScriptHost(ScriptExecutionOptions executionOptions, out ScriptOptions scriptOptions)
        {
            this.logger.Trace("Preparing scripting environment.");

            scriptOptions = CreateDefaultScriptOptions(executionOptions);

            // Extension assemblies become references and their namespaces become imports, so
            // scripts can use extension types without their own #r or using.
            IEnumerable<Assembly> scriptingAssemblies = this.ExtensionManager.GetExtensionAssemblies();

            foreach (Assembly assembly in scriptingAssemblies)
            {
                scriptOptions = scriptOptions.AddReferences(assembly);
                logger.Trace($"Added reference to assembly {assembly.GetName()}");
            }

            IEnumerable<string> namespaceImports = this.ExtensionManager.GetScriptImports();

            foreach (string namespaceName in namespaceImports)
            {
                scriptOptions = scriptOptions.AddImports(namespaceName);
                logger.Trace("Added using for namespace " + namespaceName);
            }

            // The options are registered in a lifetime context for the duration of the Create
            // call, so dependencies of the host asking for IScriptExecutionOptions get this call's
            // options; the cast throws InvalidCastException if the container is not an
            // IExtendedContainer.
            using (LifetimeContext context = new LifetimeContext((IExtendedContainer)container))
            {
                context.Register<IScriptExecutionOptions>(executionOptions);
                return container.Create<ScriptHost>();
            }
        }

        /// <summary>
        /// Failures use the same finished event as success, with the return code and the exception
        /// attached.
        /// </summary>
        private void RaiseFailed(ScriptExecutionOptions executionOptions, int returnCode, Exception exception)
        {
            ScriptExecutionFinished?.Invoke(this, new ScriptExecutionFinishedEventArgs(executionOptions, returnCode, exception));
        }

        private void RegisterExtensionTypes(IScriptingExtensionManager extensionManager)
        {
            var exportDescriptions = extensionManager.GetExports();
            foreach (var description in exportDescriptions)
            {
                // Exports marked Singleton share one instance; the others keep the default
                // lifetime, logged as per call.
                var registration = container.Register(description.ExportType, description.Implementation);
                if (description.Singleton)
                {
                    registration.WithLifetime(Lifetime.Singleton);
                    this.logger.Trace($"[Singleton]: {description.ExportType} \t => \t {description.Implementation}");
                }
                else
                {
                    this.logger.Trace($"[Per Call ]: {description.ExportType} \t => \t {description.Implementation}");
                }
            }
        }
    }
}
