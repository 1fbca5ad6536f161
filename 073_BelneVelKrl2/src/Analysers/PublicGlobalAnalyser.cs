/*
 * Reports as errors the declarations marked global inside a dat file declaration list that is not
 * public. A module is skipped entirely if its list is already public, if the id is suppressed, or
 * if its type is Operate or System. Each result underlines the global modifier. Its Userdata
 * carries the declaration, the list, the declaration's line for a suppression comment, and the
 * message id.
 */
using System.Collections;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Core;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    public class PublicGlobalAnalyser : BackgroundAnalyser
    {
        /// <summary>
        /// The string "GlobalOnlyPublic" is the id that suppressions and DefaultResultTypes match
        /// against, not the constant's name.
        /// </summary>
        private const string GlobalWithoutPublic = "GlobalOnlyPublic";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public PublicGlobalAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>
            {
                { GlobalWithoutPublic, AnalyserResultType.Error }
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => defaultIds;

        public override void Analyse(IKrlModule module, string filePath)
        {
            if (IsSuppressed(GlobalWithoutPublic))
            {
                return;
            }

            // In a public declaration list, global declarations are accepted, so there is nothing
            // to report.
            if (module.DeclarationList.Public)
            {
                return;
            }

            if (module.ModuleType == ModuleType.Operate || module.ModuleType == ModuleType.System)
            {
                return;
            }

            foreach (var declaration in module.DeclarationList)
            {
                // Only DeclarationWithModifiers instances with Global set are checked; every other
                // declaration kind passes silently.
                if (declaration is DeclarationWithModifiers dwm && dwm.Global)
                {
                    if (IsSuppressed(dwm.Comment, GlobalWithoutPublic))
                    {
                        continue;
                    }

                    // The result starts at the global modifier's column with a fixed length of 6,
                    // on the declaration's line.
                    var result = new AnalyserResult(this, GlobalWithoutPublic)
                    {
                        Line = dwm.Line,
                        Column = dwm.GlobalModifier.Column,
                        Length = 6,
                        Message = AnalyserResources.GlobalWithoutPublic,
                        Path = filePath
                    };

                    result.Userdata["SuppressCommentLine"] = dwm.Line;
                    result.Userdata["messageId"] = GlobalWithoutPublic;
                    result.Userdata["Root"] = dwm;
                    result.Userdata["DeclarationList"] = module.DeclarationList;
                    AddResult(result);
                }
            }
        }

        public override FileType GetAnalyserType()
        {
            return FileType.Dat;
        }

        public override object Clone()
        {
            return new PublicGlobalAnalyser();
        }
    }
}
