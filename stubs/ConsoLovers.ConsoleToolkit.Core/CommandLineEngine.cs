// Stand-in for the ConsoLovers console toolkit (not served as a package): only the members this code calls.
namespace ConsoLovers.ConsoleToolkit.Core.CommandLineArguments
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;

    using ConsoLovers.ConsoleToolkit.Core;

    public interface ICommandLineEngine
    {
        /// <summary>Raised for each argument that no property takes.</summary>
        event EventHandler<CommandLineArgumentEventArgs> UnhandledCommandLineArgument;

        T Map<T>(string[] args) where T : class;

        T Map<T>(string[] args, bool caseSensitive) where T : class;

        void WriteHelp(Type argumentsType, IList<string> topics, IConsole console);
    }

    /// <summary>
    /// Maps a command line onto the attributed properties of a class: <c>name=value</c> (also <c>-name=value</c>,
    /// <c>/name:value</c>) onto arguments, <c>-name</c> onto options, plain values onto arguments with an index, and
    /// a first argument naming a command onto that command, whose arguments take the rest of the line.
    /// </summary>
    public class CommandLineEngine : ICommandLineEngine
    {
        public event EventHandler<CommandLineArgumentEventArgs> UnhandledCommandLineArgument;

        public T Map<T>(string[] args) where T : class
        {
            return this.Map<T>(args, false);
        }

        public T Map<T>(string[] args, bool caseSensitive) where T : class
        {
            var comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var tokens = Tokenize(args ?? new string[0]);
            var instance = (T)Activator.CreateInstance(typeof(T), true);
            var commands = Properties<CommandAttribute>(typeof(T)).ToList();

            PropertyInfo command = null;
            var rest = tokens;
            if (tokens.Count > 0 && tokens[0].Value == null)
            {
                command = commands.FirstOrDefault(c => Matches(c.GetCustomAttribute<CommandAttribute>(), tokens[0].Name, comparison));
                if (command != null)
                {
                    rest = tokens.Skip(1).ToList();
                }
            }

            var unhandled = MapProperties(instance, rest, comparison);
            command = command ?? commands.FirstOrDefault(c => c.GetCustomAttribute<CommandAttribute>().IsDefaultCommand);
            object commandArguments = null;
            if (command != null)
            {
                object commandInstance;
                if (typeof(HelpCommand).IsAssignableFrom(command.PropertyType))
                {
                    commandInstance = new HelpCommand { ArgumentsType = typeof(T), Topics = unhandled.Select(t => t.Name).ToList(), Engine = this };
                    unhandled.Clear();
                }
                else
                {
                    commandInstance = Activator.CreateInstance(command.PropertyType, true);
                    var argumentsProperty = ArgumentsProperty(command.PropertyType);
                    if (argumentsProperty != null)
                    {
                        commandArguments = Activator.CreateInstance(argumentsProperty.PropertyType, true);
                        unhandled = MapProperties(commandArguments, unhandled, comparison);
                        argumentsProperty.SetValue(commandInstance, commandArguments);
                    }
                }

                command.SetValue(instance, commandInstance);
            }

            foreach (var token in unhandled)
            {
                this.UnhandledCommandLineArgument?.Invoke(this, new CommandLineArgumentEventArgs(new CommandLineArgument { Name = token.Name, Value = token.Value, Index = token.Index, OriginalString = token.Original }));
            }

            CheckRequired(instance, rest);
            if (commandArguments != null)
            {
                CheckRequired(commandArguments, unhandled);
            }

            return instance;
        }

        /// <summary>
        /// Writes the commands, arguments and options of the type with their help texts; with a topic naming one of the
        /// type's commands, the help of that command's arguments. A help provider of the type writes header and footer.
        /// </summary>
        public void WriteHelp(Type argumentsType, IList<string> topics, IConsole console)
        {
            var type = argumentsType;
            string title = null;
            var topic = topics?.FirstOrDefault();
            var named = topic == null ? null : Properties<CommandAttribute>(type).FirstOrDefault(c => Matches(c.GetCustomAttribute<CommandAttribute>(), topic, StringComparison.OrdinalIgnoreCase));
            if (named != null)
            {
                title = named.GetCustomAttribute<CommandAttribute>().Name;
                type = ArgumentsProperty(named.PropertyType)?.PropertyType ?? named.PropertyType;
            }

            var provider = type.GetCustomAttribute<HelpTextProviderAttribute>() is HelpTextProviderAttribute attribute
                ? (TypeHelpProvider)Activator.CreateInstance(attribute.ProviderType, true)
                : null;
            var request = new TypeHelpRequest(type);
            provider?.WriteTypeHeader(request);
            if (title != null)
            {
                console.WriteLine("Command " + title + ": " + HelpText(named));
            }

            var commands = Properties<CommandAttribute>(type).ToList();
            if (commands.Count > 0)
            {
                console.WriteLine("Commands:");
                foreach (var command in commands)
                {
                    Line(console, command.GetCustomAttribute<CommandAttribute>(), command.GetCustomAttribute<CommandAttribute>().Name, HelpText(command));
                }
            }

            var arguments = Properties<CommandLineAttribute>(type).Where(p => !(p.GetCustomAttribute<CommandLineAttribute>() is CommandAttribute))
                .OrderByDescending(p => p.GetCustomAttribute<HelpTextAttribute>()?.Priority ?? 0).ToList();
            if (arguments.Count > 0)
            {
                console.WriteLine("Arguments:");
                foreach (var argument in arguments)
                {
                    var a = argument.GetCustomAttribute<CommandLineAttribute>();
                    Line(console, a, a is OptionAttribute ? "-" + a.Name : a.Name + "=<value>", HelpText(argument) + (a.Required ? " (required)" : string.Empty));
                }
            }

            provider?.WriteTypeFooter(request);
        }

        private static void Line(IConsole console, CommandLineAttribute attribute, string usage, string text)
        {
            var aliases = attribute.Aliases.Length > 0 ? " (" + string.Join(", ", attribute.Aliases) + ")" : string.Empty;
            console.WriteLine(("  " + usage + aliases).PadRight(36) + " " + text);
        }

        private static string HelpText(PropertyInfo property)
        {
            return property.GetCustomAttribute<HelpTextAttribute>()?.Text ?? string.Empty;
        }

        private static PropertyInfo ArgumentsProperty(Type commandType)
        {
            var commandInterface = commandType.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICommand<>));
            return commandInterface == null ? null : commandType.GetProperty("Arguments", commandInterface.GetGenericArguments()[0]);
        }

        private static IEnumerable<PropertyInfo> Properties<TAttribute>(Type type) where TAttribute : Attribute
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetCustomAttribute<TAttribute>() != null);
        }

        private static bool Matches(CommandLineAttribute attribute, string name, StringComparison comparison)
        {
            return string.Equals(attribute.Name, name, comparison) || attribute.Aliases.Any(a => string.Equals(a, name, comparison));
        }

        /// <summary>Sets the properties the tokens name (or, for plain values, the indexed arguments); returns the rest.</summary>
        private static List<Token> MapProperties(object target, List<Token> tokens, StringComparison comparison)
        {
            var properties = Properties<CommandLineAttribute>(target.GetType()).Where(p => !(p.GetCustomAttribute<CommandLineAttribute>() is CommandAttribute)).ToList();
            var positional = properties.Where(p => p.GetCustomAttribute<CommandLineAttribute>() is ArgumentAttribute a && a.Index >= 0)
                .OrderBy(p => p.GetCustomAttribute<ArgumentAttribute>().Index).ToList();
            var rest = new List<Token>();
            foreach (var token in tokens)
            {
                var property = properties.FirstOrDefault(p => Matches(p.GetCustomAttribute<CommandLineAttribute>(), token.Name, comparison));
                if (property != null && (token.Value != null || property.GetCustomAttribute<CommandLineAttribute>() is OptionAttribute))
                {
                    var value = token.Value ?? "true";
                    SetValue(target, property, value, token.Name);
                    positional.Remove(property);
                }
                else if (token.Value == null && !token.IsSwitch && positional.Count > 0)
                {
                    SetValue(target, positional[0], token.Name, positional[0].GetCustomAttribute<ArgumentAttribute>().Name);
                    positional.RemoveAt(0);
                }
                else
                {
                    rest.Add(token);
                }
            }

            return rest;
        }

        private static void SetValue(object target, PropertyInfo property, string value, string name)
        {
            if (property.GetCustomAttribute<ArgumentAttribute>()?.TrimQuotation == true)
            {
                value = value.Trim('"');
            }

            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            try
            {
                object converted = type.IsEnum
                    ? Enum.Parse(type, value, true)
                    : TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.InvariantCulture, value);
                property.SetValue(target, converted);
            }
            catch (Exception exception) when (exception is FormatException || exception is ArgumentException || exception is NotSupportedException || exception.InnerException is FormatException)
            {
                throw new CommandLineArgumentException($"The value '{value}' of the argument '{name}' is not valid.");
            }
        }

        private static void CheckRequired(object target, List<Token> unused)
        {
            foreach (var property in Properties<CommandLineAttribute>(target.GetType()).Where(p => p.GetCustomAttribute<CommandLineAttribute>().Required))
            {
                if (property.GetValue(target) == null)
                {
                    throw new CommandLineArgumentException($"The required argument '{property.GetCustomAttribute<CommandLineAttribute>().Name}' is missing.");
                }
            }
        }

        private static List<Token> Tokenize(string[] args)
        {
            var tokens = new List<Token>();
            for (int index = 0; index < args.Length; index++)
            {
                var arg = args[index];
                if (string.IsNullOrWhiteSpace(arg))
                {
                    continue;
                }

                var isSwitch = arg[0] == '-' || arg[0] == '/';
                var text = isSwitch ? arg.TrimStart('-', '/') : arg;
                var separator = text.IndexOf('=');
                if (separator < 0 && isSwitch)
                {
                    separator = text.IndexOf(':');
                }

                tokens.Add(separator <= 0
                    ? new Token { Name = isSwitch && text.Length == 0 ? arg : text, IsSwitch = isSwitch, Index = index, Original = arg }
                    : new Token { Name = text.Substring(0, separator), Value = text.Substring(separator + 1), IsSwitch = isSwitch, Index = index, Original = arg });
            }

            return tokens;
        }

        private sealed class Token
        {
            public string Name { get; set; }

            public string Value { get; set; }

            public bool IsSwitch { get; set; }

            public int Index { get; set; }

            public string Original { get; set; }
        }
    }
}
