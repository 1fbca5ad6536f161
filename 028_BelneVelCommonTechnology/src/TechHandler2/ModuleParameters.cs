/*
 * Keeps module parameters as key/value string pairs and moves them between this collection and a
 * run of data-file variables named LAST_TP_PARAMS, LAST_TP_PARAMS2, LAST_TP_PARAMS3 and so on.
 * LoadFromDat reads each variable's PARAMS[] text as semicolon-separated key=value items.
 * WriteToDat uses ToDat to cut the encoded pairs into chunks and redeclares one variable per chunk
 * in the Module. When built from a Module, the base parser is pointed at the fold whose start line
 * contains the parameters name, and WriteToDat deletes that fold before writing. FileModule must
 * be set before WriteToDat or Clone is used.
 */
namespace BelneVel.Common.Technology.TechHandler2
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    using BelneVel.Common.Technology.TechHandler2.FileWork;
    using BelneVel.Common.Technology.TechHandler2.ParameterParser;

    public class ModuleParameters : FoldParamsParser
    {
        /// <summary>
        /// Matched as a substring of fold start lines. It locates the fold for the base parser and
        /// also finds the fold that WriteToDat deletes.
        /// </summary>
        private const string name = "Moduleparameters";

        private Module file;

        /// <summary>
        /// True only when the instance is built from a Module. In that case WriteToDat first
        /// removes the fold-based parameter block.
        /// </summary>
        private bool wasLegacyInitialised;

        public ModuleParameters()
        {
            this.wasLegacyInitialised = false;
        }

        /// <summary>
        /// GetFoldLineNumber runs before this.file is assigned, so it takes the file as an
        /// argument. It yields 0 when no fold matches.
        /// </summary>
        public ModuleParameters(Module file)
            : base(file, GetFoldLineNumber(file))
        {
            this.file = file;
            this.wasLegacyInitialised = true;
        }

        protected override string ParametersName
        {
            get
            {
                return ModuleParameters.name;
            }
        }

        internal Module FileModule
        {
            get
            {
                return this.file;
            }

            set
            {
                this.file = value;
            }
        }

        internal void LoadFromDat(VariableProvider variables)
        {
            // The first variable has no suffix and later ones are numbered from 2, as in
            // LAST_TP_PARAMS, LAST_TP_PARAMS2. Reading stops at the first name that is not
            // initialized, so a gap ends the loop.
            int counter = 2;
            string varName = "LAST_TP_PARAMS";
            while (variables.IsLocalVariableInitialized(varName))
            {
                string[] rawParameters = variables.GetLocalVariable<string>(varName + ".PARAMS[]").Trim().Trim('"').Split(';');
                foreach (string rawParameter in rawParameters)
                {
                    string[] parts = rawParameter.Split('=');
                    // Items with no '=' are skipped. This covers the empty item after a trailing
                    // ';' and variables that WriteToDat blanked with spaces.
                    if (parts.Length < 2)
                    {
                        continue;
                    }

                    string key = parts[0].Trim().DecodeParameter();
                    string value = parts[1].Trim().DecodeParameter();

                    // The first occurrence wins. A key already present, whether from an earlier
                    // variable or added before loading, keeps its value.
                    if (!this.ContainsKey(key))
                    {
                        this.Add(key, value);
                    }
                }

                // The post-increment gives suffix 2 on the first pass and 3 on the next.
                varName = string.Format("LAST_TP_PARAMS{0}", counter++);
            }
        }

        internal void WriteToDat(VariableProvider variables)
        {
            // Deletes all lines of only the first top-level fold whose start line contains the
            // parameters name.
            if (this.wasLegacyInitialised)
            {
                foreach (FoldModelFold fold in this.file.FoldModel.TopLevelFolds)
                {
                    if (!fold.StartLine.Text.Contains(this.ParametersName))
                    {
                        continue;
                    }

                    this.file.DeleteLines(fold.StartLine.LineNumber, fold.Lines.Count());
                    break;
                }
            }

            // Also runs when the collection is empty but old variables exist, so those variables
            // get blanked. With no pairs and no variables, nothing is written.
            if (this.Count > 0 || variables.IsLocalVariableInitialized("LAST_TP_PARAMS"))
            {
                List<string> linesToWrite = this.ToDat().ToList();

                int lineCounter = 1;
                foreach (string line in linesToWrite)
                {
                    string line1 = line;
                    string number = lineCounter == 1 ? string.Empty : lineCounter.ToString(CultureInfo.InvariantCulture);
                    string varName = string.Format("LAST_TP_PARAMS{0}", number);
                    if (variables.IsLocalVariableInitialized(varName))
                    {
                        string oldDatParamValue = variables.GetLocalVariable<string>(varName + ".PARAMS[]");
                        // A shorter new text is padded with spaces to the old length, so a
                        // redeclared value is never shorter than the one it replaces.
                        // LoadFromDat's trimming removes the padding.
                        if (oldDatParamValue.Length > line1.Length)
                        {
                            line1 = line1.PadRight(oldDatParamValue.Length);
                        }
                    }

                    // Doubled braces emit literal braces, producing for example {PARAMS[] "a=1;
                    // b=2"}.
                    string declaration = string.Format("{{PARAMS[] \"{0}\"}}", line1);

                    this.file.Redeclare(varName, "MODULEPARAM_T", declaration);

                    lineCounter++;
                }

                // Continues numbering after the last written chunk. With 2 chunks it starts at
                // LAST_TP_PARAMS3; with 0 chunks it starts at the unsuffixed name. Each leftover
                // variable is redeclared as spaces of its old length instead of being removed.
                lineCounter = linesToWrite.Count + 1;
                string remainingVarName = string.Format("LAST_TP_PARAMS{0}", lineCounter == 1 ? string.Empty : lineCounter.ToString(CultureInfo.InvariantCulture));
                while (variables.IsLocalVariableInitialized(remainingVarName))
                {
                    string value = variables.GetLocalVariable<string>(remainingVarName + ".PARAMS[]");
                    if (value.Length > 0)
                    {
                        value = new string(' ', value.Length);
                    }

                    string declaration = string.Format("{{PARAMS[] \"{0}\"}}", value);

                    this.file.Redeclare(remainingVarName, "MODULEPARAM_T", declaration);

                    remainingVarName = string.Format("LAST_TP_PARAMS{0}", ++lineCounter);
                }
            }
        }

        /// <summary>
        /// Goes through the Module constructor, so the clone always finds its fold again and is
        /// treated as legacy-initialised, even if this instance was not.
        /// </summary>
        public ModuleParameters Clone()
        {
            ModuleParameters result = new ModuleParameters(this.FileModule);
            foreach (KeyValuePair<string, string> pair in this)
            {
                result.Add(pair.Key, pair.Value);
            }

            return result;
        }

        /// <summary>
        /// Searches all folds, not only top-level ones, and returns 0 when none matches.
        /// </summary>
        private static int GetFoldLineNumber(Module file)
        {
            foreach (var fold in file.FoldModel.Folds)
            {
                if (fold.StartLine.Text.Contains(name))
                {
                    return fold.StartLine.LineNumber;
                }
            }

            return 0;
        }

        /// <summary>
        /// Joins encoded pairs with "; " and starts a new chunk when adding a pair would push the
        /// chunk past 1500 characters; the separator is not counted. For example, a 1400-character
        /// chunk plus a 200-character pair gives 1600, so the 1400-character chunk is yielded and
        /// the pair starts the next one. A single pair longer than 1500 forms its own chunk. An
        /// empty collection yields nothing.
        /// </summary>
        private IEnumerable<string> ToDat()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in this)
            {
                if (sb.Length <= 0)
                {
                    sb.Append(this.GetStringFromPair(pair));
                }
                else
                {
                    var newParameter = this.GetStringFromPair(pair);

                    if (sb.Length + newParameter.Length > 1500)
                    {
                        yield return sb.ToString();
                        sb = new StringBuilder();
                        sb.Append(newParameter);
                    }
                    else
                    {
                        sb.Append("; ");
                        sb.Append(newParameter);
                    }
                }
            }

            if (sb.Length == 0)
            {
                yield break;
            }

            yield return sb.ToString();
        }

        private string GetStringFromPair(KeyValuePair<string, string> pair)
        {
            return string.Format("{0}={1}", pair.Key.EncodeParameter(), pair.Value.EncodeParameter());
        }
    }
}
