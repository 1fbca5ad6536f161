/*
 * Finds named tool and base frames in the robot's $config.dat whose type is NONE and reports them
 * as information. Two declaration layouts are handled. Older files pair a name array (TOOL_NAME,
 * BASE_NAME) with a separate type array (TOOL_TYPE, BASE_TYPE), while newer files hold one
 * structure per frame in Tools or Bases. Both layouts go through the same AnalyseNames loop, where
 * a null type list marks the structure layout and changes how GetFrameName, GetFrameType and
 * GetMessageId work. Each entry with a non-blank name has its type resolved and, if the type is
 * NONE, is reported with user data for the index, type, message ID and the node holding the type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    /// <summary>
    /// This class analyses tool and base frames in the $config.dat and reports named frames whose type is NONE.
    /// </summary>
    public class ToolBaseTypeAnalyser : BackgroundAnalyser
    {
        /// <summary>
        /// With the structure layout these IDs get an "InBases" or "InTools" suffix at report time,
        /// so four IDs can appear in results while only these two have default entries.
        /// </summary>
        private const string BaseNameWithoutBaseType = "BaseNameWithoutBaseType";
        private const string ToolNameWithoutToolType = "ToolNameWithoutToolType";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBaseTypeAnalyser"/> class.
        /// </summary>
        public ToolBaseTypeAnalyser()
        {
            this.defaultIds = new Dictionary<string, AnalyserResultType>
            {
                { ToolNameWithoutToolType, AnalyserResultType.Information },
                { BaseNameWithoutBaseType, AnalyserResultType.Information }
            };
        }

        /// <summary>
        /// Gets the default result types.
        /// </summary>
        /// <value>
        /// The default result types.
        /// </value>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get
            {
                return this.defaultIds;
            }
        }

        /// <summary>
        /// Analyses the specified module.
        /// </summary>
        /// <param name="module">The module to analyse.</param>
        /// <param name="filePath">The file path.</param>
        public override void Analyse(IKrlModule module, string filePath)
        {
            // Filled lazily and shared, so the declaration list is filtered once even when both
            // checks run.
            List<ArrayInitialization> arrayInitializations = null;

            if (!this.IsSuppressed(ToolNameWithoutToolType))
            {
                // old tool deklaration:
                // TOOL_DATA[4]={FRAME{X 1.0,Y 104.81,Z 1.8,A 0.0,B 0.0,C 0.0},TOOL_NAME[] "tool 1"}
                // tool declarations without types in $config.dat / $machine.dat
                arrayInitializations = module.DeclarationList.OfType<ArrayInitialization>().ToList();
                // Name and type arrays are picked by the name of their referenced identifier,
                // compared case-sensitively.
                var toolNames = arrayInitializations.Where(ap => ap.IdReference.Name.Equals("TOOL_NAME")).ToList();
                var toolTypes = arrayInitializations.Where(ap => ap.IdReference.Name.Equals("TOOL_TYPE")).ToList();
                // Passing the type list selects the separate-array layout in AnalyseNames.
                this.AnalyseNames(toolNames, toolTypes, "TOOL", filePath);

                // tool declarations with types in $config.dat / $machine.dat
                var toolFrames = arrayInitializations.Where(ap => ap.IdReference.Name.Equals("Tools")).ToList();
                // The three-argument overload passes a null type list, which selects the structure
                // layout where each Tools entry carries both name and type.
                this.AnalyseNames(toolFrames, "TOOL", filePath);
            }

            if (!this.IsSuppressed(BaseNameWithoutBaseType))
            {
                // old base deklaration:
                // BASE_DATA[5]={FRAME{X 1.0,Y 729.12,Z 1005.81,A 0.0,B -0.48,C 0.0},FRAME{X 0.0,Y 0.0,Z 0.0,A 0.0,B 0.0,C 0.0},FRAME{X 0.0,Y 0.0,Z 0.0,A 0.0,B 0.0,C 0.0},BASE_NAME[] "BASE_LOESCHEN",BASE_NAME[] "",BASE_NAME[] "",BASE_NAME[] "",BASE_NAME[] ""}
                // base declarations without types in $config.dat / $machine.dat
                if (arrayInitializations == null)
                {
                    // Only reached when the tool check was suppressed, so the list was never
                    // built.
                    arrayInitializations = module.DeclarationList.OfType<ArrayInitialization>().ToList();
                }

                var baseNames = arrayInitializations.Where(ap => ap.IdReference.Name.Equals("BASE_NAME")).ToList();
                var baseTypes = arrayInitializations.Where(ap => ap.IdReference.Name.Equals("BASE_TYPE")).ToList();
                this.AnalyseNames(baseNames, baseTypes, "BASE", filePath);

                // base declarations with types in $config.dat / $machine.dat
                var baseFrames = arrayInitializations.Where(ap => ap.IdReference.Name.Equals("Bases")).ToList();
                this.AnalyseNames(baseFrames, "BASE", filePath);
            }
        }

        /// <summary>
        /// Returns a new instance of the IAnalyser implementation.
        /// </summary>
        public override object Clone()
        {
            return new ToolBaseTypeAnalyser();
        }

        /// <summary>
        /// Gets the type of the analyser.
        /// </summary>
        /// <returns>The FileTypes enum value for this analyser.</returns>
        public override FileType GetAnalyserType()
        {
            return FileType.Dat;
        }

        /// <summary>
        /// Determines whether this instance can analyse the specified file path.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>True if the $config.dat file is analysed.</returns>
        protected internal override bool CanAnalyseOverride(string filePath)
        {
            // Restricts analysis to a $config.dat under R1\System, matched without regard to case.
            // Every other data file is skipped even though the analyser type is Dat.
            return filePath.EndsWith(@"R1\System\$config.dat", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Returns the frame's name. In the structure layout the constant holds a whole tool or
        /// base structure. That structure is copied into a new object, its name is read, and the
        /// object is handed back for GetFrameType. In the array layout the constant is the name
        /// itself, and both out objects stay null.
        /// </summary>
        private static string GetFrameName(List<ArrayInitialization> types, string type, IKrlConstant nameConstant, out IKrlToolObject toolObject, out IKrlBaseObject baseObject)
        {
            toolObject = null;
            baseObject = null;

            string frameName;

            if (types == null)
            {
                if (type == "TOOL")
                {
                    toolObject = new KrlToolObject();
                    toolObject.InitializeFrom(nameConstant.GetStructDataValue<IKrlToolObject>());
                    frameName = toolObject.Name;
                }
                else
                {
                    baseObject = new KrlBaseObject();
                    baseObject.InitializeFrom(nameConstant.GetStructDataValue<IKrlBaseObject>());
                    frameName = baseObject.Name;
                }
            }
            else
            {
                // A constant with no value yields null, which AnalyseNames treats as a blank name.
                frameName = nameConstant.GetValue()?.ToString();
            }

            return frameName;
        }

        /// <summary>
        /// Returns the frame type as text to compare with NONE, and through the out parameter the
        /// node holding that type. In the structure layout that node is the name entry itself, and
        /// the type comes from the object built by GetFrameName, upper-cased so the comparison does
        /// not depend on the enum member's casing. In the array layout the node is the matching
        /// type entry, whose constant is read as an enum value.
        /// </summary>
        private static string GetFrameType(List<ArrayInitialization> types, string type, ArrayInitialization nameArray, IKrlToolObject toolObject, IKrlBaseObject baseObject, int frameIndex, out ArrayInitialization frameArrayInitialization)
        {
            string frameType;
            if (types == null)
            {
                frameArrayInitialization = nameArray;
                if (type == "TOOL")
                {
                    frameType = toolObject?.Type.ToString().ToUpperInvariant();
                }
                else
                {
                    frameType = baseObject?.Type.ToString().ToUpperInvariant();
                }
            }
            else
            {
                frameArrayInitialization = GetFrameTypeAt(types, frameIndex);
                var frameTypeConstant = (ConstantEnum)frameArrayInitialization.Constant;
                frameType = frameTypeConstant.Value;
            }

            return frameType;
        }

        /// <summary>
        /// Finds the type entry for a one-based frame index. It first assumes the list is in index
        /// order, so index 3 picks types[2]. If that entry declares a different index, say 5, it
        /// scans for the entry declaring 3 and returns it. If the positional entry declares no
        /// index, or no entry matches, the positional entry is returned.
        /// </summary>
        private static ArrayInitialization GetFrameTypeAt(List<ArrayInitialization> types, int frameIndex)
        {
            var frameArrayInitialization = types[frameIndex - 1];
            var indexInDeklaration = frameArrayInitialization.IdReference.GetIndex(0);

            if (indexInDeklaration != null && indexInDeklaration.Value != frameIndex)
            {
                foreach (var frameTypeInit in types)
                {
                    // Nullable comparison: an entry without a declared index never matches here.
                    if (frameTypeInit.IdReference.GetIndex(0) == frameIndex)
                    {
                        return frameTypeInit;
                    }
                }
            }

            return frameArrayInitialization;
        }

        /// <summary>
        /// For example, a TOOL check in the structure layout yields ToolNameWithoutToolTypeInTools,
        /// while the array layout yields plain ToolNameWithoutToolType.
        /// </summary>
        private static string GetMessageId(List<ArrayInitialization> types, string type)
        {
            var messageId = type == "TOOL" ? ToolNameWithoutToolType : BaseNameWithoutBaseType;
            if (types == null)
            {
                messageId = type == "TOOL" ? messageId + "InTools" : messageId + "InBases";
            }

            return messageId;
        }

        private void AnalyseNames(List<ArrayInitialization> array, string type, string filePath)
        {
            this.AnalyseNames(array, null, type, filePath);
        }

        /// <summary>
        /// Walks the name entries in list order. Entries without a first index are skipped, because
        /// that index is needed to locate the matching type.
        /// </summary>
        private void AnalyseNames(List<ArrayInitialization> names, List<ArrayInitialization> types, string type, string filePath)
        {
            for (int i = 0; i < names.Count; i++)
            {
                var nameArray = names[i];
                var index = nameArray.IdReference.GetIndex(0);
                if (index == null)
                {
                    continue;
                }

                var nameConstant = nameArray.Constant;
                var frameName = GetFrameName(types, type, nameConstant, out IKrlToolObject toolObject, out IKrlBaseObject baseObject);
                // Null, empty and single-space names count as unnamed frames and are never
                // reported, whatever their type.
                if (string.IsNullOrEmpty(frameName) || frameName == " ")
                {
                    continue;
                }

                var frameType = GetFrameType(types, type, nameArray, toolObject, baseObject, index.Value, out ArrayInitialization frameTypeArrayInit);
                if (frameType == "NONE")
                {
                    var messageId = GetMessageId(types, type);

                    // The span starts at the name constant and is two characters longer than the
                    // name, for example 8 for "tool 1". The message names the entry's identifier
                    // in the structure layout, or TOOL or BASE otherwise, together with the
                    // one-based list position i + 1.
                    var result = new AnalyserResult(this, messageId)
                    {
                        Line = nameConstant.Line,
                        Column = nameConstant.Column,
                        Length = frameName.Length + 2,
                        Message = string.Format(AnalyserResources.WrongToolTypeInTools, types == null ? nameArray.Identifier : type, i + 1),
                        Path = filePath,
                        Node = nameConstant
                    };

                    // In the array layout, "Root" holds the type entry rather than the name entry;
                    // "Index" repeats the list position used in the message.
                    result.Userdata.Add("Index", i + 1);
                    result.Userdata.Add(type + "Type", frameType);
                    result.Userdata.Add("messageId", messageId);
                    result.Userdata.Add("Root", frameTypeArrayInit);

                    this.AddResult(result);
                }
            }
        }
    }
}
