using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.Common.Technology.TechHandler2.ParameterParser;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Helper;

namespace BelneVel.DraraNor.InlineForms.Parser.Params
{
    /// <summary>
    /// Parameter set read from one fold header line. Keys include line, fold, attrib, module,
    /// command, variant, the numbered %P entries, point data, and
    /// IlfProvider/IlfCommand/IlfVariant.
    /// </summary>
    public class FoldParams : InlineFormParameters, IParamsParser
    {
        public static readonly Regex EndFoldRegEx = new Regex(@"^\s*;\s*ENDFOLD\s*", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        public static readonly Regex StartFoldRegEx = new Regex(@"^\s*;\s*FOLD\s*", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// The branches are tried in order. The first needs %M, %C, %V, %P and a trailing point
        /// data block; the second needs the same without point data; the third has no %P; the
        /// fourth allows an empty command and variant (comment folds). Only the branch that matches
        /// fills its groups, so params, point1, mpara and point2 can be missing.
        /// </summary>
        private static readonly Regex FoldRegEx = new Regex(
            @"^(" +
                @"\s*;\s*FOLD\s+(?<fold>[^;]*)" + // Name des Folds z.B. ";FOLD P4 CONT Vel=2 m/s CPTP P4 Tool[2] Base[0];" wird zu P4 CONT Vel=2 m/s CPTP P4 Tool[2] Base[0]
                @";\s*%\s*" +
                @"\{(?<attrib>\w+)\}\s*" + // {PE|PLC} => Fold-Attribut
                @"%M(?<module>\w+)" + // M=Modul => MMOVE" , "C=Command => CMOVE", "V=Variante => VCIR"
                @"\s*,{0,1}\s*" + // (optionales) Komma zur Trennung der Parameterbereiche
                @"%C(?<command>\w+)" + // M=Modul => MMOVE" , "C=Command => CMOVE", "V=Variante => VCIR"
                @"\s*,{0,1}\s*" + // (optionales) Komma zur Trennung der Parameterbereiche
                @"%V(?<variant>\w+)" + // M=Modul => MMOVE" , "C=Command => CMOVE", "V=Variante => VCIR"
                @"\s*,{0,1}\s*" + // (optionales) Komma zur Trennung der Parameterbereiche
                @"%P(?<params>.+)" + // P=Parameter => 1:Bezeichner, 2: Werte?, 3:un
                @"("+ // Beginn der Kombination: Zeichenfolge/Maskenarameter/Zeichenfolge (Teil 2)
                @"(\#\*\#\*-POINTDATABEGIN-\*\#\*\#)" + // "#*#*-POINTDATABEGIN-*#*#" --> Beginn Punktkoordinaten
                // Koordinaten Punkt 1
                @"(DECL\s*E6POS\s*P\d+\s*=\s*(?<point1>.+)\s*)" + // DECL E6POS P<Zahl> = { X .... } --> Punktkoordinaten des Orginalpunktes
                // MPARA
                @"(\#\*\#DECL\s*VW_(M|S)PARA_TYP\s*P\d+_(S|B)*D\s*=\s*(?<mpara>.+)\s*)" + // #*#DECL VW_SPARA_TYP P<Zahl> = { ... } --> MPARA Daten
                @"(\#\*\#DECL\s*E6POS\s*P\d+\s*=\s*(?<point2>.+)\s*)" + // #*# DECL E6POS P<Zahl> = { X .... } --> Punktkoordinaten vom KRL-Punkt
                @"(\#\*\#\*-POINTDATAEND-\*\#\*\#)" + // "#*#*-POINTDATAEND-*#*#" --> Ende Punktkoordinaten
                      @"|(\#\*\#\*-POINTDATABEGIN-\*\#\*\#)" + // "#*#*-POINTDATABEGIN-*#*#" --> Beginn Punktkoordinaten
                // Koordinaten Punkt 1
                @"(DECL\s*E6POS\s*P\d+\s*=\s*(?<point1>.+)\s*)" + // DECL E6POS P<Zahl> = { X .... } --> Punktkoordinaten des Orginalpunktes
                // MPARA
                @"(\#\*\#DECL\s*VW_(M|S)PARA_TYP\s*P\d+_(S|B)*D\s*=\s*(?<mpara>.+)\s*)" + // #*#DECL VW_SPARA_TYP P<Zahl> = { ... } --> MPARA Daten
                @"(\#\*\#\*-POINTDATAEND-\*\#\*\#)" + // "#*#*-POINTDATAEND-*#*#" --> Ende Punktkoordinaten
                @")" + // Ende der Kombination: Zeichenfolge/Maskenarameter/Zeichenfolge (Teil 2)
            @")" + 
            @"|^(" +
                @"\s*;\s*FOLD\s+(?<fold>[^;]*)" + // Name des Folds z.B. ";FOLD P4 CONT Vel=2 m/s CPTP P4 Tool[2] Base[0];" wird zu P4 CONT Vel=2 m/s CPTP P4 Tool[2] Base[0]
                @";\s*%\s*" +
                @"\{(?<attrib>\w+)\}\s*" + // {PE|PLC} => Fold-Attribut
                @"%M(?<module>\w+)" + // M=Modul => MMOVE" , "C=Command => CMOVE", "V=Variante => VCIR"
                @"\s*,{0,1}\s*" + // (optionales) Komma zur Trennung der Parameterbereiche
                @"%C(?<command>\w+)" + // M=Modul => MMOVE" , "C=Command => CMOVE", "V=Variante => VCIR"
                @"\s*,{0,1}\s*" + // (optionales) Komma zur Trennung der Parameterbereiche
                @"%V(?<variant>\w+)" + // M=Modul => MMOVE" , "C=Command => CMOVE", "V=Variante => VCIR"
                @"\s*,{0,1}\s*" + // (optionales) Komma zur Trennung der Parameterbereiche
                @"%P(?<params>.+)" + // P=Parameter => 1:Bezeichner, 2: Werte?, 3:unbekannt
            @")" +
            @"|^(" +
                @"\s*;\s*FOLD\s+(?<fold>[^;]*)" + // Name des Folds z.B. ";FOLD P4 CONT Vel=2 m/s CPTP P4 Tool[2] Base[0];" wird zu P4 CONT Vel=2 m/s CPTP P4 Tool[2] Base[0]
                @";\s*%\s*" +
                @"\{(?<attrib>\w+)\}\s*" + // {PE|PLC} => Fold-Attribut
                @"%M(?<module>\w+)" + // M=Modul
                @"\s*,{0,1}\s*" + // (optionales) Komma zur Trennung der Parameterbereiche
                @"%*C(?<command>\w+)" + // M=Modul
                @"\s*,{0,1}\s*" + // (optionales) Komma zur Trennung der Parameterbereiche
                @"%*V(?<variant>\w+)" + // M=Modul
                @"\s*" + 
            @")" +
            @"|^(" +
                @"\s*;\s*FOLD\s+(?<fold>[^;]*)" + // Name des Folds
                @";\s*%\s*" +
                @"\{(?<attrib>\w+)\}\s*" + // {PE|PLC} => Fold-Attribut
                @"%M(?<module>\w+)" + // M=Modul
                @"\s*,{0,1}\s*" + // (optionales) Komma zur Trennung der Parameterbereiche
                @"%*C*(?<command>\s*)" + // Kommentar, ggf. ohne Command
                @"\s*,{0,1}\s*" + // (optionales) Komma zur Trennung der Parameterbereiche
                @"%*V*(?<variant>\s*)" + // Kommentar, ggf. ohne Variant
                @"\s*" +
            @")"
            , RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Splits a %P string into "number:value" items. A comma ends an item only when the next
        /// "digits:" follows it, so values may contain commas. For example "2:A,B,3:C" gives
        /// "2:A,B" and "3:C".
        /// </summary>
        private static readonly Regex ParamsRegEx = new Regex(
            @"^\s*(?:(\s*[0-9]+\:.*?)(?:,(?=\s*[0-9]+\:)|(?:\s*$)))+", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        public FoldParams()
        {
            // -1 means no line in a module has been parsed yet; Parse(string) leaves it unchanged.
            this.StartLine = -1;
            this.ParameterFoldIsParent = true;
        }

        public void Parse(Module file, int currentLineNumber)
        {
            this.Clear();

            // The line is trimmed before matching. This has no effect on the patterns, which allow
            // leading whitespace anyway.
            var line = file.GetLine(currentLineNumber).Trim();
            this.StartLine = currentLineNumber;
            this.ParseCurrentLine(line);
        }

        public void Parse(ICodeRead file, int currentLineNumber)
        {
            this.Clear();

            var line = file.GetLine(currentLineNumber).Trim();
            this.StartLine = currentLineNumber;
            this.ParseCurrentLine(line);
        }

        public void Parse(string foldText)
        {
            // StartLine is not touched here, so it keeps the value from an earlier parse.
            this.ParseCurrentLine(foldText);
        }

        internal static bool IsFoldEnd(string currentLine)
        {
            return EndFoldRegEx.Match(currentLine).Success;
        }

        internal static bool IsFoldLineWithParams(string currentLine)
        {
            Match foldMatch = FoldRegEx.Match(currentLine);
            // Only the first two branches set "params", so this is true only for headers that have
            // a %P part.
            if (foldMatch.Success && foldMatch.Groups["params"].Success)
            {
                return true;
            }

            return false;
        }

        internal static bool IsFoldStart(string currentLine)
        {
            return StartFoldRegEx.Match(currentLine).Success;
        }

        // Folds können geschachtelte auftreten, daher muss innerhalb einer Schleife
        // auch die Kinderfunktionalität bedacht werden.
        internal int GetLineNumberOfStartFold(int currentLineNumber, ICodeRead file)
        {
            // Begins at depth 1 for the fold that contains the current line. Each ENDFOLD seen on
            // the way up adds a nested level, and each FOLD removes one.
            var foldDepth = 1;

            currentLineNumber--;

            // Beginn des aktuellen Folds suchen 
            while (currentLineNumber >= 0 && foldDepth > 0)
            {
                var lineText = file.GetLine(currentLineNumber);

                // ENDFOLD is tested first. The two patterns do not overlap, because "FOLD" cannot
                // match after ";END".
                if (FoldParams.IsFoldEnd(lineText))
                {
                    foldDepth++;
                }
                else if (FoldParams.IsFoldStart(lineText))
                {
                    foldDepth--;
                }

                currentLineNumber--;
            }

            // The loop steps past the matching FOLD line, so this undoes that last decrement. If
            // no start is found, the result is 0.
            return ++currentLineNumber;
        }

        internal void ParseCurrentLine(string currentLine)
        {
            // Clears on every call, so keys left over from an earlier line never mix with this
            // one.
            this.Clear();

            if (string.IsNullOrEmpty(currentLine))
            {
                return;
            }

            // Operation block markers bypass fold parsing entirely and get only a provider and the
            // raw line.
            if (this.TryGetBlockProvider(currentLine))
            {
                return;
            }

            Match foldMatch = FoldRegEx.Match(currentLine);

            // Lines that are not fold headers leave the set empty.
            if (!foldMatch.Groups["fold"].Success)
            {
                return;
            }

            this.TryAddParameter("line", currentLine);
            this.TryAddParameter(foldMatch, "fold", "fold");
            this.TryAddParameter(foldMatch, "attrib", "attrib");
            this.TryAddParameter(foldMatch, "module", "module");
            this.TryAddParameter(foldMatch, "command", "command");
            this.TryAddParameter(foldMatch, "variant", "variant");

            // Must run after command and variant are added and before params. Otherwise a numbered
            // param cannot collide with the Ilf keys or with a provider chosen too late.
            this.TryGetProviderName();

            this.TryAddParameter(foldMatch, "params", "params");
            // Any "number:value" pair whose key is already present is dropped, so fixed keys win.
            if (this.ContainsKey("params") && !string.IsNullOrEmpty(this["params"]))
            {
                this.ParseFoldParams(this["params"]);
            }

            this.TryAddParameter(foldMatch, "point1", "point1");
            this.TryAddParameter(foldMatch, "mpara", "mpara");
            this.TryAddParameter(foldMatch, "point2", "point2");
        }

        internal void ParseFoldParams(string parameter)
        {
            // 2:Wert1,3: Wert2
            foreach (Match paramMatch in ParamsRegEx.Matches(parameter))
            {
                foreach (Capture capture in paramMatch.Groups["1"].Captures)
                {
                    // Splits on the first colon only, so a value such as a time "12:30" stays
                    // whole. ParamsRegEx guarantees a colon, so index 1 exists.
                    string[] parameterTokens = capture.Value.Trim().Split(new[] { ':' }, 2);

                    string paramName = parameterTokens[0].Trim();
                    string paramValue = parameterTokens[1].Trim();

                    if (!this.ContainsKey(paramName))
                    {
                        this.Add(paramName, paramValue);
                    }
                }
            }
        }

        private bool IsProviderAllowed(string providerName)
        {
            // Allow list of provider names. IlfProvider is only set when the built name is one of
            // these.
            var allowedProviders = new List<string>
                       {
                            // VW Technologie richtig gefunden
                            "draranor.vw_com.comment",
                            // für VW_SPS, welches als Block angezeigt wird
                            "draranor." + "VW_SPS".ToLower(CultureInfo.InvariantCulture),
                            // VW Technologie richtig gefunden 
                            "draranor.move8",
                            "draranor.suchen8",
                            // VW Technologie richtig gefunden 
                            "draranor.splineblock",
                            "draranor.spline",
                            "draranor.endspline",
                            // Control Fold
                            "draranor.control",
                            // Levelcontrol Folds
                            "draranor.step.st_nr",
                            // Globale Fold - EFC Bedienung 05.07.2018
                            "draranor.global.constantcomment"
                        };

            // Lowercases with the current culture, while the entries above are in lowercase form.
            return allowedProviders.Contains(providerName.ToLower());
        }

        private void TryAddParameter(Match match, string paramName, string groupName)
        {
            // All fold keys are stored lowercase; the Ilf* keys are the exception.
            paramName = paramName.ToLower();
            if (match.Groups[groupName].Success)
            {
                string variableValue = match.Groups[groupName].Value.Trim();

                this.TryAddParameter(paramName, variableValue);
            }
        }

        private void TryAddParameter(string paramName, string param)
        {
            if (!this.ContainsKey(paramName))
            {
                // First write wins, and null is stored as an empty string.
                this.Add(paramName, string.IsNullOrEmpty(param) ? string.Empty : param);
            }
        }

        private bool TryGetBlockProvider(string currentLine)
        {
            // The line is a block marker if it contains either marker anywhere, ignoring case.
            if (currentLine.IndexOf("*-OPERATIONBEGIN-*", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                currentLine.IndexOf("*-OPERATIONEND-*", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                this.Add("IlfProvider", "Draranor.BlockProvider");

                // The set was just cleared, so command and variant are absent here and these
                // branches do nothing in this path.
                if (this.ContainsKey("command"))
                {
                    this.AddOrChange("IlfCommand", "BlockProvider");
                }

                if (this.ContainsKey("variant"))
                {
                    this.AddOrChange("IlfVariant", "BlockProvider");
                }

                this.TryAddParameter("line", currentLine);

                return true;
            }
            return false;
        }

        private void TryGetProviderName()
        {
            var provider = string.Empty;

            if (this.ContainsKey("command"))
            {
                // These commands map to a two-part provider name without the variant. Any other
                // command uses draranor.command.variant, and only when a variant exists.
                if (this["command"].ToLower() == "move8" ||
                    this["command"].ToLower() == "suchen8" ||
                    this["command"].ToLower() == "VW_SPS".ToLower() ||
                    this["command"].ToLower() == "control" ||
                    // !!! Folds ohne Variant + subProvider
                    this["command"].ToLower() ==  "splineblock" ||
                    this["command"].ToLower() == "spline" ||
                    this["command"].ToLower() == "endspline")
                {
                    provider = string.Format("{0}.{1}", "draranor", this["command"].ToLower());
                }
                else
                {
                    if (this.ContainsKey("variant"))
                    {
                        provider = string.Format("{0}.{1}.{2}", "draranor", this["command"].ToLower(), this["variant"].ToLower());
                    }
                }
            }

            // Globale Fold - Bedienung 05.07.2018
            if (this.ContainsKey("command") && this.ContainsKey("variant"))
            {
                // An empty command and variant (the fourth regex branch) or USER/EXPERT both
                // override the name built above with the global comment provider. The USER/EXPERT
                // comparison is case-sensitive.
                if ((this["command"] == string.Empty && this["variant"] == string.Empty) ||
                    (this["command"] == "USER" && this["variant"] == "EXPERT"))
                {
                    provider = "draranor.global.constantcomment";
                }
            }

            // An unknown or empty provider name adds no Ilf keys at all.
            if (this.IsProviderAllowed(provider))
            {
                // Subprovider
                if (provider.StartsWith("draranor.VW_SPS", StringComparison.InvariantCultureIgnoreCase) &&
                    this.ContainsKey("variant") &&
                    this["variant"].StartsWith("USER", StringComparison.InvariantCultureIgnoreCase)
                   )
                {
                    provider = provider + "." + this["variant"].ToLower();
                }

                // Add, not AddOrChange, is used here. ParseCurrentLine clears the set first, and
                // TryGetBlockProvider returns before this point, so the key is not yet present.
                this.Add("IlfProvider", provider);

                if (this.ContainsKey("command"))
                {
                    this.AddOrChange("IlfCommand", this["command"].ToLower());
                }

                if (this.ContainsKey("variant"))
                {
                    this.AddOrChange("IlfVariant", this["variant"].ToLower());
                }
            }
        }
    }
}
