/*
 * Opens, tracks and closes editor windows for domain objects that are double-clicked in a tree.
 * Once component startup completes, it subscribes to the solution's saving and closed events and
 * to a named UI context. A new value in that context either activates an existing editor whose
 * GenericDocument matches the same object, or asks the tree node for a view and opens that view in
 * a new frame. Each frame is wired back to this component through closing, closed and
 * object-changed handlers. As a result, deleting the object or closing the solution closes its
 * editors, and saving the solution saves each modified editor's document.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BelneVel.CoreUtil;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using System.ComponentModel;
using BelneVel.AtomsServices.DocumentProviders;
using BelneVel.CatalogEditor.Gui.Tree;
using BelneVel.CoreUtil.Windows;
using Syritia.Documents;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.CatalogEditor
{
    public class EditorManagerComponent : SyritiaComponent, IEditorFactory2
    {
        #region Members

        private const string DoubleClickedObjectContextName = "BelneVel.DoubleClickedObject";
        private IContext doubleClickedObjectContext;

        private IObjectStore objectStore;
        private ICommonResourceService2 resourceService;
        private IUIFramework2 uiFramework;

        #endregion

        #region Properties

        public IObjectStore ObjectStore
		{
			// Each service property looks up its service on first access and caches it; if the
			// lookup yields null, the next access tries again.
			get { return objectStore ?? (objectStore = GetService(typeof(IObjectStore)) as IObjectStore); }
		}

		public ICommonResourceService2 ResourceService
		{
			get { return resourceService ?? (resourceService = GetService(typeof (ICommonResourceService2)) as ICommonResourceService2); }
		}

		public IUIFramework2 UIFramework
		{
			get { return uiFramework ?? (uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2); }
		}

        internal IContext DoubleClickedObjectContext
        {
            get
            {
                // This stays null while no UI framework resolves, and SubScriveEvents dereferences
                // it without a check.
                if (doubleClickedObjectContext == null && UIFramework != null)
                {
                    doubleClickedObjectContext = UIFramework.GetContext(DoubleClickedObjectContextName);
                }
                return doubleClickedObjectContext;
            }
        }

        #endregion

        #region Methods
        #region Public

        /// <summary>
        /// The IEditorFactory2 members here all throw NotSupportedException; editors are opened
        /// through OpenView instead.
        /// </summary>
        public IEditorFrame2 CreateEditor(string documentType, IDocument2 document)
        {
            throw new NotSupportedException();
        }

        public IEditorFrame2 CreateEditor(string documentType)
        {
            throw new NotSupportedException();
        }

        public void EndInit(IEditorFrame2 editorFrame)
        {
            throw new NotSupportedException();
        }

        public override void Initialize()
        {
            base.Initialize();
            // Solution and context subscriptions are deferred until StartupCompleted; Terminated
            // removes both of these framework handlers and those subscriptions.
            ComponentFramework.StartupCompleted += OnComponentFrameworkStartupCompleted;
            ComponentFramework.Terminated += OnComponentTerminated;
        }

        public void UpdateDocument(IEditorFrame2 editorFrame)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Private

        private void DoubleClickedContextChanged(object sender, ContextValueChangedEventArgs e)
        {
            // A null value, or one that is not a TreeNodeBase, is ignored.
            if(e.NewValue == null)
            {
                return;
            }

            TreeNodeBase dragged = e.NewValue as TreeNodeBase;
            if(dragged == null)
            {
                return;
            }
            string documentType;
            string iconName;
            // An open editor whose document identifier equals the node's object is brought to
            // front, so double-clicking the same object twice never opens a second frame.
            foreach(IEditorFrame2 frame in UIFramework.Editors.Where(editor => editor.Document is GenericDocument))
            {
                GenericDocument doc = frame.Document as GenericDocument;
                if(doc != null && doc.DocumentIdentifier.Equals(dragged.Object))
                {
                    // Is this editor already open? If yes, just bring it to front.
                    frame.Activate();
                    return;
                }
            }

            object view;
            // The node decides whether it has an editor. When it does, it supplies the view, the
            // document type that GetTitle uses as a resource key, and the icon name.
            if(dragged.OpenEditorOnDoubleClick(out view, out documentType, out iconName))
            {
                string title = GetTitle(dragged, documentType);
                string icon = iconName;
                OpenView(view, dragged.Object as IDomainObject, title, icon);
            }
        }

        private void FrameOnClosed(object sender, EventArgs eventArgs)
        {
            IEditorFrame2 frame = sender as IEditorFrame2;
            if(frame != null)
            {
                // Only the Closed handler is removed here; the Closing handler and the domain
                // object's ObjectChanged handler stay attached.
                frame.Closed -= FrameOnClosed;
                System.IDisposable disposable = frame.Control as System.IDisposable;
                if(disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        private void FrameOnClosing(object sender, CancelEventArgs e)
        {
            IEditorFrame2 frame = sender as IEditorFrame2;
            if(frame != null)
            {
                // Controls that are not an IEditorControl close without any check.
                IEditorControl editorControl = frame.Control as IEditorControl;
                if(editorControl == null)
                {
                    return;
                }
                if(editorControl.IsModified)
                {
                    IDocument2 document = frame.Document;
                }
            }
        }

        private bool IsMadaObject(INamedDomainObject namedDomainObject)
        {
            // These three types are the ones GetTitle captions with the
            // MachineConfigurationEditorTitle resource.
            return namedDomainObject is IKinematicMachine ||
                   namedDomainObject is IKinematicNode ||
                   namedDomainObject is IDrive;
        }

        private string GetTitle(TreeNodeBase treeNode, string titleKey)
        {
            // A node whose object is not an INamedDomainObject gets a fixed caption. With an empty
            // key, the three machine types format MachineConfigurationEditorTitle with
            // DisplayName, and other objects use DefaultName. Otherwise the key's resource is
            // formatted with DefaultName, so a resource "Edit {0}" for an object named X gives
            // "Edit X".
            INamedDomainObject mdsDomainObject = treeNode.Object as INamedDomainObject;
            if(mdsDomainObject == null)
            {
                return "Unknown editor";
            }
            if(string.IsNullOrEmpty(titleKey))
            {
                if(IsMadaObject(mdsDomainObject))
                {
                    return string.Format(ResourceService.GetString("MachineConfigurationEditorTitle"),
                              mdsDomainObject.DisplayName);
                }
                else
                {
                    return mdsDomainObject.DefaultName();
                }
            }

            return string.Format(ResourceService.GetString(titleKey), mdsDomainObject.DefaultName());
        }

        private void OnComponentFrameworkStartupCompleted(object sender, EventArgs e)
        {
            SubScriveEvents(true);
        }

        private void OnComponentTerminated(object sender, EventArgs e)
        {
            // Both framework handlers are removed first; SubScriveEvents(false) then removes the
            // solution and context handlers.
            ComponentFramework.StartupCompleted -= OnComponentFrameworkStartupCompleted;
            ComponentFramework.Terminated -= OnComponentTerminated;
            SubScriveEvents(false);
        }

        private void OnSolutionSaving(object sender, SolutionCancelEventArgs e)
        {
            // A frame is saved only if its control is an IEditorControl with IsModified set and
            // the frame has a document; the event arguments are left untouched.
            foreach(IEditorFrame2 dockableFrame in UIFramework.Editors.Where(f => f.Control is IEditorControl))
            {
                IEditorControl editorControl = dockableFrame.Control as IEditorControl;
                if(editorControl != null && editorControl.IsModified && dockableFrame.Document != null)
                {
                    dockableFrame.Document.Save();
                }
            }
        }

        /// <summary>
        /// Opens an editor with the given view and a generic document containing the domain object.
        /// </summary>
        /// <param name="control">The view object to show.</param>
        /// <param name="domainObject">The element to save.</param>
        private void OpenView(object control, IDomainObject domainObject, string title, string iconName)
        {
            FrameworkElement element = control as FrameworkElement;
            ICanSave canSave = null;
            // A FrameworkElement must expose ICanSave itself or through its DataContext, and a
            // domain object must be given, or no editor opens. Any other control is cast directly,
            // and canSave may stay null.
            if (element != null)
            {
                canSave = element as ICanSave;
                if (canSave == null)
                {
                    canSave = element.DataContext as ICanSave;
                }

                if (canSave == null || domainObject == null)
                {
                    return;
                }
            }
            else
            {
                canSave = control as ICanSave;
            }

            // Exceptions while creating or wiring the frame are logged rather than rethrown, so a
            // failing view does not escape the double-click handler.
            try
            {
                IEditorFrame2 frame = UIFramework.OpenEditorWindow("genericDocument", control);
                // The title passed in is already formatted text and is used as the caption directly.
                frame.Caption = title;
                if(iconName != null)
                {
					frame.IconName = iconName;
                }
                // The reuse and deletion checks compare this document's DocumentIdentifier with
                // the domain object.
                frame.Document = new GenericDocument(canSave, domainObject);
                
                // This subscription lets deleting the object close its editor; it is added on
                // every open and is not removed anywhere in this class.
                domainObject.ObjectChanged += IdentifierObjectChanged;
                frame.Closing += FrameOnClosing;
                frame.Closed += FrameOnClosed;
                // EndInit comes last, after the caption, icon, document and handlers are all set.
                frame.EndInit();
            }
            catch(Exception exception)
            {
                DebugLogger.WriteError(exception);
            }
        }

        private void IdentifierObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            // Only deletions matter here: each GenericDocument editor whose identifier equals the
            // deleted sender is closed through CloseWithoutCheck.
            if(e.AlterationType == AlterationType.Deleted)
            {
                foreach(IEditorFrame2 frame in UIFramework.Editors.Where(editor => editor.Document is GenericDocument))
                {
                    GenericDocument doc = frame.Document as GenericDocument;
                    if(doc != null && doc.DocumentIdentifier.Equals(sender))
                    {
                        frame.CloseWithoutCheck();
                    }
                }
            }
        }

        private void SubScriveEvents(bool activate)
        {
            // True adds and false removes the same three handlers, so calls must pair up, or
            // handlers get duplicated or left behind.
            if(activate)
            {
                ObjectStore.Solution.SolutionSaving += OnSolutionSaving;
                ObjectStore.Solution.SolutionClosed += OnSolutionClosed;
                DoubleClickedObjectContext.ValueChanged += DoubleClickedContextChanged;
            }
            else
            {
                ObjectStore.Solution.SolutionSaving -= OnSolutionSaving;
                ObjectStore.Solution.SolutionClosed -= OnSolutionClosed;
                DoubleClickedObjectContext.ValueChanged -= DoubleClickedContextChanged;
            }
        }

        private void OnSolutionClosed(object sender, EventArgs e)
        {
            // Closing the solution closes every GenericDocument editor through CloseWithoutCheck;
            // editors with other document types stay open.
            foreach(IEditorFrame2 dockableFrame in UIFramework.Editors.Where(editor => editor.Document is GenericDocument))
            {
                dockableFrame.CloseWithoutCheck();
            }
        }
        #endregion Private
        #endregion Methods
    }
}
