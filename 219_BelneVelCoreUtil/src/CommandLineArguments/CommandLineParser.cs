/*
 * Fills the attributed public instance properties of an arguments class from command line
 * arguments. Each property and attribute pair becomes a Member with its accepted names, so a
 * property with several attributes yields several Members. Parse tokenises through
 * CommandLineTokens and rejects unknown or repeated names. Map then lets every Member apply
 * itself, sets the optional command of any command property whose commands were all absent, and
 * returns the same instance. The instance Map filters the arguments to known names first, so
 * arguments of other components pass without an error.
 */
namespace BelneVel.CoreUtil.CommandLineArguments
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Resources;

    /// <summary>
    /// Maps command line arguments onto the properties of an arguments class marked with
    /// <see cref="ArgumentAttribute"/> (<c>name=value</c>), <see cref="OptionAttribute"/> and
    /// <see cref="CommandAttribute"/> (<c>-name</c>).
    /// </summary>
    public class CommandLineParser
    {
        /// <summary>
        /// Splits the arguments into a dictionary of the names as typed and their values (null for
        /// switches). A name that the arguments class does not know is an error.
        /// </summary>
        public static Dictionary<string, string> Parse<T>(string[] args, bool caseSensitive)
        {
            var comparer = caseSensitive ? StringComparer.InvariantCulture : StringComparer.InvariantCultureIgnoreCase;
            // Every alias of every member is accepted. The set uses the same comparer as the
            // result, so case handling agrees between the known check and the repeat check.
            var known = new HashSet<string>(GetMembers(typeof(T)).SelectMany(m => m.Names), comparer);
            var result = new Dictionary<string, string>(comparer);
            // A null array counts as empty and gives an empty dictionary.
            foreach (var token in CommandLineTokens.Split(args ?? new string[0]))
            {
                if (!known.Contains(token.Key))
                {
                    throw new CommandLineArgumentException("Unknown command line argument '" + token.Key + "'.");
                }

                // Two aliases of one property are different keys, so both can get past this check;
                // Apply then uses the alias listed first.
                if (result.ContainsKey(token.Key))
                {
                    throw new CommandLineArgumentException("The command line argument '" + token.Key + "' is given more than once.");
                }

                result.Add(token.Key, token.Value);
            }

            return result;
        }

        public static T Map<T>(T instance, string[] args, bool caseSensitive)
        {
            return Map(instance, Parse<T>(args, caseSensitive));
        }

        /// <summary>
        /// Sets the properties of the instance from parsed arguments; names are compared as the
        /// dictionary compares its keys.
        /// </summary>
        public static T Map<T>(T instance, IDictionary<string, string> arguments)
        {
            // Members are applied in property order, so a missing required argument throws only
            // after earlier members have already been set on the instance.
            foreach (var member in GetMembers(instance.GetType()))
            {
                member.Apply(instance, arguments);
            }

            // Grouping by property lets several CommandAttributes share one enum property. When
            // none of them was given, the first optional one sets the value; without an optional
            // one, the property keeps whatever it had.
            foreach (var commandProperty in GetMembers(instance.GetType()).Where(m => m.Command != null).GroupBy(m => m.Property))
            {
                if (!commandProperty.Any(m => m.IsGiven(arguments)))
                {
                    var optional = commandProperty.FirstOrDefault(m => m.Command.Optional);
                    // combine is false here, so the optional command replaces the current value
                    // even for a flags enum.
                    optional?.SetCommand(instance, false);
                }
            }

            return instance;
        }

        /// <summary>
        /// Writes the arguments of T with their aliases and help texts to the console.
        /// </summary>
        public static void PrintHelp<T>(ResourceManager resourceManager)
        {
            foreach (var member in GetMembers(typeof(T)))
            {
                // A resource text wins over the attribute's Description. A null resource manager
                // or a missing key falls back to Description, and a property without HelpText
                // prints an empty text.
                var help = member.Property.GetCustomAttribute<HelpTextAttribute>();
                string text = null;
                if (help != null && !string.IsNullOrEmpty(help.ResourceKey))
                {
                    text = resourceManager?.GetString(help.ResourceKey);
                }

                // Named arguments are listed bare and options and commands with a dash, so a
                // member with names a and b prints "-a, -b". A property with several attributes
                // prints one line per attribute.
                var prefix = member.Argument != null ? string.Empty : "-";
                var names = string.Join(", ", member.Names.Select(n => prefix + n));
                Console.WriteLine(" {0,-35} {1}", names, text ?? help?.Description ?? string.Empty);
            }
        }

        /// <summary>
        /// Maps the arguments that T defines and leaves the others alone: the application core gets the
        /// whole command line, whose other arguments (e.g. a project to open, or names a component reads)
        /// are not its business.
        /// </summary>
        public T Map<T>(string[] args, bool caseSensitive)
            where T : new()
        {
            var comparer = caseSensitive ? StringComparer.InvariantCulture : StringComparer.InvariantCultureIgnoreCase;
            var known = new HashSet<string>(GetMembers(typeof(T)).SelectMany(m => m.Names), comparer);
            // Null entries are dropped and only arguments whose bare name is known are kept, so
            // Parse meets no unknown name. A known name given twice still throws.
            return Map(new T(), (args ?? new string[0]).Where(a => a != null && known.Contains(NameOf(a))).ToArray(), caseSensitive);
        }

        private static string NameOf(string arg)
        {
            // "--level=3" gives "level" and "/v" gives "v"; the name ends at the first '='.
            var text = arg.TrimStart('-', '/');
            var separator = text.IndexOf('=');
            return separator < 0 ? text : text.Substring(0, separator);
        }

        private static IEnumerable<Member> GetMembers(Type type)
        {
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Inherited attributes are included, and each attribute becomes its own Member.
                foreach (var attribute in property.GetCustomAttributes<CommandLineAttributeBase>(true))
                {
                    yield return new Member(property, attribute);
                }
            }
        }

        private sealed class Member
        {
            public Member(PropertyInfo property, CommandLineAttributeBase attribute)
            {
                this.Property = property;
                this.Argument = attribute as ArgumentAttribute;
                this.Command = attribute as CommandAttribute;
                // The attribute builds the names from the property name; Names[0] is the name that
                // the missing-argument message shows.
                this.Names = attribute.GetNames(property.Name).ToList();
            }

            public PropertyInfo Property { get; }

            public ArgumentAttribute Argument { get; }

            public CommandAttribute Command { get; }

            public List<string> Names { get; }

            public bool IsGiven(IDictionary<string, string> arguments)
            {
                return this.Names.Any(arguments.ContainsKey);
            }

            public void Apply(object instance, IDictionary<string, string> arguments)
            {
                // When several aliases of this member were given, the first one in Names wins.
                var name = this.Names.FirstOrDefault(arguments.ContainsKey);
                if (name == null)
                {
                    // Only an ArgumentAttribute can make a member required; an absent option or
                    // command leaves the property untouched.
                    if (this.Argument?.Required == true)
                    {
                        throw new CommandLineArgumentException("The command line argument '" + this.Names[0] + "' is missing.");
                    }

                    return;
                }

                if (this.Command != null)
                {
                    // A given command sets its enum value, OR-ed into a flags enum so that several
                    // commands combine.
                    this.SetCommand(instance, true);
                    return;
                }

                var value = arguments[name];
                // An option is always handled as a switch, and any value given with it is ignored.
                // A named argument without a value is handled the same way.
                if (this.Argument == null || value == null)
                {
                    // A switch, or an argument given without a value: only a boolean can take it.
                    if (!IsBoolean(this.Property.PropertyType))
                    {
                        throw new CommandLineArgumentException("The command line argument '" + name + "' needs a value.");
                    }

                    this.Property.SetValue(instance, true, null);
                    return;
                }

                if (this.Argument.TrimQuotation)
                {
                    // Trim removes any run of double or single quotes at either end, so 'a' and
                    // "a' both become a.
                    value = value.Trim('"', '\'');
                }

                this.Property.SetValue(instance, Convert(name, value, this.Property.PropertyType), null);
            }

            public void SetCommand(object instance, bool combine)
            {
                var type = this.Property.PropertyType;
                // Command.Name has to name a member of the property's enum type, compared ignoring
                // case; otherwise Enum.Parse throws.
                var value = Enum.Parse(type, this.Command.Name, true);
                if (combine && type.IsDefined(typeof(FlagsAttribute), false))
                {
                    // Flags combine by a 64-bit OR of the current and the new value: with 1
                    // already set, a command worth 2 gives 3.
                    value = Enum.ToObject(type, System.Convert.ToInt64(this.Property.GetValue(instance, null)) | System.Convert.ToInt64(value));
                }

                this.Property.SetValue(instance, value, null);
            }

            private static bool IsBoolean(Type type)
            {
                // Both bool and bool? take a bare switch.
                return (Nullable.GetUnderlyingType(type) ?? type) == typeof(bool);
            }

            private static object Convert(string name, string value, Type type)
            {
                try
                {
                    // The type's TypeConverter runs with the invariant culture, so "1.5" means one
                    // and a half whatever the machine's culture.
                    return TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.InvariantCulture, value);
                }
                catch (Exception exception) when (exception is FormatException || exception is NotSupportedException || exception.InnerException is FormatException || exception is ArgumentException)
                {
                    // Converter failures of the listed kinds become this exception naming the
                    // value and the argument; other exceptions pass through unchanged.
                    throw new CommandLineArgumentException("The value '" + value + "' of the command line argument '" + name + "' is not valid.");
                }
            }
        }
    }
}
