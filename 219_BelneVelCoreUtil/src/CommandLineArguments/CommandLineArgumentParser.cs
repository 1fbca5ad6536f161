namespace BelneVel.CoreUtil.CommandLineArguments
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Parses named parameters (<c>name=value</c>, of a type defined beforehand) and options
    /// (<c>-name</c> or <c>/name</c>).
    /// </summary>
    public class CommandLineArgumentParser
    {
        private readonly StringComparer comparer;

        private readonly Dictionary<string, Type> definedParameters;

        private readonly Dictionary<string, string> parameterValues;

        private readonly HashSet<string> options;

        private readonly bool ignoreCase;

        public CommandLineArgumentParser()
            : this(true)
        {
        }

        /// <summary>
        /// With <paramref name="ignoreCase"/> names are matched without regard to case and the used
        /// parameters are reported in lower case.
        /// </summary>
        public CommandLineArgumentParser(bool ignoreCase)
        {
            this.ignoreCase = ignoreCase;
            this.comparer = ignoreCase ? StringComparer.InvariantCultureIgnoreCase : StringComparer.InvariantCulture;
            this.definedParameters = new Dictionary<string, Type>(this.comparer);
            this.parameterValues = new Dictionary<string, string>(this.comparer);
            this.options = new HashSet<string>(this.comparer);
        }

        public IEnumerable<string> UsedParameters => this.parameterValues.Keys.Select(k => this.ignoreCase ? k.ToLowerInvariant() : k);

        public IEnumerable<string> UsedOptions => this.options;

        public void DefineNamedParameter(string name, Type type)
        {
            this.definedParameters[name] = type;
        }

        /// <summary>
        /// Reads the arguments. A named parameter that was not defined is an error unless
        /// <paramref name="allowUndefinedParameters"/> is set; so is a value that does not convert
        /// to the parameter's type.
        /// </summary>
        public void Parse(string[] args, bool allowUndefinedParameters)
        {
            foreach (var token in CommandLineTokens.Split(args ?? new string[0]))
            {
                if (token.Value == null)
                {
                    this.options.Add(token.Key);
                    continue;
                }

                if (this.definedParameters.TryGetValue(token.Key, out var type))
                {
                    this.ConvertValue(token.Key, token.Value, type);
                }
                else if (!allowUndefinedParameters)
                {
                    throw new CommandLineArgumentException("Unknown parameter '" + token.Key + "'.");
                }

                this.parameterValues[token.Key] = token.Value;
            }
        }

        public bool HasOption(string name)
        {
            return this.options.Contains(name);
        }

        public bool HasNamedParameterValue(string name)
        {
            return this.parameterValues.ContainsKey(name);
        }

        /// <summary>
        /// The value of a named parameter converted to its defined type (a string when undefined),
        /// or null when it was not given.
        /// </summary>
        public object GetNamedParameterValue(string name)
        {
            if (!this.parameterValues.TryGetValue(name, out var value))
            {
                return null;
            }

            return this.definedParameters.TryGetValue(name, out var type) ? this.ConvertValue(name, value, type) : value;
        }

        /// <summary>
        /// Parses the arguments with the public properties of the type as named parameters and
        /// sets those given on the target.
        /// </summary>
        public void OverridePropertiesByCommandLineArgs(object target, Type type, string[] args)
        {
            // without a type the properties of the target's own type are used
            type = type ?? target.GetType();
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite).ToList();
            foreach (var property in properties)
            {
                this.DefineNamedParameter(property.Name, property.PropertyType);
            }

            this.Parse(args, true);
            foreach (var property in properties.Where(p => this.HasNamedParameterValue(p.Name)))
            {
                property.SetValue(target, this.GetNamedParameterValue(property.Name), null);
            }
        }

        private object ConvertValue(string name, string value, Type type)
        {
            try
            {
                return TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.InvariantCulture, value);
            }
            catch (Exception exception) when (exception is FormatException || exception is NotSupportedException || exception.InnerException is FormatException || exception is ArgumentException)
            {
                throw new CommandLineArgumentException("The value '" + value + "' of parameter '" + name + "' is not valid.");
            }
        }
    }
}
