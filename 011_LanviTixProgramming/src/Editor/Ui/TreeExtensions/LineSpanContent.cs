/*
 * Shows a container's line span as the node's value and updates it when the container reports a
 * change to its "LineSpan" property. The monitor subscription made in the constructor is released
 * in DisposeOverride.
 */
using System.ComponentModel;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Tree;

namespace LanviTix.Programming.Editor.Ui.TreeExtensions
{
    internal class LineSpanContent : AdditionalNodeContent
    {
        private readonly TelveVo.Create3D.IPropertyContainer container;
        private readonly PropertyMonitor monitor;

        public LineSpanContent(TelveVo.Create3D.IPropertyContainer container)
        {
            this.container = container;

            monitor = new PropertyMonitor(container);
            monitor.PropertyChanged += OnPropertyChanged;

            Refresh();
        }

        protected override void DisposeOverride()
        {
            monitor.PropertyChanged -= OnPropertyChanged;
            monitor.Dispose();
        }

        private void OnPropertyChanged(object sender, PropertyEventArgs e)
        {
            if (e.Property.Name == "LineSpan")
            {
                Refresh();
            }
        }

        private void Refresh()
        {
            // The call from the constructor fills Value before any change event arrives.
            Value = container.GetLineSpan().ToString();
        }
    }
}
