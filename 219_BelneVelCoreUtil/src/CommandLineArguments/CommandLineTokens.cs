namespace BelneVel.CoreUtil.CommandLineArguments
{
    using System.Collections.Generic;

    /// <summary>
    /// Splits command line arguments: <c>name=value</c> is a named argument, <c>-name</c> or
    /// <c>/name</c> a switch (key with a null value), and so is a plain word.
    /// </summary>
    internal static class CommandLineTokens
    {
        public static IEnumerable<KeyValuePair<string, string>> Split(IEnumerable<string> args)
        {
            foreach (var arg in args)
            {
                if (string.IsNullOrWhiteSpace(arg))
                {
                    continue;
                }

                var isSwitch = arg[0] == '-' || arg[0] == '/';
                var text = isSwitch ? arg.TrimStart('-', '/') : arg;
                var separator = text.IndexOf('=');
                if (separator < 0)
                {
                    // a plain word (such as the program's path that GetCommandLineArgs puts first) is read like a switch
                    yield return new KeyValuePair<string, string>(text, null);
                }
                else
                {
                    yield return new KeyValuePair<string, string>(text.Substring(0, separator), text.Substring(separator + 1));
                }
            }
        }
    }
}
