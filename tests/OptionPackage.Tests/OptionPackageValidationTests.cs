/*
 * Checks that the external-tool validator reports, as warnings, the executions of a tool whose
 * startup files are checked against the tool's folder. The package is a RealProxy transparent
 * proxy over IOptionPackage that answers calls from a dictionary keyed by method name, so only the
 * members the validator reads need values. The one tool has two executions: Setup.msi exists in
 * its folder and run.exe does not. The validation must give two different warnings and no errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.Common.OptionPackage;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Validation;
using BelneVel.Common.OptionPackage.Validation.Validators;
using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;
using Xunit;

public class OptionPackageValidationTests : IDisposable
{
    private readonly string root = Path.Combine(Path.GetTempPath(), "kop-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// The root is deleted recursively; it is created by the test's CreateDirectory call, not by a
    /// constructor.
    /// </summary>
    public void Dispose() => Directory.Delete(this.root, true);

    [Fact]
    public void ExternalToolStartupThatIsMissingAndNoMsiIsReportedTwiceWhileAPresentMsiPasses()
    {
        // CreateDirectory creates every missing level of ExternalTools\Controller\MyTool in one
        // call.
        var toolFolder = Directory.CreateDirectory(Path.Combine(this.root, "ExternalTools", "Controller", "MyTool"));
        File.WriteAllText(Path.Combine(toolFolder.FullName, "Setup.msi"), "msi");
        var tool = new ExternalToolMetaData { Name = "MyTool" };
        tool.ExternalToolExecutions.Add(new ControllerExternalToolExecutionMetaData { Startup = "Setup.msi" });
        tool.ExternalToolExecutions.Add(new ControllerExternalToolExecutionMetaData { Startup = "run.exe" });
        // Keys are getter names such as get_ExternalTools, because a property read reaches the
        // proxy as a call to its accessor method.
        var package = PackageProxy.Create(new Dictionary<string, object>
        {
            ["get_ExternalTools"] = new List<ExternalToolMetaData> { tool },
            ["get_ExternalToolsDirectory"] = new OptionPackageDirectory(Path.Combine(this.root, "ExternalTools")),
        });

        var result = new OptionPackageValidation(new DependencyFileInfoBuilder(), new DependencyFileInformationMatcher())
            .Validate(package, new IOptionPackageValidator[] { new ExternalToolValidator(new ExternalToolValidationHelper()) });

        Assert.Equal(2, result.WarningMessages.Count);
        Assert.NotEqual(result.WarningMessages[0], result.WarningMessages[1]);
        Assert.Empty(result.ErrorMessages);
    }

    /// <summary>An option package answering only the members the validator reads.</summary>
    private sealed class PackageProxy : RealProxy
    {
        private readonly IDictionary<string, object> members;

        /// <summary>
        /// Passing the interface type to the base makes the transparent proxy castable to
        /// IOptionPackage.
        /// </summary>
        private PackageProxy(IDictionary<string, object> members) : base(typeof(IOptionPackage)) => this.members = members;

        public static IOptionPackage Create(IDictionary<string, object> members) => (IOptionPackage)new PackageProxy(members).GetTransparentProxy();

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            // A member missing from the dictionary throws KeyNotFoundException here. Otherwise the
            // stored value goes back to the caller as the return value, with no out arguments and
            // the call's own context.
            return new ReturnMessage(this.members[call.MethodName], null, 0, call.LogicalCallContext, call);
        }
    }
}
