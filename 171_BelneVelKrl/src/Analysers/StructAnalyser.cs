/*
 * Reports member accesses on structured variables that name no member of the variable's structure
 * type. Analyse hands each id reference of the module to CheckPath. CheckPath drops references
 * that have no member path or no variable declaration visible from the module. CheckAllPaths then
 * walks the path part by part, carrying the data type of the previous part forward. Each finding
 * becomes an UnknownStructMember result passed to AddResult, and DefaultResultTypes supplies the
 * default severity for that id.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl;
using BelneVel.Krl.Contexts;
using BelneVel.Krl.Parsing;
namespace BelneVel.Krl.Analysers
{

    #region StructAnalyserClass


    public class StructAnalyser : BackgroundAnalyser
    {

        #region Constructors



        public StructAnalyser()
        {
            // The map is returned unchanged by DefaultResultTypes; its one entry gives
            // UnknownStructMember the default severity Error.
            defaultIds = new Dictionary<string, AnalyserResultType>();
            defaultIds.Add(UnknonwStructMember, AnalyserResultType.Error);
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
            // Every id reference of the module is passed on, including plain names; those without
            // a member path are dropped inside CheckPath.
            foreach (IdReference idReference in module.GetIdReferences())
            {
                CheckPath(model, module, idReference);
            }
        }

        private void CheckAllPaths(KrlModel model, Module module, IdReference idReference)
        {
            // The first path part is checked against the type of the referenced variable itself;
            // for a.b.c, b is looked up in a's type, then c in b's type.
            DataType refDataType = idReference.GetDataType();
            for (int i = 0; i < idReference.Path.Count; i++)
            {
                IdReferencePathPart pathReference = idReference.Path[i];
                // A type that is unknown cannot be searched for members, so the current part is
                // reported directly and the loop still moves on to the next part.
                if (refDataType.IsUnknown())
                {
                    AnalyserResult result = new AnalyserResult(this, UnknonwStructMember);
                    result.Line = pathReference.ParsedFromLine;
                    result.Column = pathReference.ParsedFromColumn;
                    result.Length = pathReference.Name.Length;
                    // The message shows the part name with any leading dots removed, so a part
                    // stored as ".speed" appears as speed.
                    result.Message = string.Format(AnalyserResources.UnknownMember, pathReference.Name.TrimStart('.'));
                    result.Path = module.Path + ".src";
                    result.ResultType = GetResultType(UnknonwStructMember);
                    AddResult(result);
                }
                else
                {
                    // Only custom types are searched for members; base types and other kinds pass
                    // without a report.
                    if (refDataType is CustomDataType)
                    {
                        CustomDataType customType = (refDataType as CustomDataType);
                        // Structure definitions are looked up by type name in the whole model, not
                        // only in this module.
                        Struc strucDefinition = model.GetStruct(customType.Name);
                        if (strucDefinition == null)
                        {
                            // no metadata found -> cannot check
                            return;
                        }
                        foreach (StrucItem item in strucDefinition.Items)
                        {
                            // A part is accepted when any member name in any declaration item of
                            // the structure equals it, ignoring case under the current culture; a
                            // match returns from the method and ends the walk for this reference.
                            if (item.Items.Any(delegate(Id id)
                            {
                                return id.Name.Equals(pathReference.Name, System.StringComparison.CurrentCultureIgnoreCase);
                            })) return;
                        }

                        // Reached only when no member matched; the result is built like the
                        // unknown-type case above and is positioned on the path part.
                        AnalyserResult result = new AnalyserResult(this, UnknonwStructMember);
                        result.Line = pathReference.ParsedFromLine;
                        result.Column = pathReference.ParsedFromColumn;
                        result.Length = pathReference.Name.Length;
                        result.Message = string.Format(AnalyserResources.UnknownMember, pathReference.Name.TrimStart('.'));
                        result.Path = module.Path + ".src";
                        result.ResultType = GetResultType(UnknonwStructMember);
                        AddResult(result);
                    }
                }
                // After the last part there is no next type to compute, so the walk ends here.
                if (i == idReference.Path.Count - 1)
                {
                    return;
                }
                // The type of the part just checked becomes the container type for the next part.
                refDataType = pathReference.GetDataType();
            }
        }


        private void CheckPath(KrlModel model, Module module, IdReference idReference)
        {
            // Plain variable references have no member path and nothing to check.
            if (idReference.Path == null || idReference.Path.Count == 0)
            {
                return;
            }

            // References whose root name has no declaration visible from the module are left alone
            // here.
            ContextId ci = module.GetVariableDeclaration(idReference.Name);
            if (ci == null || ci.Declaration == null)
            {
                return;
            }

            CheckAllPaths(model, module, idReference);
        }

        private void CheckThisPathPart(KrlModel model, Module module, IdReference idReference)
        {
            IdReferencePathPart pathReference = idReference.Path.Last();
            DataType refDataType = pathReference.GetDataType();
            if (refDataType.IsUnknown())
            {
                AnalyserResult result = new AnalyserResult(this, UnknonwStructMember);
                result.Line = pathReference.ParsedFromLine;
                result.Column = pathReference.ParsedFromColumn;
                result.Length = pathReference.Name.Length;
                result.Message = string.Format(AnalyserResources.UnknownMember, pathReference.Name.TrimStart('.'));
                result.Path = module.Path + ".src";
                result.ResultType = GetResultType(UnknonwStructMember);
                AddResult(result);
                return;
            }

            if (refDataType is CustomDataType)
            {
                CustomDataType customType = (refDataType as CustomDataType);
                Struc strucDefinition = model.GetStruct(customType.Name);
                if (strucDefinition == null)
                {
                    // no metadata found -> cannot check
                    return;
                }
                foreach (StrucItem item in strucDefinition.Items)
                {
                    if (item.Items.Any(delegate(Id id)
                    {
                        return id.Name.Equals(pathReference.Name, System.StringComparison.CurrentCultureIgnoreCase);
                    })) return;
                }

                AnalyserResult result = new AnalyserResult(this, UnknonwStructMember);
                result.Line = pathReference.ParsedFromLine;
                result.Column = pathReference.ParsedFromColumn;
                result.Length = pathReference.Name.Length;
                result.Message = string.Format(AnalyserResources.UnknownMember, pathReference.Name.TrimStart('.'));
                result.Path = module.Path + ".src";
                result.ResultType = GetResultType(UnknonwStructMember);
                AddResult(result);
            }
        }
        #endregion



        #region Fields

        /// <summary>
        /// Used both as the key in defaultIds and as the id of every result this class reports.
        /// </summary>
        private const string UnknonwStructMember = "UnknownStructMember";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        #endregion


    }

    #endregion


}
