/*
 * Attribute that carries a list of analyser ids. The parameterless form leaves Ids null rather
 * than empty.
 */
using System;


namespace BelneVel.Editors.Krl.QuickFix
{
    public class AnalyserIdAttribute : Attribute
    {
        public AnalyserIdAttribute()
        {
            this.Ids = null;
        }

        public AnalyserIdAttribute(params string[] ids)
        {
            this.Ids = ids;
        }

        public string[] Ids { get; private set; }

    }
}
