using System;
using System.Collections.Generic;
using BelneVel.CoreUtil.DependencyInjection;
using ConsoLovers.ConsoleToolkit.Core;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.ScriptingComponent;
using Microsoft.CodeAnalysis.Scripting;
using Moq;
using WorkVisual.ScriptRunner;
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

        /// <summary>
        /// wvsr Interactive's loop (ScriptInteractiveRunner on the engine): a line with an open brace is continued until
        /// the submission is complete, a value is printed, a compile error is printed as its diagnostic, exit ends the loop.
        /// </summary>
        [Fact]
        public void TheInteractiveLoopRunsSubmissionsUntilExit()
        {
            var host = new ScriptHost(new ScriptRunner(new Container(), Mock.Of<IOptionPackageScripting>()), Mock.Of<IScriptRunnerEnvironment>(), Mock.Of<IScriptingSolution>());
            var input = new Queue<string>(new[] { "int Twice(int v) {", "return v * 2; }", "Twice(21)", "Twice(\"x\")", "exit" });
            var output = new List<string>();
            var console = new Mock<IConsole>();
            console.Setup(c => c.ReadLine()).Returns(input.Dequeue);
            console.Setup(c => c.WriteLine(It.IsAny<string>())).Callback<string>(output.Add);
            console.Setup(c => c.WriteLine(It.IsAny<string>(), It.IsAny<ConsoleColor>())).Callback<string, ConsoleColor>((line, color) => output.Add(color + ": " + line));

            new ScriptInteractiveRunner(new ScriptEngine(host, ScriptOptions.Default), console.Object).StartInteractiveLoop();

            Assert.Empty(input);
            Assert.Contains("42", output);
            Assert.Contains(output, line => line.StartsWith("Red: ") && line.Contains("CS1503"));
            console.Verify(c => c.Write(". ", ConsoleColor.DarkGray), Times.Once());
        }
    }
}
