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

        /// <summary>The data template of a node without a category.</summary>
        public static readonly DependencyProperty NodeTemplateProperty = DependencyProperty.Register(
            "NodeTemplate", typeof(DataTemplate), typeof(Diagram), new FrameworkPropertyMetadata(null));

        /// <summary>The data template of a link.</summary>
        public static readonly DependencyProperty LinkTemplateProperty = DependencyProperty.Register(
            "LinkTemplate", typeof(DataTemplate), typeof(Diagram), new FrameworkPropertyMetadata(null));

        public event EventHandler<DiagramEventArgs> InitialLayoutCompleted;

        public event EventHandler<DiagramEventArgs> LayoutCompleted;

        public event EventHandler<DiagramEventArgs> LinkReshaped;

        public event EventHandler<DiagramEventArgs> SelectionMoved;

        public DataTemplateDictionary NodeTemplateDictionary
        {
            get { return (DataTemplateDictionary)this.GetValue(NodeTemplateDictionaryProperty); }
            set { this.SetValue(NodeTemplateDictionaryProperty, value); }
        }

        public DataTemplate NodeTemplate
        {
            get { return (DataTemplate)this.GetValue(NodeTemplateProperty); }
            set { this.SetValue(NodeTemplateProperty, value); }
        }

        public DataTemplate LinkTemplate
        {
            get { return (DataTemplate)this.GetValue(LinkTemplateProperty); }
            set { this.SetValue(LinkTemplateProperty, value); }
        }
    }
}
