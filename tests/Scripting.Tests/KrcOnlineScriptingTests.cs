using System;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.OnlineServicesFacade;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.ScriptingComponent;
using Microsoft.CodeAnalysis.Scripting;
using Moq;
using Xunit;

namespace Scripting.Tests
{
    /// <summary>
    /// KrcOnline scripting (100, the "online" extension of wvsr.exe.config): a script run by 111's ScriptEngine calls
    /// it on the script host's runner, built as WorkVisualScriptingComponent builds it (the host's environment and
    /// solution and option packages, which need TheApplication and a loaded project, are test doubles).
    /// </summary>
    public class KrcOnlineScriptingTests
    {
        /// <summary>
        /// ScriptRunner.GetOnlineController asks the controller's device info service at the address; nothing answers
        /// at 127.0.0.1 (under Mono the request stops earlier, in the online facades' NetTcpBinding set-up), so the script's call
        /// ends in an exception kept by the engine and no online controller is handed out.
        /// </summary>
        [Fact]
        public void ScriptAsksTheControllerAtTheAddressForItsDeviceInfo()
        {
            var container = new Container();
            container.Register<ICredentialProvider>(new SimpleCredentialProvider());
            var runner = new ScriptRunner(container, Mock.Of<IOptionPackageScripting>());
            var host = new ScriptHost(runner, Mock.Of<IScriptRunnerEnvironment>(), Mock.Of<IScriptingSolution>());
            var options = ScriptOptions.Default
                .AddReferences(typeof(ScriptRunner).Assembly, typeof(Landalia.WorkVisual.Scripting.KrcOnline.Extensions).Assembly)
                .AddImports("Landalia.WorkVisual.Scripting.KrcOnline");
            var engine = new ScriptEngine(host, options);

            IScriptSubmissionExecution execution = engine.ExecuteSubmission("var online = ScriptRunner.GetOnlineController(\"127.0.0.1\");");

            Assert.Empty(execution.Errors);
            Assert.NotNull(execution.Exception);
            if (Type.GetType("Mono.Runtime") != null)
            {
                Assert.Contains("DeviceInfoFacade.GetDeviceInfo", execution.Exception.StackTrace);
            }
            Assert.Null(engine.ExecuteSubmission("online").ReturnValue);
        }

        /// <summary>
        /// The credentials are checked before the controller is asked: a null user name is an argument error.
        /// </summary>
        [Fact]
        public void NullCredentialsAreRefusedBeforeTheControllerIsAsked()
        {
            var runner = new ScriptRunner(new Container(), Mock.Of<IOptionPackageScripting>());

            var exception = Assert.Throws<ArgumentNullException>(() => Landalia.WorkVisual.Scripting.KrcOnline.Extensions.GetOnlineController(runner, "127.0.0.1", null, "secret"));

            Assert.Equal("krcAdminUser", exception.ParamName);
        }
    }
}
