/*
 * Hosts a robot program editor for one robot executor as a templated WPF control. The constructor
 * takes the context's active executor, shows the robot component's name and builds the main editor
 * visual through the editor environment; OnApplyTemplate places that visual in the "mainContent"
 * template part. Setting IsActive forwards activation changes to the model. Deactivate runs its
 * teardown only once, whether a caller invokes it or the wrapped executor raises
 * ObjectInvalidated: it clears the content, releases the editor from the environment, disposes the
 * model and unhooks the event.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using LanviTix.Programming.Editor.Ui.Models;
using LanviTix.ProgrammingCore.Execution;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Editor.Ui.Controls
{
    public class LandaliaProgramEditor : Control, IRobotProgramEditor, IHaveDisplayName, IProgramEditorChild, IViewAware, INotifyPropertyChanged, ILandaliaProgramEditor
    {
        /// <summary>
        /// The property is read-only, so only code holding this key can set it; outside code can
        /// read or bind Model but cannot assign it.
        /// </summary>
        private static readonly DependencyPropertyKey ModelPropertyKey = DependencyProperty.RegisterReadOnly("Model",
                                                                                                             typeof(
                                                                                                                 LandaliaProgramEditorContext
                                                                                                                 ),
                                                                                                             typeof(
                                                                                                                 LandaliaProgramEditor
                                                                                                                 ),
                                                                                                             new
                                                                                                                 PropertyMetadata
                                                                                                                 (null));

        /// <summary>
        /// Public identifier used by GetValue and by bindings to read the read-only Model value.
        /// </summary>
        public static DependencyProperty ModelProperty = ModelPropertyKey.DependencyProperty;

        private IBehavior executor;

        /// <summary>
        /// Set by the first Deactivate so that later calls, such as an invalidation after an
        /// explicit deactivation, return at once instead of releasing and disposing twice.
        /// </summary>
        private bool deactivated;

        /// <summary>
        /// Template part found in OnApplyTemplate; it stays null if the template has not been
        /// applied or has no part named "mainContent".
        /// </summary>
        private ContentControl mainContent;

        private bool isActive;

        static LandaliaProgramEditor()
        {
            // WPF then looks up the default style keyed by this type, and its template is expected
            // to supply the "mainContent" ContentControl.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LandaliaProgramEditor),
                                                     new FrameworkPropertyMetadata(typeof(LandaliaProgramEditor)));
        }

        /// <summary>
        /// This constructor leaves Model, KrlRobotExecutor and MainVisual unset.
        /// </summary>
        public LandaliaProgramEditor()
        {
        }

        /// <summary>
        /// Throws if the model's executor is not an IWrapper or its robot component is not INamed.
        /// MainVisual is built last, after Model.Editor points back here, so the environment gets a
        /// fully linked context.
        /// </summary>
        public LandaliaProgramEditor(LandaliaProgramEditorContext model)
        {
            this.KrlRobotExecutor = model.ActiveKrlExecutor;
            ((IWrapper)this.KrlRobotExecutor).ObjectInvalidated += this.OnObjectInvalidated;
            DisplayName = ((INamed)this.KrlRobotExecutor.RobotComponent).Name;
            Executor = this.KrlRobotExecutor.OriginalExecutor;
            Model = model;
            Model.Editor = this;
            MainVisual = model.Environment.EditorEnvironment.CreateMainProgramEditor(Model);
        }

        public event EventHandler<ViewAttachedEventArgs> ViewAttached;

        public event PropertyChangedEventHandler PropertyChanged;

        public IProgramEditorContext Context => Model;

        public UIElement MainVisual { get; }

        public bool IsActive
        {
            get => this.isActive;

            set
            {
                // Returning early on an unchanged value keeps the model from being activated or
                // deactivated twice in a row.
                if (this.isActive == value)
                {
                    return;
                }

                this.isActive = value;

                if (this.isActive)
                {
                    this.Model.Activate();
                }
                else
                {
                    this.Model.Deactivate();
                }
            }
        }

        public IDockableScreen ParentViewModel { get; set; }

        public string DisplayName { get; set; }

        public void Activate()
        {
        }

        public void Deactivate()
        {
            if (this.deactivated)
            {
                return;
            }

            this.deactivated = true;

            // The visual is detached before the environment releases it, so the template no longer
            // shows a released editor.
            if (this.mainContent != null)
            {
                this.mainContent.Content = null;
            }

            this.Model.Environment.EditorEnvironment.ReleaseMainProgramEditor(this.Model);
            this.Model.Dispose();

            if (this.KrlRobotExecutor != null)
            {
                ((IWrapper)this.KrlRobotExecutor).ObjectInvalidated -= this.OnObjectInvalidated;
            }

            // Going through the setter raises PropertyChanged, so bindings on Executor see it
            // become null.
            this.Executor = null;
        }

        public IBehavior Executor
        {
            get => this.executor;

            private set
            {
                // The static object.Equals handles null on either side, so clearing an already
                // null executor raises no event.
                if (Equals(value, this.executor))
                {
                    return;
                }

                this.executor = value;
                this.OnPropertyChanged(nameof(this.Executor));
            }
        }

        public void AttachView(object view, object context = null)
        {
            // The view is not stored; subscribers receive it only through the event arguments.
            this.ViewAttached?.Invoke(this, new ViewAttachedEventArgs { View = view, Context = context });
        }

        public object GetView(object context = null)
        {
            // The control serves as its own view whatever context is passed.
            return this;
        }

        public LandaliaProgramEditorContext Model
        {
            get => (LandaliaProgramEditorContext)this.GetValue(ModelProperty);
            private set => this.SetValue(ModelPropertyKey, value);
        }

        public IKrlRobotExecutor KrlRobotExecutor { get; }

        public override void OnApplyTemplate()
        {
            this.mainContent = (ContentControl)this.GetTemplateChild("mainContent");

            if (this.mainContent != null)
            {
                // MainVisual is created in the constructor, so it already exists by the time WPF
                // applies the template.
                this.mainContent.Content = this.MainVisual;
            }
        }

        private void OnObjectInvalidated(object sender, EventArgs e)
        {
            // An invalidated executor ends the editor by the same path as an explicit
            // deactivation.
            this.Deactivate();
        }

        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
