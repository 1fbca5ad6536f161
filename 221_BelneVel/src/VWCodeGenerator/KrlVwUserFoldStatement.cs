/*
 * Defines a user fold statement that builds, from one parameter string, the calls for the advance,
 * main-run and trigger phases. It does this either in a spline form or in a standard form with two
 * calls per phase.
 */
using System;

using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.VWCodeGenerator
{
    public class KrlVwUserFoldStatement : KrlVwSpsFoldStatement
    {
        public bool SplineVersion { get; set; } = false;

        public readonly KRLStatementCollection AdvanceProcStatement = new KRLStatementCollection();

        public readonly KRLStatementCollection MainRunStatements = new KRLStatementCollection();

        /// <summary>
        /// The parameter array {null, sourceString, "USER"} makes the inherited FoldParameter write
        /// " %P 2:&lt;source&gt;,3:USER" after the command VW_SPS and the variant USER.
        /// </summary>
        public KrlVwUserFoldStatement(string text, string functionParams, string sourceString, bool secondTrigger, bool splineVersion = false)
            : base(text, "VW_SPS", "USER", secondTrigger, new string[] { null, sourceString, "USER" })
        {
            SplineVersion = splineVersion;
            if (splineVersion)
            {
                // The spline form adds one call per phase, with the advance call wrapped in a path
                // trigger at Path=0. Because TriggerStatements is inherited, NeedTrigger becomes
                // true in either form.
                AdvanceProcStatement.Add(new KRLSnippetStatement(String.Format("TRIGGER WHEN Path=0 ONSTART DELAY=0 DO VW_USR_R(#USR_ADV,{0}) PRIO=-1", functionParams)));
                MainRunStatements.Add(new KRLSnippetStatement(String.Format("VW_USR_R(#USR_MAIN,{0})", functionParams)));
                TriggerStatements.Add(new KRLSnippetStatement(String.Format("VW_USR_R(#USR_TRIG,{0})", functionParams)));
            }
            else
            {
                // The standard form adds both VW_USER and VW_USR_R for each phase, in that order.
                AdvanceProcStatement.Add(new KRLSnippetStatement(String.Format("VW_USER(#USR_ADV,{0})", functionParams)));
                AdvanceProcStatement.Add(new KRLSnippetStatement(String.Format("VW_USR_R(#USR_ADV,{0})", functionParams)));
                MainRunStatements.Add(new KRLSnippetStatement(String.Format("VW_USER(#USR_MAIN,{0})", functionParams)));
                MainRunStatements.Add(new KRLSnippetStatement(String.Format("VW_USR_R(#USR_MAIN,{0})", functionParams)));
                TriggerStatements.Add(new KRLSnippetStatement(String.Format("VW_USER(#USR_TRIG,{0})", functionParams)));
                TriggerStatements.Add(new KRLSnippetStatement(String.Format("VW_USR_R(#USR_TRIG,{0})", functionParams)));
            }
        }
    }
}
