/*
 * Maps command-line arguments onto a class through attributes. Argument covers name=value pairs
 * with optional aliases and quote trimming, Option covers boolean switches, and Command sets
 * flag-enum values selected by switch. Switches work with '-' or '/', and names match regardless
 * of case unless the case-sensitive flag is true. Unknown names, missing values and values that do
 * not convert raise CommandLineArgumentException. CommandLineArgumentParser works without a target
 * class, from parameters defined at run time.
 */
namespace CoreUtil.Tests
{
    using BelneVel.CoreUtil.CommandLineArguments;
    using Xunit;

    public class CommandLineTests
    {
        [System.Flags]
        public enum Action { None = 0, Help = 1, Backup = 2 }

        public class Arguments
        {
            [Argument(Aliases = new[] { "ip" })]
            public string IpAddress { get; set; }

            [Argument("HistoryCount", "hc")]
            public int HistoryCount { get; set; }

            [Argument(TrimQuotation = true)]
            public string LogPath { get; set; }

            [Option("sh")]
            public bool SuppressHistory { get; set; }

            /// <summary>
            /// Two Command attributes on one property: each names the enum value it sets and the
            /// switches that select it, so "-b" sets Backup and "-?" sets Help.
            /// </summary>
            [Command("Help", "h", "?")]
            [Command("Backup", "B")]
            public Action Action { get; set; }
        }

        [Fact]
        public void MapsNamedValuesSwitchesAndCommandsIgnoringCase()
        {
            // "-b", "IP" and "/SH" differ in case from their declared names, and all still match
            // because false turns off case sensitivity. TrimQuotation strips the quotes around the
            // log path, leaving C:\x y.
            var args = new[] { "-b", "IP=127.0.0.1", "hc=3", "logpath=\"C:\\x y\"", "/SH" };
            var result = CommandLineParser.Map(new Arguments(), args, false);

            Assert.Equal("127.0.0.1", result.IpAddress);
            Assert.Equal(3, result.HistoryCount);
            Assert.Equal("C:\\x y", result.LogPath);
            Assert.True(result.SuppressHistory);
            Assert.Equal(Action.Backup, result.Action);
        }

        [Fact]
        public void HelpSwitchSelectsHelpCommand()
        {
            Assert.Equal(Action.Help, CommandLineParser.Map(new Arguments(), new[] { "-?" }, false).Action);
        }

        [Fact]
        public void UnknownSwitchAndCaseMismatchWhenCaseSensitiveAreErrors()
        {
            Assert.Throws<CommandLineArgumentException>(() => CommandLineParser.Parse<Arguments>(new[] { "-xyz" }, false));
            // The same "-SH" that matches "sh" without case sensitivity becomes an unknown switch
            // once case matters.
            Assert.Throws<CommandLineArgumentException>(() => CommandLineParser.Parse<Arguments>(new[] { "-SH" }, true));
        }

        [Fact]
        public void InvalidValueAndSwitchWithoutValueForTextAreErrors()
        {
            // "many" does not convert to int, so it raises the parser's own exception rather than
            // a format error.
            Assert.Throws<CommandLineArgumentException>(() => CommandLineParser.Map(new Arguments(), new[] { "hc=many" }, false));
            // A text argument given as a bare switch, with no value, is an error rather than an
            // empty string.
            Assert.Throws<CommandLineArgumentException>(() => CommandLineParser.Map(new Arguments(), new[] { "-ip" }, false));
        }

        [Fact]
        public void ArgumentParserKnowsDefinedParametersAndOptions()
        {
            var parser = new CommandLineArgumentParser();
            parser.DefineNamedParameter("functionMaxDuration", typeof(int));
            // The defined name matches "FunctionMaxDuration" regardless of case, and 30 arrives as
            // an int. "-help" is kept as an option under its full name, so HasOption("h") is false
            // while "HELP" matches.
            parser.Parse(new[] { @"C:\Tools\ProjectGeneratorConsole.exe", "FunctionMaxDuration=30", "-help" }, false);

            Assert.True(parser.HasOption("HELP"));
            Assert.False(parser.HasOption("h"));
            Assert.Equal(30, parser.GetNamedParameterValue("functionmaxduration"));
            // Without a definition, a named parameter is rejected.
            Assert.Throws<CommandLineArgumentException>(() => new CommandLineArgumentParser().Parse(new[] { "unknown=1" }, false));
        }
    }
}
