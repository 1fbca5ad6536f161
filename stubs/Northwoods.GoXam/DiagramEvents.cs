// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System;
using System.Windows;

namespace Northwoods.GoXam
{
    public partial class Diagram
    {
        /// <summary>The data templates of the nodes by category.</summary>
        public static readonly DependencyProperty NodeTemplateDictionaryProperty = DependencyProperty.Register(
            "NodeTemplateDictionary", typeof(DataTemplateDictionary), typeof(Diagram), new FrameworkPropertyMetadata(null));

        public event EventHandler<DiagramEventArgs> InitialLayoutCompleted;

        public event EventHandler<DiagramEventArgs> LayoutCompleted;

        public event EventHandler<DiagramEventArgs> LinkReshaped;

        public event EventHandler<DiagramEventArgs> SelectionMoved;

        public DataTemplateDictionary NodeTemplateDictionary
        {
            get { return (DataTemplateDictionary)this.GetValue(NodeTemplateDictionaryProperty); }
            set { this.SetValue(NodeTemplateDictionaryProperty, value); }
        }
    }
}
