/*
 * Code-behind for the brake test property editor, which sets the hosting editor's caption once the
 * view is loaded.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Caliburn.Micro;
using LanviTix.BrakeTest.Properties;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.CoreUtil.Windows;
using TelveVo.UX.Shared;

namespace LanviTix.BrakeTest.Views
{
    public partial class BrakeTestPropertyEditorView
    {
        public BrakeTestPropertyEditorView()
        {
            InitializeComponent();

            // Runs on Loaded because Parent is available only after the view is placed in the
            // tree; the parent's DataContext must implement IHaveDisplayName, or the cast throws.
            Loaded += (sender, args) => ((IHaveDisplayName)this.Parent.GetProperty<IComponentEditorExViewModel>("DataContext")).DisplayName = Properties.Resources.BrakeTestConfiguration;
        }
    }
}
