/*
 * Reports switch statements over an enumeration value whose cases leave some enumeration members
 * unhandled. Analyse scans the statements of every function in the module and resolves each switch
 * expression's type to an enumeration. It records every member as unhandled and then marks the
 * members named by case ids. If any remain, it adds one UnswitchedEnum result per switch, with
 * GetUnswitchedElements listing them. A switch whose comment contains "Suppress UnswitchedEnum" is
 * skipped.
 */
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{

    #region SwitchEnumAnalyserClass


    public class SwitchEnumAnalyser : BackgroundAnalyser
    {

        #region Constructors


        public SwitchEnumAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>();
            // Single result id, Error by default.
            defaultIds.Add(UnswitchedEnum, AnalyserResultType.Error);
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
            foreach (Function function in module.GetFunctions())
            {
                // Only the statements in function.Statements are inspected; each is tested for
                // being a switch.
                foreach (Statement statement in function.Statements)
                {
                    Switch switchStatement = statement as Switch;

                    if (switchStatement != null)
                    {
                        // The suppression marker is matched case-sensitively anywhere in the
                        // switch's comment.
                        if (switchStatement.Comment != null && switchStatement.Comment.Contains("Suppress UnswitchedEnum"))
                        {
                            continue;
                        }

                        // Switches on base types give no CustomDataType and are not checked.
                        CustomDataType customType = switchStatement.Expression.GetResultingType() as CustomDataType;
                        if (customType != null)
                        {
                            // Hier wird der Enum im Krl Type Model gesucht
                            Enumeration enumeration = module.GetEnumeration(customType.Name, SearchScope.Ascending);
                            // If no enumeration of that name is found from the module's scope,
                            // nothing is reported.
                            if (enumeration != null)
                            {
                                //
                                // Eine Dictonary anlegen und alle Elemente des Enums hinzufügen (der bool-Wert ist auf false gesetzt
                                // sobald das Element switch case mit dem Element ist wird der bool-Wert auf true gesetzt)
                                //
                                Dictionary<string, bool> switchState = new Dictionary<string, bool>();

                                foreach (EnumerationItem enumItem in enumeration.Items)
                                {
                                    // Keys take the case-id form, a hash sign plus the lower-cased
                                    // name, so member Red becomes "#red"; two members that
                                    // lower-case alike would make Add throw.
                                    switchState.Add("#" + enumItem.Name.ToLowerInvariant(), false);
                                }

                                //
                                // Es werden alle Case-Abfragen des Switch Statements durchsucht wenn ein Bezeichner
                                // in den Case-Abfragen vorkommt in der Dictionary enthalten ist wird der bool-Wert
                                // im Ditionary auf true gesetzt.
                                //
                                foreach (SwitchCase switchCase in switchStatement.Cases)
                                {
                                    // Every id of each case is compared, so a case listing several
                                    // values marks all of them as handled.
                                    foreach (var caseId in switchCase.SwitchIds)
                                    {
                                        // Each case id is turned back into KRL text and
                                        // lower-cased before lookup, so a case written #RED still
                                        // matches "#red"; ids that are not members are ignored.
                                        string switchId = caseId.ToKrl().ToLowerInvariant();
                                        if (switchState.ContainsKey(switchId))
                                        {
                                            switchState[switchId] = true;
                                        }
                                    }
                                }

                                //
                                // Es werden alle bool-Werte der Dictionary geprüft, wenn ein Element auf false steht erfolgt eine Fehlermeldung.
                                //
                                foreach (KeyValuePair<string, bool> item in switchState)
                                {
                                    // The loop only decides whether any member is unhandled; the
                                    // first one found triggers the report and break stops the
                                    // loop, so each switch gets at most one result.
                                    if (!item.Value)
                                    {
                                        AnalyserResult result = new AnalyserResult(this, UnswitchedEnum);
                                        result.Line = switchStatement.ParsedFromLine;
                                        result.Column = switchStatement.ParsedFromColumn;
                                        // The message lists all unhandled members at once, not
                                        // just the one found first.
                                        result.Message = string.Format(AnalyserResources.EnumMemberNotSwitched, GetUnswitchedElements(switchState));
                                        result.Path = module.Path + ".src";
                                        result.ResultType = GetResultType(UnswitchedEnum);
                                        // Userdata carries the message id, the switch's line for a
                                        // suppression comment, the switch itself and the member
                                        // map.
                                        result.Userdata.Add("messageId", UnswitchedEnum);
                                        result.Userdata.Add("SuppressCommentLine", switchStatement.ParsedFromLine);
                                        result.Userdata.Add("SwitchStatement", switchStatement);
                                        result.Userdata.Add("SwitchStateDictionary", switchState);
                                        AddResult(result);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Joins the keys still marked false with ", "; for {#red: true, #green: false, #blue:
        /// false} it returns "#green, #blue", in the order the dictionary enumerates them.
        /// </summary>
        private string GetUnswitchedElements(Dictionary<string, bool> dictionary)
        {
            //
            // Hier werden die auf false stehenden Enum-Member zusammengesucht
            //
            StringBuilder unCasedMembers = new StringBuilder();
            foreach (KeyValuePair<string, bool> item in dictionary)
            {
                if (!item.Value)
                {
                    unCasedMembers.Append(item.Key);
                    unCasedMembers.Append(", ");
                }
            }
            // TrimEnd drops the trailing separator; with no unhandled member the result is an
            // empty string.
            return unCasedMembers.ToString().TrimEnd(' ', ',');
        }


        #endregion

        private const string UnswitchedEnum = "UnswitchedEnum";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

    }

    #endregion

}
