/*
 * Base view model for a single frame or TCP reference shown inside a reference container. It
 * mirrors the reference's index, name and frame, lists what the reference is linked to, and
 * forwards delete and rename actions to commands and derived logic. The constructor subscribes
 * OnReferenceChanged to the reference, and Dispose(true) detaches it again from the reference and
 * from Owner, Machine and Tcp. On a change, derived handling runs first, then Header and Index
 * notifications are raised, and if the index moved the parent container rebuilds its children on
 * the UI thread. Derived classes supply error state, extra links and rename behaviour.
 */
namespace BelneVel.ToolBaseManagement.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using BelneVel.AFApplicationCore;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.Atoms.PhysicalObject;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
    using BelneVel.CoreUtil;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.ToolBaseManagement.Properties;
    using BelneVel.WorkVisualCommonUI.UICommands.Commands;
    using ICommand = System.Windows.Input.ICommand;

    public abstract class ReferenceViewModel : FreeSlotViewModel
    {
        /// <summary>
        /// Geometric TCP whose change events can be routed to OnReferenceChanged; Dispose detaches
        /// that handler and clears the field.
        /// </summary>
        protected IGeometricTcp Tcp;

        private ICommand deleteReferenceCommand;

        private FrameViewModel frameViewModel;
        
        /// <summary>
        /// Index seen when a refresh was last requested; it starts at 0, so the first change event
        /// for a reference whose index is not 0 also triggers a refresh.
        /// </summary>
        private int lastIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReferenceViewModel" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="reference">The reference.</param>
        /// <param name="toolBaseManagementService">The tool base management service.</param>
        /// <param name="resourceService">The resource service.</param>
        /// <param name="uiCommandProvider">The UI command provider.</param>
        protected ReferenceViewModel(
            INodeReferencesContainer parent,
            IFrameTcpBaseReference reference,          
            IToolBaseManagement toolBaseManagementService,
            ICommonResourceService2 resourceService,
            IUICommandProvider uiCommandProvider) : base(parent)
        {
            this.ToolBaseManagementService = toolBaseManagementService;
            this.ResourceService = resourceService;
            this.UiCommandProvider = uiCommandProvider;

            this.Reference = reference;

            // Only a non-null reference is subscribed; Dispose makes the same null check before
            // unsubscribing.
            if (this.Reference != null)
            {
                this.Reference.ObjectChanged += this.OnReferenceChanged;
            }
        }

        /// <summary>
        /// Gets the delete reference command.
        /// </summary>
        /// <value>
        /// The delete reference command.
        /// </value>
        public ICommand DeleteReferenceCommand => this.deleteReferenceCommand
                                                  ?? (this.deleteReferenceCommand = new RelayCommand(
                                                          o => { this.DeleteReference(); },
                                                          o => { return this.CanDelete(); }));

        /// <summary>
        /// Gets or sets the frame view model.
        /// </summary>
        /// <value>
        /// The frame view model.
        /// </value>
        public FrameViewModel FrameViewModel
        {
            get
            {
                return this.frameViewModel;
            }

            protected set
            {
                this.frameViewModel = value;
                // Subscribing here lets edits made to the frame in the FrameViewModel be written
                // back to Reference.Frame, see FrameViewModelOnPropertyChanged.
                this.frameViewModel.PropertyChanged += this.FrameViewModelOnPropertyChanged;
            }
        }

        /// <summary>
        /// A display name that is null, empty or exactly one space falls back to the localized
        /// no-name text.
        /// </summary>
        public string Header => !this.IsNameSet ? Resources.NoName : this.Reference.DisplayName;

        public virtual object ImageSource => ViewModelHelper.GetImage(this.Reference, this.ResourceService);

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public override int Index
        {
            get
            {
                // The index is stored on the reference itself, so the container's slot matching in
                // AddReference compares reference indexes.
                return this.Reference.Index;
            }

            set
            {
                // Remembers the old index before writing the new one, so the next change event
                // sees a difference and asks the parent to refresh; moving from 3 to 5 leaves
                // lastIndex at 3 until OnReferenceChanged reads 5 and updates it.
                this.lastIndex = this.Reference.Index;

                this.Reference.Index = value;

               this.FirePropertyChanged(() => this.Index);
               // HasError is raised together with Index so bindings re-read the error state after
               // the number changes.
               this.FirePropertyChanged(() => this.HasError);
            }
        }

        /// <summary>
        /// Gets the object has error.
        /// </summary>
        /// <value>
        /// The has error.
        /// </value>
        public abstract bool HasError { get; }

        /// <summary>
        /// Builds the whole link list, derived links included, on every read just to test whether
        /// it is empty.
        /// </summary>
        public bool IsLinked => this.LinkedObjects.Any();

        /// <summary>
        /// Gets a value indicating whether [is name set].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is name set]; otherwise, <c>false</c>.
        /// </value>
        public bool IsNameSet => this.Reference.DisplayName != " "
                                 && !string.IsNullOrEmpty(this.Reference.DisplayName);

        /// <summary>
        /// Gets the linked objects.
        /// </summary>
        /// <value>
        /// The linked objects.
        /// </value>
        public IList<LinkedObject> LinkedObjects => this.GetLinks();

        /// <summary>
        /// Machine and Owner are only assigned by derived classes; Dispose detaches
        /// OnReferenceChanged from each and resets them to null.
        /// </summary>
        public IPhysicalObject Machine { get; protected set; }

        public IPhysicalObject Owner { get; protected set; }

        /// <summary>
        /// Gets the reference.
        /// </summary>
        /// <value>
        /// The reference.
        /// </value>
        public IFrameTcpBaseReference Reference { get; }

        /// <summary>
        /// Gets the resource service.
        /// </summary>
        /// <value>
        /// The resource service.
        /// </value>
        public ICommonResourceService2 ResourceService { get; }

        /// <summary>
        /// Gets the tool base management service.
        /// </summary>
        /// <value>
        /// The tool base management service.
        /// </value>
        public IToolBaseManagement ToolBaseManagementService { get; }

        /// <summary>
        /// Gets the UI command provider.
        /// </summary>
        /// <value>
        /// The UI command provider.
        /// </value>
        public IUICommandProvider UiCommandProvider { get; }

        /// <summary>
        /// Deletes this instance.
        /// </summary>
        public virtual void DeleteReference()
        {
            // Frame references go to the frame delete command; every other reference is handed to
            // the TCP delete command as ITcpReference.
            var frameReference = this.Reference as IFrameReference;
            if (frameReference != null)
            {
                this.UiCommandProvider.GetCommand<IDeleteFrameReferenceCommand>().Execute(frameReference);
            }
            else
            {
                this.UiCommandProvider.GetCommand<IDeleteTcpReferenceCommand>().Execute(this.Reference as ITcpReference);
            }
        }

        public void OnEditReference(object sender, RoutedEventArgs e)
        {
            // Key events other than Return are ignored; a Return key press or any other routed
            // event runs the derived rename logic.
            var args = e as KeyEventArgs;
            if (args != null && args.Key != Key.Return)
            {
                return;
            }

            this.OnRenameOverride();
        }

        /// <summary>
        /// Called when [reference changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ObjectChangedEventArgs"/> interface.</param>
        public void OnReferenceChanged(object sender, ObjectChangedEventArgs e)
        {
            // Derived handling runs before the Parent check, so it still happens for a reference
            // that has no container.
            this.OnReferenceChangedOverride();

            if (this.Parent == null)
            {
                return;
            }

            this.FirePropertyChanged(() => this.Header);
            this.FirePropertyChanged(() => this.Index);
            // Only an actual index change requests RefreshChildren, marshalled to the UI thread,
            // so the container rebuilds its children for the new number.
            if (this.lastIndex != this.Reference.Index)
            {
                this.lastIndex = this.Reference.Index;
                TheApplication.Synchronize(this.Parent.RefreshChildren);
            }
        }

        protected virtual bool CanDelete()
        {
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // Calls with disposing false do nothing; event handlers are only detached on explicit
            // disposal.
            if (!disposing)
            {
                return;
            }

            if (this.Reference != null)
            {
                this.Reference.ObjectChanged -= this.OnReferenceChanged;
            }

            if (this.Owner != null)
            {
                this.Owner.ObjectChanged -= this.OnReferenceChanged;
                this.Owner = null;
            }

            if (this.Machine != null)
            {
                this.Machine.ObjectChanged -= this.OnReferenceChanged;
                this.Machine = null;
            }

            if (this.Tcp != null)
            {
                this.Tcp.ObjectChanged -= this.OnReferenceChanged;
                this.Tcp = null;
            }
        }

        /// <summary>
        /// Returns the controller's default name in parentheses for an active device that has a
        /// controller, otherwise an empty string.
        /// </summary>
        private static string GetLinkedControllerDescription(IPhysicalObject candidate)
        {
            var activeDevice = candidate as IActiveDevice;
            if (activeDevice != null && activeDevice.Controller != null)
            {
                return "(" + activeDevice.Controller.DefaultName() + ")";
            }

            return string.Empty;
        }

        /// <summary>
        /// Resolves the object a reference is attached to: the physical object of its TCP or
        /// geometric frame, or that object's kinematic machine when it is a kinematic node. The TCP
        /// side is checked first, and null is returned when neither is linked.
        /// </summary>
        private static IPhysicalObject GetLinkedParent(IFrameTcpBaseReference reference)
        {
            var tcpReference = reference as ITcpReference;
            if (tcpReference != null && tcpReference.Tcp != null)
            {
                var linkedNode = tcpReference.Tcp.PhysicalObject as IKinematicNode;
                return linkedNode == null
                           ? tcpReference.Tcp.PhysicalObject
                           : linkedNode.KinematicMachine;
            }

            var frameReference = reference as IFrameReference;
            if (frameReference != null && frameReference.GeometricFrame != null)
            {
                var linkedNode = frameReference.GeometricFrame.PhysicalObject as IKinematicNode;
                return linkedNode == null
                           ? frameReference.GeometricFrame.PhysicalObject
                           : linkedNode.KinematicMachine;
            }

            return null;
        }

        /// <summary>
        /// Same TCP-then-frame lookup as GetLinkedParent, but returns the physical object only when
        /// it is a kinematic node, otherwise null.
        /// </summary>
        private static IKinematicNode GetLinkedNode(IFrameTcpBaseReference reference)
        {
            var tcpReference = reference as ITcpReference;
            if (tcpReference != null && tcpReference.Tcp != null)
            {
                return tcpReference.Tcp.PhysicalObject as IKinematicNode;
            }

            var frameReference = reference as IFrameReference;

            return frameReference?.GeometricFrame?.PhysicalObject as IKinematicNode;
        }

        private void FrameViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only changes to Frame are copied back to the reference; other FrameViewModel
            // properties leave it untouched.
            if (propertyChangedEventArgs.PropertyName != nameof(this.FrameViewModel.Frame))
            {
                return;
            }

            this.Reference.Frame = this.FrameViewModel.Frame;
        }

        /// <summary>
        /// Adds at most one primary link, taking the TCP before the geometric frame, then appends
        /// whatever the derived class contributes.
        /// </summary>
        private IList<LinkedObject> GetLinks()
        {
            var result = new List<LinkedObject>();

            var tcpReference = this.Reference as ITcpReference;
            var frameReference = this.Reference as IFrameReference;

            if (tcpReference != null && tcpReference.Tcp != null)
            {
                var linkedParent = GetLinkedParent(tcpReference);
                result.Add(new LinkedObject
                               {
                                   Name = tcpReference.Tcp.DefaultName(),
                                   Image = ViewModelHelper.GetImage(tcpReference.Tcp, this.ResourceService),
                                   OwnerName = this.GetOwnerName(tcpReference),
                                   OwnerImage = ViewModelHelper.GetImage(linkedParent),
                                   OwnerControllerName = GetLinkedControllerDescription(linkedParent)
                               });
            }
            else if (frameReference != null && frameReference.GeometricFrame != null)
            {
                var linkedParent = GetLinkedParent(frameReference);
                result.Add(new LinkedObject
                               {
                                   Name = frameReference.GeometricFrame.DefaultName(),
                                   Image = ViewModelHelper.GetImage(frameReference.GeometricFrame, this.ResourceService),
                                   OwnerName = this.GetOwnerName(frameReference),
                                   OwnerImage = ViewModelHelper.GetImage(linkedParent),
                                   OwnerControllerName = GetLinkedControllerDescription(linkedParent)
                               });
            }

            result.AddRange(this.GetAdditionalLinks());

            return result;
        }

        private string GetOwnerName(IFrameTcpBaseReference frame)
        {
            var linkedNode = GetLinkedNode(frame);
            // For a node on a multi-transformation machine the owner is named by its
            // transformation name and identifier joined by a space; otherwise the linked parent's
            // default name is used.
            return linkedNode == null || !linkedNode.KinematicMachine.IsMultiTrafoKinematic()
                       ? GetLinkedParent(frame).DefaultName()
                       : linkedNode.GetTransformationName() + " " + linkedNode.GetIdentifier();
        }

        /// <summary>
        /// Extra links appended after the primary TCP or frame link.
        /// </summary>
        protected abstract IEnumerable<LinkedObject> GetAdditionalLinks();
        
        /// <summary>
        /// Called first in OnReferenceChanged, before the Parent check and any property
        /// notifications.
        /// </summary>
        protected abstract void OnReferenceChangedOverride();
        
        /// <summary>
        /// Called from OnEditReference when an edit is confirmed with Return or by a non-key event.
        /// </summary>
        protected abstract void OnRenameOverride();
    }
}
