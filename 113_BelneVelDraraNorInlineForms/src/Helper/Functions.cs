namespace BelneVel.DraraNor.InlineForms.Helper
{
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.DraraNor.InlineForms.Configuration;
    using BelneVel.DraraNor.InlineForms.Configuration.Logic;
    using BelneVel.DraraNor.InlineForms.Interfaces;
    using BelneVel.DraraNor.InlineForms.Logic;
    using BelneVel.DraraNor.InlineForms.Logic.Behavior;
    using BelneVel.DraraNor.InlineForms.Parser.Params;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;

    /// <summary>
    /// This class provides several general purpose functions
    /// </summary>
    public class Functions
    {
        /// <summary>
        /// Converts the string to bool. Additionally checks failure.
        /// </summary>
        /// <param name="strValue">The string.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>
        /// Result of conversion. If the string could not be converted
        /// the defaultValue is returned.
        /// </returns>
        public static bool ConvertToBool(string strValue, bool defaultValue)
        {
            bool value;
            if (!bool.TryParse(strValue, out value))
            {
                return defaultValue;
            }

            return value;
        }

        /// <summary>
        /// Converts the string to bool.
        /// </summary>
        /// <param name="strValue">The string.</param>
        /// <returns>
        /// Result of conversion.
        /// </returns>
        public static bool ConvertToBool(string strValue)
        {
            // Unlike the overload with a default, this one throws on null or unparsable text.
            return bool.Parse(strValue);
        }

        /// <summary>
        /// Converts the string to double. Additionally checks failure.
        /// </summary>
        /// <param name="strValue">The string.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>Result of conversion. If the string could not be converted
        /// the defaultValue is returned.</returns>
        public static double ConvertToDouble(string strValue, double defaultValue)
        {
            double value;
            // Invariant culture means '.' is always the decimal separator, so "1,5" fails
            // regardless of the machine's locale.
            if (!double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return defaultValue;
            }

            return value;
        }

        /// <summary>
        /// Converts the string to double.
        /// </summary>
        /// <param name="strValue">The string.</param>
        /// <returns>Result of conversion.</returns>
        public static double ConvertToDouble(string strValue)
        {
            // Uses the same invariant format as the overload with a default, but throws instead of
            // falling back.
            return double.Parse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts the string value to int.
        /// </summary>
        /// <param name="strValue">The string value.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>Returns the converted string value. If the string could not be converted
        /// the defaultValue is returned.</returns>
        public static int ConvertToInt(string strValue, int defaultValue)
        {
            int value;
            // Invariant culture with Integer style allows a leading sign and surrounding white
            // space, but no thousands separators.
            if (!int.TryParse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return defaultValue;
            }

            return value;
        }

        /// <summary>
        /// Converts the string to int.
        /// </summary>
        /// <param name="strValue">The string value.</param>
        /// <returns>Returns the converted string value.</returns>
        public static int ConvertToInt(string strValue)
        {
            // Throws on invalid text or a value outside the int range.
            return int.Parse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts to logic condition.
        /// </summary>
        /// <param name="logicCondition">The logic condition.</param>
        /// <returns>The corresponding logic condition enumeration</returns>
        public static LogicConditions ConvertToLogicCondition(string logicCondition)
        {
            if (string.IsNullOrEmpty(logicCondition))
            {
                return LogicConditions.None;
            }

            // Only the part before the first ';' names the enum member. Later parts are
            // sub-conditions, which are read by MatchesSubCondition.
            string[] splitConditions = logicCondition.Split(';');
            try
            {
                // Enum.Parse is case-sensitive here and also accepts numeric text. An unknown name
                // falls back to None.
                return (LogicConditions)Enum.Parse(typeof(LogicConditions), splitConditions[0]);
            }
            catch (Exception)
            {
                return LogicConditions.None;
            }
        }

        /// <summary>
        /// Converts to logic type.
        /// </summary>
        /// <param name="logicType">Type of the logic.</param>
        /// <returns>The corresponding logic type enumeration</returns>
        public static LogicTypes ConvertToLogicType(string logicType)
        {
            try
            {
                // The name is upper-cased first, so "boasg" parses. A null input throws inside the
                // try and also yields BOASG.
                return (LogicTypes)Enum.Parse(typeof(LogicTypes), logicType.ToUpper());
            }
            catch (Exception)
            {
                // Shouldn't be possible, as the logic type comes from an xml list
                return LogicTypes.BOASG;
            }
        }

        /// <summary>
        /// Converts to movement type.
        /// </summary>
        /// <param name="movementType">Type of the movement.</param>
        /// <returns>The corresponding movement type enumeration</returns>
        public static MovementTypes ConvertToMovementType(string movementType)
        {
            try
            {
                return (MovementTypes)Enum.Parse(typeof(MovementTypes), movementType.ToUpper());
            }
            catch (Exception)
            {
                // Unknown or null movement types fall back to PTP instead of failing.
                return MovementTypes.PTP;
            }
        }

        /// <summary>
        /// Determines whether [is field movement type] [the specified to check].
        /// </summary>
        /// <param name="movementType">Type of the movement.</param>
        /// <returns>
        ///   <c>true</c> if [is field movement type] [the specified to check]; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanConvertToMovementType(string movementType)
        {
            List<string> pathMotionTypesList = new List<string>(Enum.GetNames(typeof(MovementTypes)));
            // This check uses the same upper-casing as ConvertToMovementType, so a true result
            // means that conversion will not use its PTP fallback. A null input throws here.
            return pathMotionTypesList.Contains(movementType.ToUpper());
        }

        /// <summary>
        /// Gets the initialize bool field value.
        /// </summary>
        /// <param name="globalCache">The global cache.</param>
        /// <param name="paramKey">The parameter key.</param>
        /// <param name="ifmparam">The ifmparam.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>
        /// Value to be used to init the current field with.
        /// </returns>
        public static bool GetInitBoolFieldValue(GlobalCache globalCache, string paramKey, InlineFormParameters ifmparam, bool defaultValue)
        {
            // Precedence is form parameter first, then cache, then the passed default. The cached
            // value replaces the default first, so an unparsable parameter falls back to the
            // cached value, not the caller's default.
            if (globalCache.ContainsKey(paramKey))
            {
                defaultValue = globalCache.GetValue<bool>(paramKey);
            }

            if (ifmparam.ContainsKey(paramKey))
            {
                return ConvertToBool(ifmparam[paramKey], defaultValue);
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets the initialize double field value.
        /// </summary>
        /// <param name="globalCache">The global cache.</param>
        /// <param name="paramKey">The parameter key.</param>
        /// <param name="ifmparam">The ifmparam.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>
        /// Value to be used to init the current field with.
        /// </returns>
        public static double GetInitDoubleFieldValue(GlobalCache globalCache, string paramKey, InlineFormParameters ifmparam, double defaultValue)
        {
            // The same precedence applies as for bool. For example, a cache of 2.5 with a
            // parameter of "abc" returns 2.5.
            if (globalCache.ContainsKey(paramKey))
            {
                defaultValue = globalCache.GetValue<double>(paramKey);
            }

            if (ifmparam.ContainsKey(paramKey))
            {
                return ConvertToDouble(ifmparam[paramKey], defaultValue);
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets the initialize integer field value.
        /// </summary>
        /// <param name="globalCache">The global cache.</param>
        /// <param name="paramKey">The parameter key.</param>
        /// <param name="ifmparam">The ifmparam.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>
        /// Value to be used to init the current field with.
        /// </returns>
        public static int GetInitIntegerFieldValue(GlobalCache globalCache, string paramKey, InlineFormParameters ifmparam, int defaultValue)
        {
            // The same precedence applies as for bool. A parameter outside the int range fails to
            // parse and falls back to the cached or default value.
            if (globalCache.ContainsKey(paramKey))
            {
                defaultValue = globalCache.GetValue<int>(paramKey);
            }

            if (ifmparam.ContainsKey(paramKey))
            {
                return ConvertToInt(ifmparam[paramKey], defaultValue);
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets the initialize text field value.
        /// </summary>
        /// <param name="globalCache">The global cache.</param>
        /// <param name="paramKey">The parameter key.</param>
        /// <param name="ifmparam">The ifmparam.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>
        /// Value to be used to init the current field with.
        /// </returns>
        public static string GetInitTextFieldValue(GlobalCache globalCache, string paramKey, InlineFormParameters ifmparam, string defaultValue)
        {
            // Text needs no parsing, so a present parameter always wins, even if it is empty. The
            // cache is read only when the parameter is missing.
            if (ifmparam.ContainsKey(paramKey))
            {
                return ifmparam[paramKey];
            }

            if (globalCache.ContainsKey(paramKey))
            {
                defaultValue = globalCache.GetValue<string>(paramKey);
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets the initialize list field value.
        /// </summary>
        /// <param name="globalCache">The global cache.</param>
        /// <param name="paramKey">The parameter key.</param>
        /// <param name="ilfParameters">The ilf parameters.</param>
        /// <param name="fieldListConfig">The field list configuration.</param>
        /// <returns>
        /// Value to be used to init the current field with.
        /// </returns>
        public static string GetInitListFieldValue(GlobalCache globalCache, string paramKey, InlineFormParameters ilfParameters, FieldList fieldListConfig)
        {
            // Check in params
            if (ilfParameters.ContainsKey(paramKey))
            {
                // check if a key value needs to be converted into a readable value
                string currentValue = ilfParameters[paramKey];
                // A stored parameter pattern is mapped back to its display name. A value that
                // matches no list item is returned unchanged, so unknown values still show up.
                foreach (ListItem listItem in fieldListConfig.ListItem)
                {
                    if (listItem.ToParameterPattern == currentValue)
                    {
                        return listItem.Name;
                    }
                }

                return currentValue;
            }

            if (globalCache.ContainsKey(paramKey))
            {
                return globalCache.GetValue<string>(paramKey);
            }

            // The configured list default is used only when neither the parameters nor the cache
            // hold the key.
            return fieldListConfig.DefaultValue;
        }

        /// <summary>
        /// Gets the instance field.
        /// </summary>
        /// <param name="type">type of instance or static class</param>
        /// <param name="instance">the instance</param>
        /// <param name="fieldName">the field name</param>
        /// <returns>
        /// the field value
        /// </returns>
        public static object GetInstanceField(Type type, object instance, string fieldName)
        {
            // Static fields are included, so callers may pass null as the instance for a static
            // field. A missing field gives null rather than an exception.
            FieldInfo field = type.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            if (field != null)
            {
                return field.GetValue(instance);
            }

            return null;
        }

        /// <summary>
        /// Gets the SPS behavior.
        /// </summary>
        /// <param name="parent">the parent logic</param>
        /// <param name="para">the para string</param>
        /// <returns>the coresponding behavior object</returns>
        public static ISpsBehaviorBase GetSpsBehavior(LogicBase parent, string para)
        {
            // Get best SPS line for given para string
            if (para.ToUpper().Contains("FOLGE") || para.ToUpper().Contains("UP"))
            {
                return new DefaultSpsBehavior(parent);
            }
            else if (para.Contains("Spline"))
            {
                return new SplineSpsBehavior(parent);
            }
            else if (para.ToUpper().Contains("MAKROSTEP"))
            {
                return new MakroStepBehavior(parent);
            }
            else if (para.ToUpper().Contains("MAKRO"))
            {
                return new MakroSpsBehavior(parent);
            }

            return new DefaultSpsBehavior(parent);
        }

        /// <summary>
        /// Determines whether the specified suspect string is combiner.
        /// </summary>
        /// <param name="suspectString">The suspect string.</param>
        /// <returns>
        /// <c>true</c> if the specified suspect string is combiner; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCombiner(string suspectString)
        {
            // These are the single-character operators that join terms. Longer strings, or an
            // operator with spaces around it, return false.
            switch (suspectString)
            {
                case "+":
                case "&":
                case "*":
                case "/":
                case "-": return true;
                default: return false;
            }
        }

        /// <summary>
        /// Matches the sub condition.
        /// </summary>
        /// <param name="logicCondition">The logic condition.</param>
        /// <param name="matchValue">The match value.</param>
        /// <returns>true, if the match value matches a logic sub condition value</returns>
        public static bool MatchesSubCondition(string logicCondition, string matchValue)
        {
            if (!string.IsNullOrEmpty(logicCondition))
            {
                // The first ';'-separated entry is the condition name, and any later entries are
                // the allowed sub-values. For "X;an;ab", only "an" and "ab" are checked.
                var splitConditions = logicCondition.Split(';').ToList();
                if (splitConditions.Count > 1)
                {
                    // Remove condition
                    splitConditions.RemoveAt(0);
                }
                else
                {
                    // With no sub-values listed, "ein" and "aus" are the accepted values. For "X",
                    // a match value of "EIN" gives true.
                    splitConditions.RemoveAt(0);

                    splitConditions.Add("ein");
                    splitConditions.Add("aus");
                }

                foreach (string condition in splitConditions)
                {
                    // Only the match value is lowered, so sub-values written with capitals in the
                    // condition string can never match.
                    if (condition == matchValue.ToLower())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Redeclarations the specified module.
        /// </summary>
        /// <param name="variables">The variables.</param>
        /// <param name="modulePath">The module.</param>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        /// <param name="newValue">The new value.</param>
        /// <exception cref="InvalidOperationException">If redecl could not be performed.</exception>
        public static void Redeclare(VariableProvider variables, string modulePath, string type, string name, string newValue)
        {
            // An existing variable is only given its new value. A declaration is attempted only
            // for names not yet declared in the module.
            if (variables.IsVariableDeclared(modulePath, name))
            {
                // just set the new value if variable already declared
                variables.SetVariable(modulePath, name, newValue);
            }
            else
            {
                // try declaring the variable
                try
                {
                    BelneVel.KrcFileLib.KRCFileInfo fileInfo = new BelneVel.KrcFileLib.KRCFileInfo(modulePath);
                    // The module's current edit mode is passed along with the redeclaration.
                    BelneVel.KrcFileLib.Implementation.KRCSyncEditCommands.OpenCloseRedeclare(fileInfo.KRCInfo.EditMode, modulePath, name, type, newValue);
                }
                catch (BelneVel.KRCModel.KRCException exception)
                {
                    // KRC errors are rewrapped with the variable name and value so the caller sees
                    // which redeclaration failed. Other exception types pass through unchanged.
                    throw new InvalidOperationException("Redecl could not be performed for " + name + " with '" + newValue + "'.", exception);
                }
            }
        }

        /// <summary>
        /// Removes empty lines from the krl.
        /// </summary>
        /// <param name="lines">String containing multiple lines.</param>
        /// <returns>Lines data that do not end with empty lines.</returns>
        public static string RemoveEmptyLines(string lines)
        {
            // Only trailing CR, LF and spaces are removed. Leading blank lines and tabs stay.
            return lines.TrimEnd(new char[] { '\r', '\n', ' ' });
        }

        /// <summary>
        /// Gets the number of lines used for the krl.
        /// </summary>
        /// <param name="krl">The krl used for VWD logic.</param>
        /// <returns>the number of lines</returns>
        public static int GetLinesNumber(string krl)
        {
            // Matching for all kind of newline symbols tacked together.
            string[] result = krl.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            return result.Length;
        }


        /// <summary>
        /// Determines whether the source string contains the specified string.
        /// This method ignores the casing of the string.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="toCheck">To string, which is searched.</param>
        /// <returns>
        /// TRUE if the string is contained
        /// </returns>
        public static bool StringContains(string source, string toCheck)
        {
            // Empty or null on either side gives false. This also means an empty search string is
            // not treated as contained.
            if (string.IsNullOrEmpty(toCheck) || string.IsNullOrEmpty(source))
            {
                return false;
            }

            // The comparison is ordinal and ignores case, so the result does not depend on the
            // current culture.
            return source.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Gets the integer switch point value from param definition <c>$SCHALTPKT:1</c>.
        /// </summary>
        /// <param name="paramsValue">The $Params value.</param>
        /// <returns>The value of the switch point.</returns>
        public static int GetSwitchPointValueFromParams(string paramsValue)
        {
            int res = 0;
            // The match is case-sensitive on "Schaltpkt". The number may be negative and may have
            // spaces after the colon, so "Schaltpkt: -5" gives -5.
            Regex re = new Regex(@".*?Schaltpkt:\s*(\-?\d+)\s*.*?");
            if (paramsValue != null)
            {
                // If nothing matches, the group is empty and TryParse leaves res at 0. Overflowing
                // digits also give 0. A null input gives 0 as well.
                int.TryParse(re.Match(paramsValue).Groups[1].Value, out res);
            }

            return res;
        }

        /// <summary>
        /// Returns the set InsertMode. If the LANDALIA.DraraNor.InlineForms is not installed
        /// or does not have a set value, insert mode is returned.
        /// </summary>
        /// <returns>True for insert mode, false if the set value is 0.</returns>
        public static bool ReadBlockInsertMode()
        {
            // The key is read from the current user's hive, so the setting can differ per Windows
            // user.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\BelneVel GmbH\HMI\PlugIns\VWLogicServices");

            // default is INSERT mode if no key exists.
            return (key != null) ? (int)key.GetValue("InsertWithSPS", 1) != 0 : true;
        }

        /// <summary>
        /// Resolves a provider variante to its command translation key.
        /// </summary>
        /// <param name="providerVariant">The provider variant.</param>
        /// <returns>
        /// The provider command.
        /// </returns>
        /// <remarks>
        /// This must not be translated because its a XML file we cannot translate.
        /// </remarks>
        public static string GetTranslationKeyOfInlineForm(string providerVariant)
        {
            // The variant is compared after upper-casing, so "makro" works. Unknown variants give
            // an empty key, and a null variant throws.
            switch (providerVariant.ToUpper())
            {
                case "MAKRO": return "VwInlineForms#CmdVWSpsMAKRO";
                case "UP": return "VwInlineForms#CmdVWSpsUP";
                case "ZASG": return "VwInlineForms#CmdVWSpsZange";
                case "CYCUP": return "VwInlineForms#CmdVWSpsCycup";
                case "SERVOGUN": return "VwInlineForms#CmdVWSpsServoGun";
                case "BOASG": return "VwInlineForms#CmdVWSpsBoasg";
                case "ARIASG": return "VwInlineForms#CmdVWSpsAriasg";
                case "TASG": return "VwInlineForms#CmdVWSpsTASG";
                case "TSTOP": return "VwInlineForms#CmdVWSpsTSTOP";
                case "BOCMP": return "VwInlineForms#CmdVWSpsBocmp";
                case "PULS": return "VwInlineForms#CmdVWSpsPuls";
                case "IBGN": return "VwInlineForms#CmdVWSpsIbgn";
                case "FB": return "VwInlineForms#CmdVWSpsFb";
                case "WBOASG": return "VwInlineForms#CmdVWSpsWBoasg";
                case "WTASG": return "VwInlineForms#CmdVWSpsWtasg";
                case "IBG": return "VwInlineForms#CmdVWSpsIBG";
                case "VERR": return "VwInlineForms#CmdVWSpsVERR";
                case "FBPSPS": return "VwInlineForms#CmdVWSpsFBPSPS";
                case "ANAKONST": return "VwInlineForms#CmdVWSpsAnakonst";
                case "ANAVPROP": return "VwInlineForms#CmdVWSpsANAVPROP";
                case "ANAKST_P": return "VwInlineForms#CmdVWSpsANAKST_P";
                case "BINVPROP": return "VwInlineForms#CmdVWSpsBINVPROP";
                case "WEAV": return "VwInlineForms#CmdVWSpsWeav";
                case "BSBO": return "VwInlineForms#CmdVWSpsBsbo";
                case "BSARI": return "VwInlineForms#CmdVWSpsBsari";
                case "USER": return "VwInlineForms#CmdVWUser";
                case "COMMENT": return "VwInlineForms#CmdVWComment";
                case "JUMP": return "VwInlineForms#CmdVWSpsJump";
                case "LABEL": return "VwInlineForms#CmdVWSpsLabel";
                case "POSCMP": return "VwInlineForms#CmdVWSpsPosFlag";
                case "ST_CON": return "VwInlineForms#CmdVWSpsStepCon";
                // ST_NR maps to a key without the Sps prefix, unlike most entries here.
                case "ST_NR": return "VwInlineForms#CmdNewVWStep";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Determines whether the current cursor position is in krl part representing inline form.
        /// I.e. lines of inline form are selected or the position of the cursor is at one
        /// of the inline form code lines.
        /// </summary>
        /// <param name="krlModule">The KRL text wrapper instance.</param>
        /// <param name="cursorPosition">The cursor position.</param>
        /// <returns>True if the cursor or selection is in inline form.</returns>
        public static bool IsCursorOnChildPosition(BelneVel.Common.Technology.TechHandler2.FileWork.Module krlModule, int cursorPosition)
        {
            foreach (var topLevelFold in krlModule.FoldModel.TopLevelFolds)
            {
                // Both bounds are strict, so a cursor on a fold's first or last line does not
                // count as inside that fold.
                if (cursorPosition > topLevelFold.StartLine.LineNumber && cursorPosition < topLevelFold.EndLine.LineNumber)
                {
                    return true;
                }

                // This early exit relies on the top-level folds being ordered by start line. Once
                // a fold starts after the cursor, no later fold can contain it.
                if (cursorPosition < topLevelFold.StartLine.LineNumber)
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the selected parameter list. If a selection span is given all ILF lines
        /// in this selection are collected. Otherwise the current parameters are taken.
        /// </summary>
        /// <param name="module">The module, where Params are collected from</param>
        /// <returns>Returns a list of params</returns>
        public static List<InlineFormParameters> GetSelectedLineList(BelneVel.Common.Technology.TechHandler2.FileWork.Module module)
        {
            List<InlineFormParameters> result = new List<InlineFormParameters>();
            // With a selection, every line from the start line to the end line, both included, is
            // parsed. Lines that yield no parameters are skipped, so the result can be empty.
            if (module.SelectionSpan.HasContent)
            {
                for (int lineNr = module.SelectionSpan.StartLine; lineNr <= module.SelectionSpan.EndLine; lineNr++)
                {
                    FoldParams ilfParams = new FoldParams();
                    ilfParams.ParseCurrentLine(module.GetLine(lineNr));

                    if (ilfParams.Count > 0)
                    {
                        result.Add(ilfParams);
                    }
                }
            }
            else
            {
                FoldParams parseParams = new FoldParams();
                // Without a selection, the line read is the one the cursor was on when the form
                // opened, not necessarily the current line.
                parseParams.ParseCurrentLine(module.GetLine(module.LineCursorWasOnOpening));

                if (parseParams.Count > 0)
                {
                    result.Add(parseParams);
                }
            }

            return result;
        }

        /// <summary>
        /// Contains the same like string.contains() but when a other bool is set for "ignorncurrentculture"
        /// </summary>
        /// <param name="search">The string in wich we should search</param>
        /// <param name="listOfstr">We check if one of these entry match to sting:search</param>
        /// <returns>True if any entry match OTHERWIS FALSE</returns>
        public static bool ContainsParamsString(string search, params string[] listOfstr)
        {
            foreach (var item in listOfstr)
            {
                // The comparison uses the current culture and ignores case. A null entry in the
                // list throws.
                if (item.Equals(search, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns if the current part of krl-code should be completly replaced by motion-command-data
        /// (so it is a single-spline-fold)
        /// </summary>
        /// <param name="currentFold">The current part of krl-code of corresponding fold</param>
        /// <returns>True if the current fold is a single-spline-fold</returns>
        public static bool IsCurrentFoldSingleSplineFold(string currentFold)
        {
            // Each marker only counts at an index above 0, so a fold text that starts with the
            // marker is not treated as a single-spline fold. The search ignores case, and null
            // gives false.
            return currentFold != null && (currentFold.IndexOf("%VSPTP", StringComparison.InvariantCultureIgnoreCase) > 0 || currentFold.IndexOf("%VSLIN", StringComparison.InvariantCultureIgnoreCase) > 0 || currentFold.IndexOf("%VSCIR", StringComparison.InvariantCultureIgnoreCase) > 0);
        }

        /// <summary>
        /// Returns true if the movement type is a single-spline-type
        /// and the provider command contains move8
        /// </summary>
        /// <param name="movementType">Current movement type</param>
        /// <param name="providerCommand">The provider command</param>
        /// <returns>true if movement type includes "S" (... is single-spline ptp, lin or cir) and provider command is "move8"</returns>
        public static bool IsSingleSplineVariant(MovementTypes movementType, string providerCommand)
        {
            // "move8" may appear anywhere in the command, in any case. A null command throws.
            int providerCommandIndexOfMove8 = providerCommand.IndexOf("move8", StringComparison.InvariantCultureIgnoreCase);
            return (providerCommandIndexOfMove8 >= 0 && (movementType == MovementTypes.SPTP || movementType == MovementTypes.SLIN || movementType == MovementTypes.SCIR));
        }

        /// <summary>
        /// Returns true if it is possible to change the variante and the ILF.ProviderVariant was changed
        /// </summary>
        /// <param name="ilf">The InlineFormProviderBase where ProviderVariant should be changed</param>
        /// <param name="newValue">The variante which should be set</param>
        /// <returns>true if ILF.ProviderVariant was changed successfully</returns>
        public static bool SetVariant(InlineFormProviderBase ilf, string newValue)
        {
            try
            {
                Type type = ilf.GetType();
                // If the property does not exist, nothing is set and true is still returned. False
                // comes only from exceptions, such as a setter that is missing or that throws.
                type.GetProperty("ProviderVariant")?.SetValue(ilf, newValue);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true if it is possible to change the command and the ILF.ProviderCommand was changed
        /// </summary>
        /// <param name="ilf">The InlineFormProviderBase where ProviderCommand should be changed</param>
        /// <param name="newValue">The command which should be set</param>
        /// <returns>true if ILF.ProviderComand was chagned successfully</returns>
        public static bool SetCommand(InlineFormProviderBase ilf, string newValue)
        {
            try
            {
                Type type = ilf.GetType();
                // As with SetVariant, a missing property still returns true. Only a failing set
                // gives false.
                type.GetProperty("ProviderCommand")?.SetValue(ilf, newValue);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
