/*
 * Holds a parameter's name, tree model and values. ValueDifferent reports any non-string Value as
 * different; otherwise it compares the two strings ordinally.
 */
using BelneVel.Diff.ViewModels.Adapter;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels
{
    public class OtherParametersMergeViewModel
    {
        public object CompareValue { get; set; }
        public string DisplayName { get; set; }
        public TreeModelBase TreeModelBase { get; set; }
        public object Value { get; set; }

        public bool ValueDifferent => !(Value is string originValue) || !string.Equals(originValue, (string)CompareValue);
    }
}
