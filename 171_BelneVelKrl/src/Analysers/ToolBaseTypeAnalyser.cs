/*
 * Flags tool or base frames in the robot's $config.dat that have a name but whose type is still
 * NONE. Analyse runs only when CallPath contains R1\System\$config.dat and collects the array
 * presets of the module's declaration list. It splits them by exact, case-sensitive variable name
 * into TOOL_NAME/TOOL_TYPE and BASE_NAME/BASE_TYPE pairs. AnalyseNames then matches each named
 * entry with the type entry of the same array index through GetFrameTypeAt. It reports a result
 * when that type is NONE.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{

    #region ToolBaseTypeAnalyserClass



    public class ToolBaseTypeAnalyser : BackgroundAnalyser
    {

        #region Constructors



        public ToolBaseTypeAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>();
            // Both ids default to Information.
            defaultIds.Add(ToolNameWithoutToolType, AnalyserResultType.Information);
            defaultIds.Add(BaseNameWithoutBaseType, AnalyserResultType.Information);

        }

        #endregion


        #region Properties


        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get { return defaultIds; }
        }

        #endregion


        #region Methodes



        public override void Analyse(KrlModel model, Module module)
        {
            if (CallPath.IndexOf(@"R1\System\$config.dat", System.StringComparison.InvariantCultureIgnoreCase) < 0) return;

            List<DeclArrayPreset> allDeclarations = module.DeclarationList.Items.OfType<DeclArrayPreset>().ToList();
            List<DeclArrayPreset> toolNames = allDeclarations.Where(ap => ap.IdReference.Name.Equals("TOOL_NAME", System.StringComparison.Ordinal)).ToList();
            List<DeclArrayPreset> toolTypes = allDeclarations.Where(ap => ap.IdReference.Name.Equals("TOOL_TYPE", System.StringComparison.Ordinal)).ToList();
            AnalyseNames(toolNames, toolTypes, "TOOL");

            List<DeclArrayPreset> baseNames = allDeclarations.Where(ap => ap.IdReference.Name.Equals("BASE_NAME", System.StringComparison.Ordinal)).ToList();
            List<DeclArrayPreset> baseTypes = allDeclarations.Where(ap => ap.IdReference.Name.Equals("BASE_TYPE", System.StringComparison.Ordinal)).ToList();
            AnalyseNames(baseNames, baseTypes, "BASE");
        }


        private void AnalyseNames(List<DeclArrayPreset> names, List<DeclArrayPreset> types, string type)
        {
            for (int i = 0; i < names.Count; i++)
            {
                DeclArrayPreset declArray = names[i];
                // Presets without a first index are skipped.
                int? startIndex = declArray.IdReference.GetIndex(0);
                if (startIndex != null)
                {
                    // The cast requires every name preset to hold a string constant; any other
                    // constant kind throws InvalidCastException.
                    ConstantString cs = (ConstantString)declArray.Constant;
                    string name = cs.Value;
                    // Empty names and a single blank count as unnamed and need no type.
                    if (!string.IsNullOrEmpty(name) && name != " ")
                    {
                        //
                        // Wenn ein Tool namen definert ist muß auch ein Tool Typ zugewiesen sein.
                        // Dieses Problem soll analysiert werden.
                        //
                        DeclArrayPreset frameType = GetFrameTypeAt(types, startIndex.Value);
                        // The matching type preset must hold an enum constant, or this cast
                        // throws.
                        ConstantEnum constEnum = (ConstantEnum)frameType.Constant;
                        if (constEnum.Value == "NONE")
                        {
                            // TOOL and BASE findings both use the ToolNameWithoutToolType id; the
                            // type argument only changes the message and the Userdata key.
                            AnalyserResult result = new AnalyserResult(this, ToolNameWithoutToolType);
                            result.Line = cs.ParsedFromLine;
                            result.Column = cs.ParsedFromColumn;
                            // Length spans the value plus two characters, for example 9 for a
                            // 7-character name.
                            result.Length = cs.Value.Length + 2;
                            // The number in the message is i + 1, the one-based position of the
                            // preset in the names list.
                            result.Message = string.Format(AnalyserResources.WrongToolType, type, i + 1);
                            result.ResultType = GetResultType(ToolNameWithoutToolType);
                            result.Path = CallPath;
                            result.Userdata.Add("Index", (i + 1));
                            result.Userdata.Add(type + "Type", constEnum);
                            AddResult(result);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the type preset for an array index by first assuming presets are listed in index
        /// order (index n at position n - 1). It scans all presets only when that guess carries a
        /// different index. Example: with type indices listed as 2, 1, 3 and frameIndex 1, types[0]
        /// has index 2, so the scan returns the second preset. If the scan finds nothing, or the
        /// guessed preset has no index, the guess is returned; a frameIndex outside 1..types.Count
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private static DeclArrayPreset GetFrameTypeAt(List<DeclArrayPreset> types, int frameIndex)
        {
            //
            //  wir wollen den type am angegebenen index wissen.
            //
            DeclArrayPreset result = types[frameIndex - 1];

            int? resultFrameIndex = result.IdReference.GetIndex(0);

            if (resultFrameIndex != null)
            {
                if (resultFrameIndex.Value != frameIndex)
                {
                    foreach (DeclArrayPreset type in types)
                    {
                        int? index = type.IdReference.GetIndex(0);
                        if ((index != null) && (index.Value == frameIndex)) return type;
                    }
                }
            }
            return result;


        }
        #endregion

        private const string BaseNameWithoutBaseType = "BaseNameWithoutBaseType";
        private const string ToolNameWithoutToolType = "ToolNameWithoutToolType";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

    }

    #endregion

}
