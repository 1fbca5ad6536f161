/*
 * Defines a macro fold statement that always passes OnlyCollapseMode and "KUKATPVW" to its base.
 * It adds the KrlStatement flag for trigger and step macros, and builds its fold parameter text
 * from the module, command, variant and parameters.
 */
using System.Text;

using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.VWCodeGenerator
{
    public class KrlVwMakroFoldStatement : KRLTechFoldStatement
    {
        public KrlVwMakroFoldStatement(string text, string command, string variant)
            : base(text, FoldAttributes.OnlyCollapseMode, "KUKATPVW", command, variant)
        {
        }

        /// <summary>
        /// Behaves like the three-argument form, then lets SetFoldAttributes widen the attributes
        /// for the given module type.
        /// </summary>
        public KrlVwMakroFoldStatement(string text, string command, string variant, Functions.KnownTypes moduleType)
            : base(text, FoldAttributes.OnlyCollapseMode, "KUKATPVW", command, variant)
        {
            SetFoldAttributes(moduleType);
        }

        public KrlVwMakroFoldStatement(string text, string command, string variant, Functions.KnownTypes moduleType, params string[] parameters)
            : base(text, FoldAttributes.OnlyCollapseMode, "KUKATPVW", command, variant, parameters )
        {
            SetFoldAttributes(moduleType);
        }

        public KrlVwMakroFoldStatement(string text, string command, string variant, params string[] parameters)
            : base(text, FoldAttributes.OnlyCollapseMode, "KUKATPVW", command, variant, parameters)
        {
        }

        /// <summary>
        /// Writes "%M&lt;module&gt; %C&lt;command&gt; %V&lt;variant&gt;", leaving out any part that
        /// is null, and follows it with a %P list.
        /// </summary>
        public override string FoldParameter
        {
            get
            {
                StringBuilder foldParam = new StringBuilder();

                if (Module != null)
                {
                    foldParam.AppendFormat("%M{0}", Module);
                }
                if (Command != null)
                {
                    foldParam.AppendFormat(" %C{0}", Command);
                }
                if (Variant != null)
                {
                    foldParam.AppendFormat(" %V{0}", Variant);
                }
                bool firstParameter = true;
                if (this.parameters.Count > 0)
                {
                    // For the USER variant only the first parameter is used, written as entry 2,
                    // with the variant as entry 3, for example " %P 2:src, 3: USER".
                    if (Variant == "USER")
                    {
                        foldParam.AppendFormat(" %P 2:{0}, ", parameters[0]);
                        foldParam.AppendFormat("3: {0}", Variant);
                    }
                    else
                    {
                        // Entries are numbered by position starting at 1. The first entry is
                        // written even when it is null, while later nulls are skipped but keep
                        // their numbers, so ["a", null, "c"] gives " %P 1:a,3:c".
                        for (int i = 0; i < this.parameters.Count; i++)
                        {
                            if (firstParameter)
                            {
                                foldParam.AppendFormat(" %P {0}:{1}", i + 1, parameters[i]);
                                firstParameter = false;
                            }
                            else
                            {
                                if (parameters[i] != null)
                                {
                                    foldParam.AppendFormat(",{0}:{1}", i + 1, parameters[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no parameters, the fold text stands in as entry 2 and the variant as
                    // entry 3, with COMMENT written as VW_COMMENT.
                    foldParam.AppendFormat(" %P 2:{0}, ", this.Text);
                    foldParam.AppendFormat("3: {0}", Variant == "COMMENT" ? "VW_" + Variant : Variant);
                }

                return foldParam.ToString();
            }
        }

        private void SetFoldAttributes(Functions.KnownTypes moduleType)
        {
            // Any other module type keeps the OnlyCollapseMode attribute set by the base call.
            if (moduleType == Functions.KnownTypes.MakroTrigger ||
                moduleType == Functions.KnownTypes.MakroStep)
            {
                this.FoldAttribute = FoldAttributes.KrlStatement | FoldAttributes.OnlyCollapseMode;
            }
        }
    }
}
