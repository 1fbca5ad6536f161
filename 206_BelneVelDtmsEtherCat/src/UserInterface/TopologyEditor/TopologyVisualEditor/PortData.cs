/*
 * Holds a topology port's name and its display label as values fixed at construction.
 */
using BelneVel.CoreUtil.Windows;
using JetBrains.Annotations;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
using Northwoods.GoXam.Layout;
using Northwoods.GoXam.Model;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor
{
    public class PortData : NotifyPropertyChanged, IPortData
    {
        public PortData([NotNull] string name, string label)
        {
            Name = name;
            // A null, empty or whitespace label falls back to the name; for example ("X1", " ")
            // gives Label "X1".
            Label = string.IsNullOrWhiteSpace(label) ? name : label;
        }

        /// <summary>
        /// Passes the name as the label, so Label always equals Name here.
        /// </summary>
        public PortData(string name) : this(name, name)
        {
        }

        public string Label { get; }
        public string Name { get; }
    }
}
