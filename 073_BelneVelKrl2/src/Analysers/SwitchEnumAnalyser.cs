namespace BelneVel.Krl2.Analysers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Contracts;
    using ObjectModel;

    /// <summary>
    /// Searches switch statements with enum as switch expression
    /// and checks if all enum elements are used in case statements.
    /// </summary>
    public class SwitchEnumAnalyser : BackgroundAnalyser
    {
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        /// <summary>
        /// Initializes a new instance of the <see cref="SwitchEnumAnalyser"/> class.
        /// </summary>
        public SwitchEnumAnalyser()
        {
            // Unhandled enum values are reported as Information by default, not as Error.
            this.defaultIds = new Dictionary<string, AnalyserResultType>
            {
                { UnswitchedEnum, AnalyserResultType.Information },
            };
        }

        /// <summary>
        /// Gets the default result types for this analyser.
        /// </summary>
        /// <returns>
        /// The default result types for this analyser.
        /// </returns>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get
            {
                return this.defaultIds;
            }
        }

        /// <summary>
        /// Read in the constructor to build defaultIds, which works only because it is a property
        /// with a constant value and not an instance field.
        /// </summary>
        internal static string UnswitchedEnum
        {
            get
            {
                return "UnswitchedEnum";
            }
        }

        /// <summary>
        /// Analyses the specified module.
        /// </summary>
        /// <param name="module">
        /// The module.
        /// </param>
        /// <param name="filePath">
        /// The file path.
        /// </param>
        public override void Analyse(IKrlModule module, string filePath)
        {
            if (this.IsSuppressed(UnswitchedEnum))
            {
                return;
            }

            foreach (var function in module.SourceFile.GetFunctions())
            {
                this.AnalyseFunction(function);
            }
        }

        /// <summary>
        /// Returns the file type the analyser is targeted at.
        /// </summary>
        /// <returns>
        /// The file type or <see cref="FileType.None"/> for all file types.
        /// </returns>
        public override FileType GetAnalyserType()
        {
            return FileType.Src;
        }

        /// <summary>
        /// Clone method of <see cref="SwitchEnumAnalyser"/>.
        /// </summary>
        /// <returns>
        /// A new instance of <see cref="SwitchEnumAnalyser"/>.
        /// </returns>
        public override object Clone()
        {
            return new SwitchEnumAnalyser();
        }

        /// <summary>
        /// Maps every enum value, as "#name" in lower case, to whether some case lists it. For ENUM
        /// color red,green with only CASE #RED, the map is {"#red": true, "#green": false}.
        /// </summary>
        private static IDictionary<string, bool> CreateUsageDictionary(IKrlSwitchStatement switchStatement, IKrlEnumDeclaration enumeration)
        {
            // ToDictionary throws if two items differ only in case, because both map to the same
            // key.
            var enumDict = enumeration.Items.ToDictionary(item => "#" + item.Name.ToLowerInvariant(), item => false);

            foreach (var switchCase in switchStatement.Cases)
            {
                foreach (var switchId in switchCase.SwitchIds)
                {
                    // Case labels are compared through their KRL text in lower case, so "#Red"
                    // matches "#red"; labels that are not enum values are ignored.
                    var ssn = switchId.ToKrl().ToLowerInvariant();
                    if (enumDict.ContainsKey(ssn))
                    {
                        enumDict[ssn] = true;
                    }
                }
            }

            return enumDict;
        }

        private void AnalyseFunction(IKrlFunction function)
        {
            // Only the top-level statements of a function are inspected; switches nested in other
            // statements are not reached.
            foreach (var krlStatement in function.Statements)
            {
                if (krlStatement is Switch switchStatement)
                {
                    // A switch with a DEFAULT branch handles every value, so it is not checked.
                    if (switchStatement.Default == null)
                    {
                        this.AnalyseSwitchStatement(function, switchStatement);
                    }
                }
            }
        }

        private void AnalyseSwitchStatement(IKrlFunction function, Switch switchStatement)
        {
            if (this.IsSuppressed(GetComment(switchStatement), UnswitchedEnum))
            {
                return;
            }

            // Only switches whose expression resolves to an enum type are checked.
            if (switchStatement.Expression.GetResultingType() is CustomDataType customType && customType.IsEnum())
            {
                var enumNode = function.GetVisibleEnumDeclaration(customType.Name);
                // If the enum declaration is not visible from this function, its values are
                // unknown and no finding is made.
                if (enumNode == null)
                {
                    return;
                }

                this.CheckForUnswitchedEnum(switchStatement, CreateUsageDictionary(switchStatement, enumNode));
            }
        }

        private void CheckForUnswitchedEnum(IKrlSwitchStatement switchStatement, IDictionary<string, bool> dictionary)
        {
            // One finding per switch lists all unhandled values together.
            if (dictionary.Any(key => !key.Value))
            {
                var result = new AnalyserResult(this, UnswitchedEnum)
                {
                    Line = switchStatement.Line,
                    Column = switchStatement.Column,
                    Length = switchStatement.Expression.EndColumn - switchStatement.Column,
                    Message = string.Format(AnalyserResources.EnumMemberNotSwitched, this.GetUnswitchedElements(dictionary)),
                    Path = switchStatement.GetPath(),
                    Node = switchStatement,
                };
                result.Userdata.Add("SwitchStatement", switchStatement);
                // The usage map is passed in the result's user data under SwitchStateDictionary so
                // consumers can see which values are handled.
                result.Userdata.Add("SwitchStateDictionary", dictionary);
                this.AddResult(result);
            }
        }

        private string GetUnswitchedElements(IDictionary<string, bool> dictionary)
        {
            StringBuilder sb = new StringBuilder();

            foreach (var item in dictionary)
            {
                if (!item.Value)
                {
                    sb.Append(item.Key);
                    sb.Append(", ");
                }
            }

            // Removes the trailing separator: "#green, #blue, " becomes "#green, #blue". An empty
            // builder gives an empty string.
            return sb.ToString().TrimEnd(' ', ',');
        }
    }
}
