/*
 * Turns parsed VW program statements into KRL fold statements for two kinds of commands: servo-gun
 * weld commands and VW user commands. For a servo-gun command, ProcessServoGun builds an SPS fold
 * on the current parent fold and fills it with advance-run and main-run snippet calls. The
 * argument lists for those calls come from the GetServoGun*Params builders, which all write into
 * the shared currentExpressionString buffer. For a user command, ProcessVW_User dispatches on the
 * module type to a default path that attaches a user fold to the current motion fold, or a macro
 * path that adds a fold to the main or step method. Both paths derive display text from the
 * vw_user configuration through GetDisplayPara and GetParameterText.
 */
namespace BelneVel.VWCodeGenerator
{
    using System;
    using System.Text.RegularExpressions;
    using BelneVel.KrcFileLib.Code.KRLDOM;
    using BRAVIDOR.KRC.VW.Design;
    using System.Diagnostics;
    using System.Text;
    using BelneVel.VWCodeGenerator.Spline;

    public partial class VWKrlGenerator
    {
        /// <summary>
        /// Converts one servo-gun statement into a KrlServoGunSpsFoldStatement on currentParentFold
        /// and sets it as that fold's ServoGun. Any exception is logged with the statement source,
        /// and nothing is rethrown.
        /// </summary>
        private void ProcessServoGun(BRAVIDOR.KRC.VW.Design.TreeNode thisStatement)
        {
            // Declared outside the try so the catch block can take back a half-built fold.
            KrlServoGunSpsFoldStatement servoGunStatement = null;
            try
            {
                // An InvalidCastException here, for a node that is not a WeldProgramCall, lands in
                // the catch and is only logged.
                WeldProgramCall servoGun = (WeldProgramCall)thisStatement;

                // Both advance helpers are flagged before the fold is built, so the flags stay set
                // even if a later step throws.
                advHelper.ServoGun = true;
                analogAdv.ServoGun = true;

                // The fold is added to SpsStatements right away and filled afterwards, which is
                // why the catch block removes it on failure.
                servoGunStatement = new KrlServoGunSpsFoldStatement(servoGun.SourceString.Trim(), "VW_SPS",
                   "SERVOGUN", currentParentFold.MakeSecondTrigger, new string[] { null, servoGun.SourceString.Trim(), "SERVOGUN" });
                currentParentFold.SpsStatements.Add(servoGunStatement);

                // The comparison uses the exact runtime type, so a parent fold that derives from
                // the PTP or LIN fold types keeps an empty movement type.
                Type type = currentParentFold.GetType();

                // An empty movement type still leaves its slot in the argument lists, giving two
                // commas in a row after the condition.
                string movementTypeKrl = string.Empty;
                if (type == typeof(KrlVwPTPFoldStatement))
                    movementTypeKrl = "#SG_PTP";
                if (type == typeof(KrlVwLINFoldStatement))
                    movementTypeKrl = "#SG_LIN";

                int gunNo = servoGun.GunNumber;

                // IgnorePatternWhitespace has no effect here because the pattern holds no literal
                // spaces. The top-level '|' splits the pattern into a branch that needs SERVOZANGE
                // before Luftausgleich and a branch that looks for Ausgleich on its own. Each
                // value group succeeds only when "= word" follows its keyword.
                Regex compensationReg = new Regex(@"SERVOZANGE.*(\s*Luftausgleich(\s*=\s*(?<Luftausgleich>\w+)){0,1})|(\s*Ausgleich(\s*=\s*(?<Equalizing>\w+)){0,1})",
                    RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);
                Match compMatch = compensationReg.Match(servoGun.SourceString.Trim());
                // GetMatch turns a failed group into an empty string, so a missing keyword and a
                // keyword without a value both leave the variable empty.
                string equalizing = this.GetMatch(compMatch, "Equalizing");
                string comp = this.GetMatch(compMatch, "Luftausgleich");

                // Only Spot and Service commands get a compensation type. All other commands keep
                // "#NONE" and get no config-check snippet.
                string compType = "#NONE";
                if (servoGun.CommandType.Equals(WeldProgramCall.SgCommandType.Spot) || servoGun.CommandType.Equals(WeldProgramCall.SgCommandType.Service))
                {
                    // The air check runs second, so a source that yields both values ends with
                    // "#AIR".
                    if (!string.IsNullOrEmpty(equalizing))
                        compType = "#EQUALIZING";
                    if (!string.IsNullOrEmpty(comp))
                        compType = "#AIR";

                    // For example, gun 2 with an air value gives
                    // "VW_SGB_CONFIG_SPOT_CHECK(2,#AIR)".
                    servoGunStatement.AdvanceConfigCheckStatement.Add(new KRLSnippetStatement
                        (string.Format("VW_SGB_CONFIG_SPOT_CHECK({0},{1})", gunNo, compType)));
                }

                // Each case calls its builder twice, once per snippet. The builders clear and
                // refill the shared buffer and return it. string.Format turns it into text at
                // once, so the first snippet is fixed before the second call resets the buffer.
                switch (servoGun.CommandType)
                {
                    // The last argument differs between the two calls, but both snippets are built
                    // from the same fields.
                    case WeldProgramCall.SgCommandType.Spot:
                        servoGunStatement.AdvanceProcStatement.Add(new KRLSnippetStatement(string.Format("VW_SGB_SPOT_ADV({0})",
                            GetServoGunSpotParams(gunNo, movementTypeKrl, servoGun, compType, false))));
                        servoGunStatement.MainRunStatements.Add(new KRLSnippetStatement(string.Format("VW_SGB_SPOT_MAIN({0})",
                            GetServoGunSpotParams(gunNo, movementTypeKrl, servoGun, compType, true))));
                        break;
                    // Init, ForceClosing, Dress, Maintenance, SpotAuto, SG_Auto_parallel and
                    // Service follow the same ADV/MAIN pattern with their own builders.
                    case WeldProgramCall.SgCommandType.Init:
                        servoGunStatement.AdvanceProcStatement.Add(new KRLSnippetStatement(string.Format("VW_SGB_INIT_ADV({0})",
                            GetServoGunInitParams(gunNo, movementTypeKrl, servoGun))));
                        servoGunStatement.MainRunStatements.Add(new KRLSnippetStatement(string.Format("VW_SGB_INIT_MAIN({0})",
                            GetServoGunInitParams(gunNo, movementTypeKrl, servoGun))));
                        break;
                    // Couple and Decouple use the short builder, which has no movement type or
                    // point.
                    case WeldProgramCall.SgCommandType.Couple:
                        servoGunStatement.AdvanceProcStatement.Add(new KRLSnippetStatement(string.Format("VW_SGB_COUPLE_ADV({0})",
                            GetServoGunCoupleDecoupleParams(gunNo, servoGun))));
                        servoGunStatement.MainRunStatements.Add(new KRLSnippetStatement(string.Format("VW_SGB_COUPLE_MAIN({0})",
                            GetServoGunCoupleDecoupleParams(gunNo, servoGun))));
                        break;
                    case WeldProgramCall.SgCommandType.Decouple:
                        servoGunStatement.AdvanceProcStatement.Add(new KRLSnippetStatement(string.Format("VW_SGB_DECOUPLE_ADV({0})",
                            GetServoGunCoupleDecoupleParams(gunNo, servoGun))));
                        servoGunStatement.MainRunStatements.Add(new KRLSnippetStatement(string.Format("VW_SGB_DECOUPLE_MAIN({0})",
                            GetServoGunCoupleDecoupleParams(gunNo, servoGun))));
                        break;
                    case WeldProgramCall.SgCommandType.Dress:
                        servoGunStatement.AdvanceProcStatement.Add(new KRLSnippetStatement(string.Format("VW_SGB_DRESS_ADV({0})",
                            GetServoGunTipDressParams(gunNo, movementTypeKrl, servoGun))));
                        servoGunStatement.MainRunStatements.Add(new KRLSnippetStatement(string.Format("VW_SGB_DRESS_MAIN({0})",
                            GetServoGunTipDressParams(gunNo, movementTypeKrl, servoGun))));
                        break;
                    case WeldProgramCall.SgCommandType.ForceClosing:
                        servoGunStatement.AdvanceProcStatement.Add(new KRLSnippetStatement(string.Format("VW_SGB_FORCECLOSE_ADV({0})",
                            GetServoGunForceCloseParams(gunNo, movementTypeKrl, servoGun))));
                        servoGunStatement.MainRunStatements.Add(new KRLSnippetStatement(string.Format("VW_SGB_FORCECLOSE_MAIN({0})",
                            GetServoGunForceCloseParams(gunNo, movementTypeKrl, servoGun))));
                        break;
                    case WeldProgramCall.SgCommandType.Maintenance:
                        servoGunStatement.AdvanceProcStatement.Add(new KRLSnippetStatement(string.Format("VW_SGB_MAINTENANCE_ADV({0})",
                            GetServoGunMaintenanceParams(gunNo, movementTypeKrl, servoGun))));
                        servoGunStatement.MainRunStatements.Add(new KRLSnippetStatement(string.Format("VW_SGB_MAINTENANCE_MAIN({0})",
                            GetServoGunMaintenanceParams(gunNo, movementTypeKrl, servoGun))));
                        break;
                    // SpotAuto and SG_Auto_parallel share one builder and differ only in the
                    // SYNCHRON versus ASYNCHRON macro names.
                    case WeldProgramCall.SgCommandType.SpotAuto:
                        servoGunStatement.AdvanceProcStatement.Add(new KRLSnippetStatement(string.Format("VW_SGB_SYNCHRON_ADV({0})",
                            GetServoGunBackgroundParams(gunNo, movementTypeKrl, servoGun))));
                        servoGunStatement.MainRunStatements.Add(new KRLSnippetStatement(string.Format("VW_SGB_SYNCHRON_MAIN({0})",
                            GetServoGunBackgroundParams(gunNo, movementTypeKrl, servoGun))));
                        break;
                    case WeldProgramCall.SgCommandType.SG_Auto_parallel:
                        servoGunStatement.AdvanceProcStatement.Add(new KRLSnippetStatement(string.Format("VW_SGB_ASYNCHRON_ADV({0})",
                            GetServoGunBackgroundParams(gunNo, movementTypeKrl, servoGun))));
                        servoGunStatement.MainRunStatements.Add(new KRLSnippetStatement(string.Format("VW_SGB_ASYNCHRON_MAIN({0})",
                            GetServoGunBackgroundParams(gunNo, movementTypeKrl, servoGun))));
                        break;
                    case WeldProgramCall.SgCommandType.Service:
                        servoGunStatement.AdvanceProcStatement.Add(new KRLSnippetStatement(string.Format("VW_SGB_SERVICE_ADV({0})",
                            GetServoGunServiceParams(gunNo, movementTypeKrl, servoGun, compType))));
                        servoGunStatement.MainRunStatements.Add(new KRLSnippetStatement(string.Format("VW_SGB_SERVICE_MAIN({0})",
                            GetServoGunServiceParams(gunNo, movementTypeKrl, servoGun, compType))));
                        break;
                    // A command type not listed here leaves the fold with empty advance and main
                    // lists. The fold still stays in SpsStatements.
                    default:
                        break;
                }

                // This line is reached only if every step above succeeded, so a failed command
                // never becomes the parent's ServoGun.
                currentParentFold.ServoGun = servoGunStatement;
            }
            catch (Exception ex)
            {
                // The null check covers an exception thrown before the fold was created, for
                // example in the cast.
                if (servoGunStatement != null)
                    currentParentFold.SpsStatements.Remove(servoGunStatement);
                this.LogText(string.Format("{0}: {1}", this.ErrorClassification(ex), thisStatement.SourceString.Trim()));
            }
        }

        /// <summary>
        /// Returns the captured text of the named group, or an empty string when the group did not
        /// take part in the match.
        /// </summary>
        string GetMatch(Match spotMatch, string groupName)
        {
            if (spotMatch.Groups[groupName].Success)
                return spotMatch.Groups[groupName].Value;
            else
                return string.Empty;
        }

        /// <summary>
        ///   get the number of the servo gun
        /// </summary>
        /// <param name="servoGun">reference of the server gun</param>
        static int GetGunNo(WeldProgramCall servoGun)
        {
            // Takes the leading digits before the colon in Zangennummer, so "2: Zange" gives 2.
            // Without a match the result is 0. A digit run too long for an int makes int.Parse
            // throw OverflowException.
            Regex gunNumber = new Regex(@"(?<GunNo>\d+)s*:(\w*\s*)*");
            Match gunMatch = gunNumber.Match(servoGun.Zangennummer);
            int gunNo = 0;
            // Only the digits are parsed. The text after the colon is ignored here.
            if (gunMatch.Groups["GunNo"].Success)
                gunNo = int.Parse(gunMatch.Groups["GunNo"].Value);
            return gunNo;
        }

        /// <summary>
        ///   get the number and name of the servo gun
        /// </summary>
        /// <param name="servoGun">reference of the server gun</param>
        /// <param name="gunNo">number of the servo gun</param>
        /// <param name="gunName">name of the servo gun</param>
        static void GetGunInformation(WeldProgramCall servoGun, out int gunNo, out string gunName)
        {
            // Same number rule as GetGunNo, and it also captures the word-and-space run after the
            // colon. For example, "3:Zange links" gives 3 and "Zange links". Any other character
            // ends the name.
            Regex gunNumber = new Regex(@"(?<GunNo>\d+)s*:(?<GunName>(\w*\s*)*)");
            Match gunMatch = gunNumber.Match(servoGun.Zangennummer);
            gunNo = 0;
            gunName = string.Empty;
            if (gunMatch.Groups["GunNo"].Success)
                gunNo = int.Parse(gunMatch.Groups["GunNo"].Value);
            // Trimming removes the spaces the (\w*\s*)* group takes at the end.
            if (gunMatch.Groups["GunName"].Success)
                gunName = gunMatch.Groups["GunName"].Value.Trim();
        }

        /// <summary>
        /// Background (SpotAuto and parallel) commands need only the common four fields: condition,
        /// movement type, point and gun number.
        /// </summary>
        StringBuilder GetServoGunBackgroundParams(int gunNo, string movementTypeKrl, WeldProgramCall servoGun)
        {
            GetServoGunCommonParams(gunNo, movementTypeKrl, servoGun);
            return currentExpressionString;
        }

        /// <summary>
        /// Maintenance uses exactly the common fields, like the background builder.
        /// </summary>
        StringBuilder GetServoGunMaintenanceParams(int gunNo, string movementTypeKrl, WeldProgramCall servoGun)
        {
            GetServoGunCommonParams(gunNo, movementTypeKrl, servoGun);
            return currentExpressionString;
        }

        /// <summary>
        /// Adds the point number and the travel type after the common fields. Each ReadValue call
        /// supplies the field text that sits between the commas appended here.
        /// </summary>
        StringBuilder GetServoGunForceCloseParams(int gunNo, string movementTypeKrl, WeldProgramCall servoGun)
        {
            GetServoGunCommonParams(gunNo, movementTypeKrl, servoGun);

            currentExpressionString.Append(",");
            servoGun.Punktnummer.ReadValue(callbackSet);
            currentExpressionString.Append(",");
            servoGun.FahrType.ReadValue(callbackSet);

            return currentExpressionString;
        }

        /// <summary>
        /// Adds point number and travel type, then a double-stroke flag and a second point. This
        /// gives eight fields in total.
        /// </summary>
        StringBuilder GetServoGunTipDressParams(int gunNo, string movementTypeKrl, WeldProgramCall servoGun)
        {
            GetServoGunCommonParams(gunNo, movementTypeKrl, servoGun);
            currentExpressionString.Append(",");
            servoGun.Punktnummer.ReadValue(callbackSet);
            currentExpressionString.Append(",");
            servoGun.FahrType.ReadValue(callbackSet);

            currentExpressionString.Append(",");
            // The ToUpper call makes the "EIN" test case-insensitive. Any other value gives
            // "FALSE,0", so the argument count stays the same.
            if (servoGun.Doppelhub.SourceString.ToUpper().Equals("EIN"))
            {
                currentExpressionString.Append("TRUE,");
                servoGun.Punktnummer2.ReadValue(callbackSet);
            }
            else
                currentExpressionString.Append("FALSE,0");

            return currentExpressionString;
        }

        /// <summary>
        /// Builds only "condition,gunNo", with no movement type or point. It therefore clears the
        /// buffer itself instead of going through GetServoGunCommonParams.
        /// </summary>
        StringBuilder GetServoGunCoupleDecoupleParams(int gunNo, WeldProgramCall servoGun)
        {
            // Setting Length to 0 discards the previous command's arguments; without it, arguments
            // would pile up in the shared buffer.
            currentExpressionString.Length = 0;
            servoGun.Condition.ReadValue(callbackSet);
            currentExpressionString.Append(",");
            currentExpressionString.AppendFormat("{0}", gunNo);

            return currentExpressionString;
        }

        /// <summary>
        /// Appends an init mode after the common fields. "Geometrie", in any letter case, selects
        /// #NEW and every other value selects #SAME.
        /// </summary>
        StringBuilder GetServoGunInitParams(int gunNo, string movementTypeKrl, WeldProgramCall servoGun)
        {
            GetServoGunCommonParams(gunNo, movementTypeKrl, servoGun);

            currentExpressionString.Append(",");
            string init;
            if (servoGun.InitType.Equals("Geometrie", StringComparison.InvariantCultureIgnoreCase))
                init = "NEW";
            else
                init = "SAME";
            currentExpressionString.AppendFormat("#{0}", init);

            return currentExpressionString;
        }

        /// <summary>
        /// Spot argument order: common fields, program number, point, travel type, offset, then a
        /// teach-in flag and sheet thickness, then the compensation block. For example, a manual
        /// teach-in on gun 2 with no compensation ends with
        /// "FALSE,&lt;thickness&gt;,ServoGun[2].CompType,#OFF,0,0,0".
        /// </summary>
        StringBuilder GetServoGunSpotParams(int gunNo, string movementTypeKrl, WeldProgramCall servoGun, string compType, bool withTeachInAuto)
        {
            GetServoGunCommonParams(gunNo, movementTypeKrl, servoGun);

            currentExpressionString.Append(",");
            servoGun.Programmnummer.ReadValue(callbackSet);
            currentExpressionString.Append(",");
            servoGun.Punktnummer.ReadValue(callbackSet);
            currentExpressionString.Append(",");
            servoGun.FahrType.ReadValue(callbackSet);
            currentExpressionString.Append(",");
            servoGun.Offset.ReadValue(callbackSet);
            currentExpressionString.Append(",");
            // The test is case-insensitive. Non-manual teach-in sends TRUE and a fixed 0 in the
            // thickness slot.
            if (servoGun.TeachIn.ToUpper().Equals("MANUAL"))
            {
                currentExpressionString.Append("FALSE,");
                servoGun.Blechdicke.ReadValue(callbackSet);
                currentExpressionString.Append(",");
            }
            else
            {
                currentExpressionString.Append("TRUE,");
                currentExpressionString.Append("0,");
            }

            // Only gun numbers 1 to 6 refer to ServoGun[n].CompType. Any other number, 0 included,
            // writes "#NONE,#OFF,0,0,0", which takes the place of both the CompType field and the
            // four compensation fields.
            if (gunNo > 0 && gunNo < 7)
            {
                currentExpressionString.AppendFormat("ServoGun[{0}].CompType,", gunNo);

                // Each compensation branch writes exactly four fields (mode and three values), so
                // the argument count does not depend on compType.
                if (compType.Equals("#NONE"))
                {
                    currentExpressionString.Append("#OFF,0,0,0");
                }

                if (compType.Equals("#AIR"))
                {
                    currentExpressionString.Append("#OFF,");
                    // This "EIN" test is case-sensitive, unlike the ToUpper checks elsewhere. A
                    // null Luftausgleich falls to the zero branch.
                    if (servoGun.Luftausgleich != null && servoGun.Luftausgleich.SourceString.Equals("EIN"))
                    {
                        servoGun.Trigger.ReadValue(callbackSet);
                        currentExpressionString.Append(",");
                        servoGun.Zangenausgleich.ReadValue(callbackSet);
                        currentExpressionString.Append(",");
                        currentExpressionString.Append("0");
                    }
                    else
                        currentExpressionString.Append("0,0,0");
                }

                // Maps the equalizing level to a KRL enum. The three fixed levels and "AUS" send
                // zeros, and only the last branch reads the force threshold, force reduction and
                // process time.
                if (compType.Equals("#EQUALIZING"))
                {
                    string fTechValue = string.Empty;
                    // A value outside the five cases leaves fTechValue empty, so it reaches the
                    // final else branch with an empty mode field.
                    switch (servoGun.Equalizing.ToUpper())
                    {
                        case "AUS":
                            fTechValue = "#AUS";
                            break;
                        case "STARK":
                            fTechValue = "#STRONG";
                            break;
                        case "MITTEL":
                            fTechValue = "#MEDIUM";
                            break;
                        case "SCHWACH":
                            fTechValue = "#WEAK";
                            break;
                        case "INDIVIDUELL":
                            fTechValue = "#CUSTOM";
                            break;
                        default:
                            break;
                    }

                    // "AUS" is mapped to #OFF only here, after the switch, so the #OFF output
                    // matches the other compensation branches.
                    if (fTechValue.Equals("#AUS"))
                    {
                        fTechValue = "#OFF";
                        currentExpressionString.AppendFormat("{0},", fTechValue);
                        currentExpressionString.Append("0,0,0");
                    }
                    else if (fTechValue.Equals("#STRONG") || fTechValue.Equals("#WEAK") || fTechValue.Equals("#MEDIUM"))
                    {
                        currentExpressionString.AppendFormat("{0},", fTechValue);
                        currentExpressionString.Append("0,0,0");
                    }
                    else
                    {
                        // For #CUSTOM, for example, this writes "#CUSTOM," and then the three read
                        // values separated by commas.
                        currentExpressionString.AppendFormat("{0},", fTechValue);
                        servoGun.Kraftschwellwert.ReadValue(callbackSet);
                        currentExpressionString.Append(",");
                        servoGun.Kraftreduzierung.ReadValue(callbackSet);
                        currentExpressionString.Append(",");
                        servoGun.Prozesszeit.ReadValue(callbackSet);
                    }
                }
            }
            else
                currentExpressionString.Append("#NONE,#OFF,0,0,0");

            return currentExpressionString;
        }

        /// <summary>
        /// Service argument order: common fields, four current-dependent fields, sheet thickness,
        /// thickness tolerance, then the same compensation block as the spot builder, with the same
        /// gun-number range rule.
        /// </summary>
        StringBuilder GetServoGunServiceParams(int gunNo, string movementTypeKrl, WeldProgramCall servoGun, string compType)
        {
            GetServoGunCommonParams(gunNo, movementTypeKrl, servoGun);

            currentExpressionString.Append(",");
            // With current on, this sends FALSE, 0, point and travel type. With current off, it
            // sends TRUE, force, 0, 0. Both branches write four fields and a trailing comma.
            if (servoGun.Strom.SourceString.ToUpper().Equals("EIN"))
            {
                currentExpressionString.Append("FALSE,");
                currentExpressionString.Append("0,");
                servoGun.Punktnummer.ReadValue(callbackSet);
                currentExpressionString.Append(",");
                servoGun.FahrType.ReadValue(callbackSet);
                currentExpressionString.Append(",");
            }
            else
            {
                currentExpressionString.Append("TRUE,");
                servoGun.Kraft.ReadValue(callbackSet);
                currentExpressionString.Append(",");
                currentExpressionString.Append("0,");
                currentExpressionString.Append("0,");
            }

            // Thickness and tolerance are written in both current cases, after the four switched
            // fields.
            servoGun.Blechdicke.ReadValue(callbackSet);
            currentExpressionString.Append(",");
            servoGun.BlechdickenToleranz.ReadValue(callbackSet);
            currentExpressionString.Append(",");

            // This is the same 1 to 6 range and four-field compensation scheme as in
            // GetServoGunSpotParams, so the two blocks must be changed together.
            if (gunNo > 0 && gunNo < 7)
            {
                currentExpressionString.AppendFormat("ServoGun[{0}].CompType,", gunNo);

                if (compType.Equals("#NONE"))
                {
                    currentExpressionString.Append("#OFF,0,0,0");
                }

                if (compType.Equals("#AIR"))
                {
                    currentExpressionString.Append("#OFF,");
                    if (servoGun.Luftausgleich != null && servoGun.Luftausgleich.SourceString.Equals("EIN"))
                    {
                        servoGun.Trigger.ReadValue(callbackSet);
                        currentExpressionString.Append(",");
                        servoGun.Zangenausgleich.ReadValue(callbackSet);
                        currentExpressionString.Append(",");
                        currentExpressionString.Append("0");
                    }
                    else
                        currentExpressionString.Append("0,0,0");
                }

                if (compType.Equals("#EQUALIZING"))
                {
                    string fTechValue = string.Empty;
                    switch (servoGun.Equalizing.ToUpper())
                    {
                        case "AUS":
                            fTechValue = "#AUS";
                            break;
                        case "STARK":
                            fTechValue = "#STRONG";
                            break;
                        case "MITTEL":
                            fTechValue = "#MEDIUM";
                            break;
                        case "SCHWACH":
                            fTechValue = "#WEAK";
                            break;
                        case "INDIVIDUELL":
                            fTechValue = "#CUSTOM";
                            break;
                        default:
                            break;
                    }

                    if (fTechValue.Equals("#AUS"))
                    {
                        fTechValue = "#OFF";
                        currentExpressionString.AppendFormat("{0},", fTechValue);
                        currentExpressionString.Append("0,0,0");
                    }
                    else if (fTechValue.Equals("#STRONG") || fTechValue.Equals("#WEAK") || fTechValue.Equals("#MEDIUM"))
                    {
                        currentExpressionString.AppendFormat("{0},", fTechValue);
                        currentExpressionString.Append("0,0,0");
                    }
                    else
                    {
                        currentExpressionString.AppendFormat("{0},", fTechValue);
                        servoGun.Kraftschwellwert.ReadValue(callbackSet);
                        currentExpressionString.Append(",");
                        servoGun.Kraftreduzierung.ReadValue(callbackSet);
                        currentExpressionString.Append(",");
                        servoGun.Prozesszeit.ReadValue(callbackSet);
                    }
                }

            }
            else
                currentExpressionString.Append("#NONE,#OFF,0,0,0");

            return currentExpressionString;
        }

        /// <summary>
        /// Writes the first four arguments that every builder except couple/decouple starts with.
        /// For example, a LIN parent at point index 5 with gun 2 gives
        /// "&lt;condition&gt;,#SG_LIN,P5,2".
        /// </summary>
        void GetServoGunCommonParams(int gunNo, string movementTypeKrl, WeldProgramCall servoGun)
        {
            // Resetting here is what lets each builder call start from an empty buffer.
            currentExpressionString.Length = 0;

            // The condition comes first and is written through the callback set, so it takes no
            // separating comma.
            servoGun.Condition.ReadValue(callbackSet);

            currentExpressionString.Append(",");
            currentExpressionString.AppendFormat("{0},", movementTypeKrl);
            // The point name comes from the parent fold's current point index, so the parent fold
            // must be set before a servo-gun command is processed.
            currentExpressionString.AppendFormat("P{0},", this.currentParentFold.ActPointIndex);
            currentExpressionString.AppendFormat("{0}", gunNo);
        }

        /// <summary>
        /// Sends a VW_User call to the default or macro handler, based on the module type. Other
        /// module types get a trace error and produce no output. Exceptions are logged with the
        /// statement source.
        /// </summary>
        private void ProcessVW_User(BRAVIDOR.KRC.VW.Design.TreeNode thisStatement)
        {
            try
            {
                KRLFunctionCall vw_User = (KRLFunctionCall)thisStatement;
                // Folge and Up modules attach the user command to the current motion fold.
                if (this.modulType == BelneVel.VWCodeGenerator.Functions.KnownTypes.Folge
                    || this.modulType == BelneVel.VWCodeGenerator.Functions.KnownTypes.Up)
                {
                    this.ProcessDefaultVW_User(vw_User);
                    return;
                }
                // Folgende Funktionen dürfen die vw_users beinhalten
                else if (this.modulType == BelneVel.VWCodeGenerator.Functions.KnownTypes.Makro
                    || this.modulType == BelneVel.VWCodeGenerator.Functions.KnownTypes.MakroSPS
                    || this.modulType == BelneVel.VWCodeGenerator.Functions.KnownTypes.MakroSAW
                    || this.modulType == BelneVel.VWCodeGenerator.Functions.KnownTypes.MakroTrigger
                    || this.modulType == BelneVel.VWCodeGenerator.Functions.KnownTypes.MakroStep
                    || this.modulType == BelneVel.VWCodeGenerator.Functions.KnownTypes.MakroNeustart
                    || this.modulType == BelneVel.VWCodeGenerator.Functions.KnownTypes.MakroSubmit
                    )
                {
                    this.ProzessMakroVW_User(vw_User);
                    return;
                }
                else
                {
                    // The trace message has no placeholders, so the empty argument array adds
                    // nothing to it.
                    System.Diagnostics.Trace.TraceError(string.Format("VWKrlGenerator: Wrong module type for VW_User command", new object[] { }));
                    return;   // no user command in this type of module
                }
            }
            catch (System.Exception ex)
            {
                this.LogText(string.Format("{0}: {1}", this.ErrorClassification(ex), thisStatement.SourceString.Trim()));
            }
        }

        /// <summary>
        /// Builds a macro fold whose body is a single VW_USR_R or VW_USR_S call. It goes into the
        /// step method for MakroStep modules and into the main method for all others.
        /// </summary>
        private void ProzessMakroVW_User(KRLFunctionCall vw_User)
        {
            string functionCall = string.Empty;
            string names = string.Empty;

            // The display text becomes the fold text, and the names from the configuration go into
            // the fold's parameter string.
            string displayText = GetDisplayPara(vw_User, out names);

            KrlVwMakroFoldStatement vwMakroFold = new KrlVwMakroFoldStatement(displayText, "VW_SPS",
               "USER", this.modulType, new string[] { this.GetVW_UserParam(vw_User, names) });

            // This call is made for its effect on currentExpressionString, which the next line
            // reads.
            this.GetFunctionParam(vw_User);
            vwMakroFold.Statements.Add(new KRLSnippetStatement(CreateUserFunction(currentExpressionString.ToString())));

            if (this.modulType == BelneVel.VWCodeGenerator.Functions.KnownTypes.MakroStep)
                this.stepStatement.Statements.Add(vwMakroFold);
            else
                this.mainMethode.Statements.Add(vwMakroFold);
        }

        /// <summary>
        /// The parameter has the same name as the shared buffer field and hides it here. For
        /// example, a MakroSPS module with "1,2" gives "VW_USR_S(#USR_MAKRO_SPS,1,2)".
        /// </summary>
        private string CreateUserFunction(string currentExpressionString)
        {
            // Submit macros take their number from the module name, so they cannot use a fixed
            // template from GetUserFunctionCall.
            if (this.modulType == BelneVel.VWCodeGenerator.Functions.KnownTypes.MakroSubmit)
                return string.Format("VW_USR_S(#USR_MAKRO_SUB{0},{1})", Functions.GetMakroSubmitNumber(this.moduleName), currentExpressionString);
            else
                return string.Format(GetUserFunctionCall(), currentExpressionString);
        }

        /// <summary>
        /// Returns a format template with one {0} slot for the argument list. Plain Makro modules
        /// use VW_USR_R, and the other listed macro kinds use VW_USR_S.
        /// </summary>
        private string GetUserFunctionCall()
        {
            switch (this.modulType)
            {
                case BelneVel.VWCodeGenerator.Functions.KnownTypes.Makro:
                    return "VW_USR_R(#USR_MAKRO,{0})";

                case BelneVel.VWCodeGenerator.Functions.KnownTypes.MakroSAW:
                    return "VW_USR_S(#USR_MAKRO_SAW,{0})";

                case BelneVel.VWCodeGenerator.Functions.KnownTypes.MakroNeustart:
                    return "VW_USR_S(#USR_MAKRO_NEUSTART,{0})";

                case BelneVel.VWCodeGenerator.Functions.KnownTypes.MakroSPS:
                    return "VW_USR_S(#USR_MAKRO_SPS,{0})";

                case BelneVel.VWCodeGenerator.Functions.KnownTypes.MakroStep:
                    return "VW_USR_S(#USR_MAKRO_STEP,{0})";

                case BelneVel.VWCodeGenerator.Functions.KnownTypes.MakroTrigger:
                    return "VW_USR_S(#USR_MAKRO_TRIG,{0})";

                default:
                    // Any module type not listed, such as Folge or Up, gets a placeholder enum
                    // value.
                    return "VW_USR_R(#unspecified ,{0})";
            }
        }

        /// <summary>
        /// Attaches a KrlVwUserFoldStatement to the current parent fold and registers its argument
        /// text with the advance helper.
        /// </summary>
        private void ProcessDefaultVW_User(KRLFunctionCall vw_User)
        {
            string functionCall = string.Empty;
            string names = string.Empty;

            string displayText = GetDisplayPara(vw_User, out names);
            // Fills the shared buffer. Nothing between here and AddUser resets it, so the fold and
            // the helper get the same argument text.
            this.GetFunctionParam(vw_User);

            // The last constructor argument tells the fold whether its parent is an end-spline
            // fold.
            KrlVwUserFoldStatement vwUserFold = new KrlVwUserFoldStatement(displayText, this.currentExpressionString.ToString(),
                this.GetVW_UserParam(vw_User, names), this.currentParentFold.MakeSecondTrigger, this.currentParentFold is KrlVwEndSplFoldStatement);
            currentParentFold.SpsStatements.Add(vwUserFold);

            // The same fold object is kept in both SpsStatements and VwUserStatements.
            currentParentFold.VwUserStatements.Add(vwUserFold);
            this.advHelper.AddUser(currentExpressionString.ToString());
        }

        /// <summary>
        /// Builds the parameter string "names CN=&lt;call number&gt; P1=.. P10=..", with each
        /// operand formatted by Functions.GetVWOperand.
        /// </summary>
        private string GetVW_UserParam(KRLFunctionCall vw_User, string names)
        {
            return string.Format("{0} CN={1} P1={2} P2={3} P3={4} P4={5} P5={6} P6={7} P7={8} P8={9} P9={10} P10={11}",
                names, vw_User.CallNumber,
                Functions.GetVWOperand(vw_User.P1), Functions.GetVWOperand(vw_User.P2),
                Functions.GetVWOperand(vw_User.P3), Functions.GetVWOperand(vw_User.P4),
                Functions.GetVWOperand(vw_User.P5), Functions.GetVWOperand(vw_User.P6),
                Functions.GetVWOperand(vw_User.P7), Functions.GetVWOperand(vw_User.P8),
                Functions.GetVWOperand(vw_User.P9), Functions.GetVWOperand(vw_User.P10));
        }

        /// <summary>
        /// Returns the display text for a user call. If the configuration file reports an error or
        /// the main/sub group is not configured, it falls back to the raw source text and the
        /// call's own Names. Any exception gives the raw source and an empty name.
        /// </summary>
        string GetDisplayPara(KRLFunctionCall vw_User, out string name)
        {
            try
            {
                string functionText = string.Empty;
                name = string.Empty;
                int mainNo = this.GetMainGroupNumber(vw_User);
                int subNo = this.GetSubGroupNumber(vw_User);

                // Both operands are evaluated. The trace below is written only for the file error,
                // not for a missing group.
                if (this.VW_UserIni.FileError | !this.GroupExist(mainNo, subNo))
                {
                    name = vw_User.Names;
                    if (this.VW_UserIni.FileError)
                        System.Diagnostics.Trace.TraceError(
                            string.Format("VW_CodeGenerator: Configuration vw_user file error: {0})", this.actUserConfigType));
                    return vw_User.SourceString.Trim();
                }

                functionText = this.GetParameterText(vw_User, mainNo, subNo, out name);
                return functionText;
            }
            catch
            {
                // The out parameter has to be assigned on the exception path as well, so the name
                // is reset here.
                name = string.Empty;
                return vw_User.SourceString.Trim();
            }
        }

        /// <summary>
        /// Composes "title group P1 .. P10" from the configured group texts and the per-parameter
        /// display strings. It also returns "title.group" as names.
        /// </summary>
        string GetParameterText(KRLFunctionCall vw_User, int mainNo, int subNo, out string names)
        {
            string funcText = string.Empty;
            // If the group name is empty, the text ends with a trailing space, which the
            // empty-parameter skipping and the final Replace partly clean up.
            string firstPart = string.Format("{0} {1}", GetGroupTitle(mainNo), GetGroupName(mainNo, subNo));
            names = string.Format("{0}.{1}", GetGroupTitle(mainNo), GetGroupName(mainNo, subNo)).Trim();
            string p1 = this.AriParamDisplay(vw_User.P1, "P1", mainNo, subNo).Trim();
            string p2 = this.AriParamDisplay(vw_User.P2, "P2", mainNo, subNo).Trim();
            string p3 = this.AriParamDisplay(vw_User.P3, "P3", mainNo, subNo).Trim();
            string p4 = this.AriParamDisplay(vw_User.P4, "P4", mainNo, subNo).Trim();
            string p5 = this.AriParamDisplay(vw_User.P5, "P5", mainNo, subNo).Trim();
            string p6 = this.AriParamDisplay(vw_User.P6, "P6", mainNo, subNo).Trim();
            string p7 = this.AriParamDisplay(vw_User.P7, "P7", mainNo, subNo).Trim();
            string p8 = this.AriParamDisplay(vw_User.P8, "P8", mainNo, subNo).Trim();
            string p9 = this.AriParamDisplay(vw_User.P9, "P9", mainNo, subNo).Trim();
            // P10 goes through BoolParamDisplay, and P1 to P9 go through AriParamDisplay.
            string p10 = this.BoolParamDisplay(vw_User.P10, "P10", mainNo, subNo).Trim();
            // Parameters that display as empty after trimming are left out, together with their
            // separating space.
            funcText = firstPart + (string.IsNullOrEmpty(p1) ? string.Empty : " " + p1) +
                (string.IsNullOrEmpty(p2) ? string.Empty : " " + p2) +
                (string.IsNullOrEmpty(p3) ? string.Empty : " " + p3) +
                (string.IsNullOrEmpty(p4) ? string.Empty : " " + p4) +
                (string.IsNullOrEmpty(p5) ? string.Empty : " " + p5) +
                (string.IsNullOrEmpty(p6) ? string.Empty : " " + p6) +
                (string.IsNullOrEmpty(p7) ? string.Empty : " " + p7) +
                (string.IsNullOrEmpty(p8) ? string.Empty : " " + p8) +
                (string.IsNullOrEmpty(p9) ? string.Empty : " " + p9) +
                (string.IsNullOrEmpty(p10) ? string.Empty : " " + p10);

            // Replace makes a single pass, so a run of three spaces becomes two, not one.
            return funcText.Replace("  ", " ");
        }
    }
}
