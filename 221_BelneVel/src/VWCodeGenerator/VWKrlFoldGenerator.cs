/*
 * Renders statement trees held by a VWKrlGenerator into KRL text: a parent fold, a spline block, a
 * single fold, and trigger statements taken from the cases of its trigger switch. Each public
 * method builds its own generator options, a fresh generator from KRLDomProvider and a
 * KRLMemberMethod named after the file, then hands them to private helpers. Before each statement
 * is rendered, reflection writes the options and member into the generator's "options" and
 * "currentMember" fields, and the output is read back from a StringWriter. Any exception makes the
 * public method return false, keeping whatever out values were already assigned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BelneVel.KrcFileLib.Code;
using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.VWCodeGenerator
{
    public class VWKrlFoldGenerator
    {
        private readonly string fileName;
        private readonly VWKrlGenerator krlGenerator;
        public VWKrlFoldGenerator(VWKrlGenerator krlGenerator, string fileName)
        {
            this.fileName = fileName;
            this.krlGenerator = krlGenerator;
        }
        /// <summary>
        /// Fold comes from LastParentFold, while trigger and secondtrigger come from the first and
        /// second case of SpsTrigSwitch. Each out value stays empty when its source is missing, and
        /// the method still returns true.
        /// </summary>
        public bool GenerateFoldKrl(out string fold, out string trigger, out string secondtrigger)
        {
            trigger = string.Empty;
            fold = string.Empty;
            secondtrigger = string.Empty;
            try
            {
                // Generated lines are indented by three spaces per level.
                var genOpt = new KRLGeneratorOptions() { IndentString = "   " };
                var gen = KRLDomProvider.CreateGenerator();
                
                // This member, named after the file, is the context the generator receives as its
                // current member.
                var dummymeth = new KRLMemberMethod(fileName);

                if (krlGenerator.LastParentFold != null)
                {
                    fold = this.GetFold(gen, genOpt, dummymeth);
                }


                if (krlGenerator.SpsTrigSwitch != null &&
                 krlGenerator.SpsTrigSwitch.CaseStatements != null &&
                 krlGenerator.SpsTrigSwitch.CaseStatements.Count > 0 &&
                 krlGenerator.SpsTrigSwitch.CaseStatements[0] != null)
                {
                    var caseSt = krlGenerator.SpsTrigSwitch.CaseStatements[0] as KRLCaseStatement;

                    // If the first case is not a KRLCaseStatement, the method returns true with
                    // only the fold filled in.
                    if (caseSt == null)
                    {
                        return true;
                    }

                    trigger = this.GetTrigger(caseSt, gen, genOpt, dummymeth);

                    // With a single case, secondtrigger stays empty.
                    if (krlGenerator.SpsTrigSwitch.CaseStatements.Count <= 1)
                    {
                        return true;
                    }

                    // A second element of another type gives null here, so GetTrigger throws and
                    // the method returns false.
                    caseSt = krlGenerator.SpsTrigSwitch.CaseStatements[1] as KRLCaseStatement;
                    secondtrigger = this.GetTrigger(caseSt, gen, genOpt, dummymeth);

                }

                return true;
            }
            catch (Exception )
            {
            }

            return false;
        }
        /// <summary>
        /// Yields one trigger string per case, in switch order; OfType leaves out elements that are
        /// not KRLCaseStatement, including nulls.
        /// </summary>
        public bool GenerateSplineFoldKrl(out string splineBlockfold, out List<string> trigger)
        {
            trigger = new List<string>();
            splineBlockfold = string.Empty;

            try
            {
                var genOpt = new KRLGeneratorOptions() { IndentString = "   " };
                var gen = KRLDomProvider.CreateGenerator();

                var dummymeth = new KRLMemberMethod(fileName);

                if (krlGenerator.LastSplineBlockStatement != null)
                {
                    splineBlockfold = this.GetSplineBlock(gen, genOpt, dummymeth);
                }


                if (krlGenerator.SpsTrigSwitch != null &&
                 krlGenerator.SpsTrigSwitch.CaseStatements != null &&
                 krlGenerator.SpsTrigSwitch.CaseStatements.Count > 0 &&
                 krlGenerator.SpsTrigSwitch.CaseStatements[0] != null)
                {
                    foreach (var caseSt in krlGenerator.SpsTrigSwitch.CaseStatements.OfType<KRLCaseStatement>())
                    {
                        if (caseSt != null)
                        {
                            trigger.Add(this.GetTrigger(caseSt, gen, genOpt, dummymeth));
                        }

                    }
                }

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }
        /// <summary>
        /// SingleFoldStatement is rendered without a null check, and any exception from the
        /// generator makes this return false.
        /// </summary>
        public bool GeneratesingleFoldKrl(out string fold)
        {
            fold = string.Empty;
            try
            {
                var genOpt = new KRLGeneratorOptions() { IndentString = "   " };
                var gen = KRLDomProvider.CreateGenerator();

                var dummymeth = new KRLMemberMethod(fileName);

                fold = this.GetSingleFold(gen, genOpt, dummymeth);

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }
        private string GetSingleFold(KRLGenerator gen, KRLGeneratorOptions genOpt, KRLTypeMember currentMember)
        {
            TextWriter tw = this.GetTextWriter();
            InitializeGeneratorField(gen, genOpt, currentMember);
            // Only tw is read back; the writer passed as the second argument is a separate
            // instance whose content is never used.
            gen.GenerateCodeFromStatement(krlGenerator.SingleFoldStatement, this.GetTextWriter(), tw, genOpt);

            return tw.ToString();
        }
        private string GetFold(KRLGenerator gen, KRLGeneratorOptions genOpt, KRLTypeMember currentMember)
        {
            TextWriter tw = this.GetTextWriter();
            InitializeGeneratorField(gen, genOpt, currentMember);
            gen.GenerateCodeFromStatement(krlGenerator.LastParentFold, this.GetTextWriter(), tw, genOpt);

            return tw.ToString();
        }
        /// <summary>
        /// The text of each statement in LastSplineBlockStatement is appended in order with no
        /// separator added, so an empty block gives an empty string.
        /// </summary>
        private string GetSplineBlock(KRLGenerator gen, KRLGeneratorOptions genOpt, KRLTypeMember currentMember)
        {
            var strBuilder = new StringBuilder();
            InitializeGeneratorField(gen, genOpt, currentMember);
            foreach (KRLStatement currentStatement in krlGenerator.LastSplineBlockStatement)
            {
                strBuilder.Append(this.GetFold(currentStatement, gen, genOpt, currentMember));
            }

            return strBuilder.ToString();
        }
        private string GetFold(KRLStatement currentStatement, KRLGenerator gen, KRLGeneratorOptions genOpt, KRLTypeMember currentMember)
        {
            TextWriter tw = this.GetTextWriter();
            InitializeGeneratorField(gen, genOpt, currentMember);
            gen.GenerateCodeFromStatement(currentStatement, this.GetTextWriter(), tw, genOpt);

            return tw.ToString();
        }

        /// <summary>
        /// Each call gives a new StringWriter over its own StringBuilder, so ToString returns only
        /// what was written to that writer.
        /// </summary>
        private TextWriter GetTextWriter()
        {
            var sb = new StringBuilder();
            var textWriter = new StringWriter(sb);

            return textWriter;
        }

        private string GetTrigger(KRLCaseStatement caseSt, KRLGenerator gen, KRLGeneratorOptions genOpt, KRLTypeMember currentMember)
        {
            string trigger = string.Empty;

            // Only the first statement of the case is rendered; a case with no statements throws
            // here, and the calling public method returns false.
            KRLStatement statement = caseSt.Statements[0];

            if (statement != null)
            {
                TextWriter tw = this.GetTextWriter();
                InitializeGeneratorField(gen, genOpt, currentMember);
                gen.GenerateCodeFromStatement(statement, this.GetTextWriter(), tw, genOpt);
                trigger = tw.ToString();
            }

            return trigger;
        }

        /// <summary>
        /// The parameters are typed as object and assigned by reflection; if either field is not
        /// found, that assignment is skipped and the generator keeps its previous value.
        /// </summary>
        private void InitializeGeneratorField(object instance, object generatorOptions, object generatorTypeMember)
        {
            //Generatoroptionen einfügen
            FieldInfo fi = typeof(KRLGenerator).GetField(@"options", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Static);
            if (fi != null)
            {
                fi.SetValue(instance, generatorOptions);
            }

            //Current generator type member
            fi = typeof(KRLGenerator).GetField(@"currentMember", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Static);
            if (fi != null)
            {
                fi.SetValue(instance, generatorTypeMember);
            }
        }
    }
}
