/*
 * Maps arrays of start arguments onto ApplicationCoreArguments with the command line parser, using
 * the same call in every case. A path and unknown arguments pass without error, switches may start
 * with / or -, and op is accepted for OptionProfile. An unparsable value of a known argument, or
 * ENV on its own, raises CommandLineArgumentException.
 */
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.CoreUtil.CommandLineArguments;
using Xunit;

namespace AppCore.Tests
{
    /// <summary>
    /// The start arguments as ApplicationCore.InitializeArguments maps them (case-insensitive).
    /// </summary>
    public class ArgumentsTests
    {
        private static ApplicationCoreArguments Map(params string[] args)
        {
            return new CommandLineParser().Map<ApplicationCoreArguments>(args, false);
        }

        [Fact]
        public void RestartCommandLineIsMappedAndOtherArgumentsAreLeftToTheComponents()
        {
            // As TheApplication.CloseApplication builds it for a restart, plus an argument a component reads.
            var arguments = Map(@"C:\Projects\Cell1", "/waitfor=1234", "OptionProfile=Test", "Barcode=4711");

            // The lower-case waitfor still fills WaitForProcessId, while the path and Barcode=4711
            // are neither mapped nor refused.
            Assert.Equal(1234, arguments.WaitForProcessId);
            Assert.Equal("Test", arguments.OptionProfile);
            Assert.False(arguments.Setup);
            Assert.False(arguments.NoSplashScreen);
        }

        [Fact]
        public void SwitchesAndAliasesAreRecognised()
        {
            var arguments = Map("/NoSplashScreen", "-setup", "op=Robots", "-ShowReports");

            Assert.True(arguments.NoSplashScreen);
            Assert.True(arguments.Setup);
            Assert.True(arguments.ShowReports);
            Assert.Equal("Robots", arguments.OptionProfile);
            // Without a waitfor argument the property stays null, not 0.
            Assert.Null(arguments.WaitForProcessId);
        }

        [Fact]
        public void InvalidValueOfAnOwnArgumentIsAnError()
        {
            Assert.Throws<CommandLineArgumentException>(() => Map("/WaitFor=abc"));
            Assert.Throws<CommandLineArgumentException>(() => Map("ENV"));
        }
    }
}
