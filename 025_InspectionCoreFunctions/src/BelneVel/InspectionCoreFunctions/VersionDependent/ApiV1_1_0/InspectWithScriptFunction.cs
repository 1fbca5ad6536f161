namespace BelneVel.InspectionCoreFunctions.VersionDependent.ApiV1_1_0
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.IO;
  using System.Linq;
  using System.Text;
  using Syritia.Components;

  using JetBrains.Annotations;

  using BelneVel.InspectionFunctionApi.V1_1_0.Contracts;

  using IObjectStore = Syritia.ObjectStore.IObjectStore;

  /// <summary>
  /// An inspection function which can inspect a project using a script.
  /// </summary>
  public class InspectWithScriptFunction : InspectionFunction
  {
    #region Fields

    /// <summary>
    /// The script runner executable.
    /// </summary>
    private readonly InspectionFunctionParameter scriptRunner = new InspectionFunctionParameter(
      "ScriptRunnerPath",
      "ScriptRunner",
      typeof(string),
      @"D:\WorkVisual6.0[Main].bak\wvsr.exe",
      "");

    /// <summary>
    /// The script to execute.
    /// </summary>
    private readonly InspectionFunctionParameter scriptToExecute = new InspectionFunctionParameter(
      "ScriptToExecute",
      "Script",
      typeof(string),
      "return Solution.Cell.Controllers.Count() == 1 ? 0 : 1;",
      "The script code");

    /// <summary>
    /// Silent parameter.
    /// </summary>
    private readonly InspectionFunctionParameter silent = new InspectionFunctionParameter(
      "Silent",
      "Silent",
      typeof(bool),
      true,
      "If set to true the script will be executed silent");

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="InspectWithScriptFunction"/> class.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    /// <exception cref="ArgumentNullException"><paramref name="objectStore"/> is <c>null</c></exception>
    public InspectWithScriptFunction([NotNull] IObjectStore objectStore)
    {
      // Keeps the object store so the current solution can be saved and deployed at validation
      // time.
      this.ObjectStore = objectStore ?? throw new ArgumentNullException(nameof(objectStore));
      
      this.Parameters.Add(this.scriptRunner);
      this.Parameters.Add(this.scriptToExecute);
      this.Parameters.Add(this.silent);
    }

    #endregion

    /// <inheritdoc />
    public override string Description { get; } = Properties.Resource.InspectWithScriptDescription;

    /// <inheritdoc />
    public override Guid Id { get; } = Guid.Parse("53E2BCB5-87EC-4CD8-B809-43867D612C1A");

    /// <inheritdoc />
    public override string Name { get; } = Properties.Resource.InspectWithScriptName;

    /// <summary>
    /// Gets the object store.
    /// </summary>
    private IObjectStore ObjectStore { get; }

    /// <inheritdoc />
    public override InspectionFunctionValidationResult Validate(InspectionFunctionContextAdapter inspectionFunctionContextAdapter)
    {
      // Both paths start as null so the finally block deletes only the files that were actually
      // created.
      string solutionPath = null;
      string scriptPath = null;

      try
      {
        // find the script runner
        var scriptRunnerFile = this.EnsureScriptRunner(inspectionFunctionContextAdapter);
        if (scriptRunnerFile == null)
        {
          return new InspectionFunctionValidationResult(false, new List<string> { "Script runner could not be found." });
        }

        // deploy the current solution
        solutionPath = this.DeploySolution();

        // create the script file
        scriptPath = this.CreateScript(inspectionFunctionContextAdapter, solutionPath);

        // execute the script
        var silentValue = this.GetParameterValue<bool>(inspectionFunctionContextAdapter, this.silent.Identifier);
        // In silent mode the runner starts without a window and without the shell; otherwise
        // "-wfk" is added and the shell starts it.
        var pStartInfo = new ProcessStartInfo(scriptRunnerFile, $"-es -scriptpath=\"{scriptPath}\"" + (silentValue ? string.Empty : " -wfk"))
        {
          CreateNoWindow = silentValue,
          UseShellExecute = !silentValue,
        };

        // Process.Start may return null when the shell reuses an existing process, so that case is
        // reported as a failed run.
        var process = Process.Start(pStartInfo);
        if (process == null)
        {
          return new InspectionFunctionValidationResult(false, new List<string> { "Script could not be executed" });
        }

        // Waits with no timeout, so a script that never ends blocks validation.
        process.WaitForExit();
        var exitCode = process.ExitCode;

        // return with no error for exit code 0 or with error and exit code
        if (exitCode == 0)
        {
          // Only exit code 0 counts as a pass; any other code fails and the code is shown in the
          // message.
          return new InspectionFunctionValidationResult(true);
        }

        return new InspectionFunctionValidationResult(false, new List<string> { $"Script returned with exit code {exitCode}" });
      }
      finally
      {
        // delete the temp files
        if (solutionPath != null && File.Exists(solutionPath))
        {
          File.Delete(solutionPath);
        }

        if (scriptPath != null && File.Exists(scriptPath))
        {
          File.Delete(scriptPath);
        }
      }
    }

    /// <summary>
    /// Create a script with WorkVisual commands.
    /// </summary>
    /// <param name="inspectionFunctionContextAdapter">The inspection function context adapter.</param>
    /// <param name="solutionPath">The solution path.</param>
    /// <returns>The script path.</returns>
    private string CreateScript(InspectionFunctionContextAdapter inspectionFunctionContextAdapter, string solutionPath)
    {
      // The file name is fixed, so runs that overlap share and overwrite the same script file.
      var scriptPath = Path.Combine(ApplicationPaths.TempPath, "tempScript.csx");

      // build script with editor content
      var editorContent = this.GetParameterValue<string>(inspectionFunctionContextAdapter, this.scriptToExecute.Identifier);
      var script = new StringBuilder();
      // These lines run before the user's code, so that code can rely on the deployed solution
      // being converted and open.
      script.AppendLine($"var path = Solution.Convert(@\"{solutionPath}\", true);");
      script.AppendLine(@"Solution.Open(path, true);");
      script.Append(editorContent);

      // store file
      File.WriteAllText(scriptPath, script.ToString());
      return scriptPath;
    }

    /// <summary>
    /// Export the solution and convert it so that older WorkVisual versions get support.
    /// </summary>
    /// <returns>The czf path.</returns>
    private string DeploySolution()
    {
      // Keeps the solution's file name but swaps in the configured deploy extension, and writes
      // the result to the temp folder.
      var deployFileName = Path.ChangeExtension(
        Path.GetFileName(this.ObjectStore.Solution.ConnectionString),
        this.ObjectStore.Configuration.DeployedProjectExtension);
      var deployPath = Path.Combine(ApplicationPaths.TempPath, deployFileName);

      // Removes any leftover from an earlier run before deploying.
      if (File.Exists(deployPath))
      {
        File.Delete(deployPath);
      }

      // Saves first so the deployed copy includes changes that were not yet saved.
      this.ObjectStore.Solution.Save();
      this.ObjectStore.Solution.Deploy(deployPath);

      return deployPath;
    }

    /// <summary>
    /// Check that the script runner exe exists.
    /// </summary>
    /// <param name="inspectionFunctionContextAdapter">The inspection function context adapter.</param>
    /// <returns>The script runner path.</returns>
    private string EnsureScriptRunner(InspectionFunctionContextAdapter inspectionFunctionContextAdapter)
    {
      // A path to a file that does not exist gives null, which Validate reports as a missing
      // runner.
      var value = this.GetParameterValue<string>(inspectionFunctionContextAdapter, this.scriptRunner.Identifier);
      if (File.Exists(value))
      {
        return value;
      }

      return null;
    }

    /// <summary>
    /// Get specific parameter value.
    /// </summary>
    /// <param name="inspectionFunctionContextAdapter">The inspection function context adapter.</param>
    /// <param name="parameterIdentifier">The parameter identifier.</param>
    /// <typeparam name="T">parameter type</typeparam>
    /// <returns>The parameter value.</returns>
    private T GetParameterValue<T>(InspectionFunctionContextAdapter inspectionFunctionContextAdapter, string parameterIdentifier)
    {
      var parameterValue = inspectionFunctionContextAdapter.InspectionFunctionContext.ParameterValues
        .First(value => value.Parameter.Identifier == parameterIdentifier).Value;

      // A direct cast, so a value of another type throws InvalidCastException; for bool a null
      // value also throws.
      return (T)parameterValue;
    }
  }
}
