using BelneVel.CoreUtil.DependencyInjection;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.ScriptingComponent;
using Microsoft.CodeAnalysis.Scripting;
using Moq;
using Xunit;

namespace Scripting.Tests
{
    /// <summary>
    /// The REPL's engine (111 ScriptEngine, used by wvsr Interactive) on a script host with the runner (the host's
    /// environment and solution, which need TheApplication and a loaded project, are test doubles).
    /// </summary>
    public class ScriptEngineTests
    {
        /// <summary>
        /// A second submission sees the variable of the first; a line with an open brace is not complete yet, and a
        /// submission that does not compile gives its diagnostics and leaves the state as it was.
        /// </summary>
        [Fact]
        public void SubmissionsKeepTheirStateAndAnOpenBraceIsIncomplete()
        {
            var host = new ScriptHost(new ScriptRunner(new Container(), Mock.Of<IOptionPackageScripting>()), Mock.Of<IScriptRunnerEnvironment>(), Mock.Of<IScriptingSolution>());
            var engine = new ScriptEngine(host, ScriptOptions.Default);

            Assert.False(engine.IsCompleteSubmission("if (true) {"));
            Assert.True(engine.IsCompleteSubmission("var x = 20;"));

            Assert.True(engine.ExecuteSubmission("var x = 20;").Executed);
            IScriptSubmissionExecution failed = engine.ExecuteSubmission("x = undefinedName;");
            IScriptSubmissionExecution second = engine.ExecuteSubmission("x + 22");

            Assert.False(failed.Executed);
            Assert.NotEmpty(failed.Errors);
            Assert.True(second.HasReturnValue);
            Assert.Equal(42, second.ReturnValue);
        }
    }
}
