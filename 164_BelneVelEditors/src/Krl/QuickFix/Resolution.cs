/*
 * One quick-fix option tied to the resolver that offered it and to the analyser result it
 * addresses. It carries a display text, an id and a list of child resolutions that starts empty
 * and is never null. Priority is the only mutable value and defaults to 100 unless the
 * five-argument constructor supplies one.
 */
using System.Collections.Generic;
using BelneVel.Krl2;
using BelneVel.Krl2.Analysers;

namespace BelneVel.Editors.Krl.QuickFix
{
    public class Resolution
    {
        public static int DefaultPriority { get; } = 100;

        public Resolution(IQuickFixResolver owner, string id, AnalyserResult result, string text)
        {
            this.Owner = owner;
            this.Result = result;
            this.Text = text;
            this.Id = id;
            this.ChildResolutions = new List<Resolution>();
            this.Priority = DefaultPriority;
        }

        public Resolution(IQuickFixResolver owner, string id, AnalyserResult result, string text, int priority)
        {
            this.Owner = owner;
            this.Result = result;
            this.Text = text;
            this.Id = id;
            this.ChildResolutions = new List<Resolution>();
            this.Priority = priority;
        }

        public IList<Resolution> ChildResolutions { get; }

        public string Id { get; }

        public IQuickFixResolver Owner { get; }

        public int Priority { get; set; }

        public AnalyserResult Result { get; }

        public string Text { get; }
    }
}
