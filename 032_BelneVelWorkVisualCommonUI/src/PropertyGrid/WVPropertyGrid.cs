/*
 * A user control that hosts a WinForms PropertyGrid and shows the UI framework's current
 * selection, with domain objects replaced by wrapper objects. Initialize loads the wrapper map
 * from configuration into a static dictionary shared by every instance and hooks the selection and
 * object store events. Both selection setters pick wrappers through GetWrapper, which tries
 * special cases first and the configured map second. After the grid shows the new content, they
 * dispose the wrappers it showed before. A store change re-reads the selection, unless a wrapper
 * setter raised WVPropertyGridStatics.Changes; then only that flag is cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;

using Syritia.UIFramework;
using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore;

using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;
using BelneVel.Atoms.Actions;

using BelneVel.Atoms.Path;
using BelneVel.Atoms.Kinematic;
using System.Collections;
using Syritia.Fdt.Container;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.Device;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid
{
    /// <summary>
    /// WVPropertyGrid
    /// </summary>
    public class WVPropertyGrid : UserControl, IControlBarControl
    {
        /// <summary>
        /// Stays null when the host offers no IUIFramework2; the selection is then never hooked or
        /// loaded.
        /// </summary>
        private IUIFramework2 uiFramework;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PropertyGrid propertyGrid;

        // Read from configuration
        private IList<PropertyGridWrapper> wrapperItemCollection = new List<PropertyGridWrapper>();
        /// <summary>
        /// Static, so all instances share it, and each ApplyConfiguration clears and refills it.
        /// Keys are exact runtime type full names.
        /// </summary>
        private static readonly Dictionary<string, string> wrapperDictionary = new Dictionary<string, string>();

        public WVPropertyGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Needs a site, since each step asks GetService. The configuration is read before the
        /// first selection is set, so that selection is already wrapped by the map.
        /// </summary>
        public void Initialize()
        {
            // Hide the original PropertyGrid-Version on this page
            propertyGrid.Site = null;

            ApplyConfiguration();

            uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2;
            if (uiFramework != null)
            {
                uiFramework.SelectedObjectChanged += OnSelectedObjectChanged;
                // Shows the current selection at once, not only after the next change event.
                SelectedObject = uiFramework.SelectedObject;
            }

            // Kept in a shared static, so the last instance initialized decides which store it
            // holds. Dispose unsubscribes from whatever store is held at that time.
            WVPropertyGridStatics.ObjectStore = GetService(typeof(IObjectStore)) as IObjectStore;
            if (WVPropertyGridStatics.ObjectStore != null)
            {
                WVPropertyGridStatics.ObjectStore.ObjectStoreChanged += OnObjectStoreChanged;
            }
        }

        #region Properties
        #region SelectedObject
        /// <summary>
        /// Sets the selected Object
        /// </summary>
        [Browsable(false)]
        public Object SelectedObject
        {
            get
            {
                return propertyGrid.SelectedObject;
            }

            set
            {
                // Captured first so the wrapper shown before can be disposed once the grid no
                // longer shows it.
                var oldSelectedObject = propertyGrid.SelectedObject;

                if (value == null)
                {
                    propertyGrid.SelectedObject = null;
                    CheckForWrapperDispose(oldSelectedObject);
                    return;
                }

                if (value is ISelectedObject)
                {
                    var selectedObject = value as ISelectedObject;
                    List<Object> selectedObjectsList = new List<object>();
                    if (selectedObject.SelectedObjects != null)
                    {
                        foreach (Object o in selectedObject.SelectedObjects)
                        {
                            // Only domain objects are shown. Other entries of a multi-selection
                            // are dropped; a selection with none left goes on to the single
                            // object below.
                            if (o is IDomainObject)
                            {
                                // Wrap selected objects
                                var domainObject = o as IDomainObject;
                                object wrapper = WVPropertyGrid.GetWrapper(domainObject);
                                selectedObjectsList.Add(wrapper ?? domainObject);
                            }
                        }
                    }

                    // Example: a multi-selection of two domain objects and a string gives a list
                    // of two, which the grid shows as a multi-selection. If no entry is a domain
                    // object, the grid is cleared and the code goes on to the single-object path
                    // below.
                    if (selectedObjectsList.Count == 0)
                    {
                        propertyGrid.SelectedObject = null;
                    }
                    else
                    {
                        propertyGrid.SelectedObjects = selectedObjectsList.ToArray();
                    }

                    if (selectedObjectsList.Count > 0)
                    {
                        CheckForWrapperDispose(oldSelectedObject);
                        return;
                    }
                }

                // don't wrap already wrapped WrapperBase object if it is already the SelectedObject of the PropertyGrid
                if (propertyGrid.SelectedObject is WrapperBase && (propertyGrid.SelectedObject as WrapperBase).OriginalObj.Equals(value))
                {
                    // The same wrapper stays shown, so nothing is rebuilt or disposed.
                    return;
                }

                var singleSelectedObject = GetSingleSelectedObject(value);

                // The string "EMPTY" coming from the selection counts as no selection, so the grid
                // is cleared.
                if (singleSelectedObject is string && (string)singleSelectedObject == "EMPTY")
                {
                    singleSelectedObject = null;
                }

                // GetWrapper returns null only for null or an IDtmProxy. The ?? shows the object
                // itself in those cases.
                propertyGrid.SelectedObject = WVPropertyGrid.GetWrapper(singleSelectedObject) ?? singleSelectedObject;
                CheckForWrapperDispose(oldSelectedObject);
            }
        }


        /// <summary>
        /// Sets the selected Object
        /// </summary>
        [Browsable(false)]
        public Object[] SelectedObjects
        {
            get
            {
                return propertyGrid.SelectedObjects;
            }

            set
            {
                var oldSelectedObjects = propertyGrid.SelectedObjects;

                if (value == null)
                {
                    propertyGrid.SelectedObjects = null;
                }
                else if (value.Length == 0)
                {
                    propertyGrid.SelectedObjects = null;
                }
                else
                {
                    // Each element is wrapped on its own and keeps its place. Unlike
                    // SelectedObject, this setter builds new wrappers even for objects that are
                    // already shown.
                    var wrapperList = new Object[value.Length];
                    for (int i = 0; i < value.Length; i++)
                    {
                        wrapperList[i] = GetWrapper(value[i]) ?? value[i];
                    }
                    propertyGrid.SelectedObjects = wrapperList;
                }

                // Old wrappers are disposed after the grid switched to the new array. Passing null
                // or an empty array only clears the grid.
                CheckForWrappersDispose(oldSelectedObjects);
            }
        }
        #endregion
        #endregion

        #region Private functions

        /// <summary>
        /// Gets the actual selected object from a give start object.
        /// In most cases the selection hint is a ISelectedObject.
        /// </summary>
        /// <param name="selectionHint">The selection hint.</param>
        /// <returns>The actual selected object.</returns>
        private static object GetSingleSelectedObject(object selectionHint)
        {
            // Returns the hint itself when it is not an ISelectedObject. Otherwise it returns
            // SelectedObject, or FocusedObject when that is null. The result can be null.
            if (selectionHint == null)
            {
                return null;
            }

            var selection = selectionHint as ISelectedObject;

            if (selection == null)
            {
                // Assume the selection hint is already the selected object.
                return selectionHint;
            }

            return selection.SelectedObject ?? selection.FocusedObject;
        }

        /// <summary>
        /// Gets the Node Wrapper or the origninal object if no wrapper was defined
        /// </summary>
        /// <param name="originalObject"></param>
        /// <returns></returns>
        private static object GetWrapper(object originalObject)
        {
            // Order of checks: null, then IDtmProxy (both give null), then special nodes, then the
            // configured map by exact runtime type name, so base types and interfaces never match.
            // If none of these applies, the original object itself is returned.
            if (originalObject == null)
            {
                return null;
            }
            if (originalObject is IDtmProxy)
            {
                // Special case: Bot shall show the oroiginal object inside the PropertyGrid
                return null;
            }

            // Special cases: Original object and wrapper type needs to be speciefied
            object specialWrapper;
            if (IsSpecialNode(originalObject, out specialWrapper))
            {
                return specialWrapper;
            }

            // If nothing was configured or configured type is not available 
            // we return the original object 
            object wrapperObject = originalObject;

            string originalType = originalObject.GetType().FullName;
            string wrapperType;
            wrapperDictionary.TryGetValue(originalType, out wrapperType);

            if (wrapperType != null)
            {
                // Type.GetType resolves a name that is not assembly-qualified only in the calling
                // assembly or the core library, so configured names usually need the assembly
                // part.
                Type wrapType = Type.GetType(wrapperType);
                if (wrapType != null)
                {
                    // The wrapper type needs a constructor that accepts the original object;
                    // otherwise Activator.CreateInstance throws.
                    wrapperObject = Activator.CreateInstance(wrapType, originalObject);
                }
                else
                {
                    string.Format("WVPropertyGrid: Type: \"{0}\" configured to wrap type \"{1}\" could not be found.", wrapperType, originalType);
                }
            }

            return wrapperObject;
        }


        /// <summary>
        /// Checks run in order and the first match wins. A calibration primitive of another type
        /// goes on to the later checks. An action node with no actions does the same, and only its
        /// first action is wrapped. For a catalog, the wrapper shows its first option description
        /// child, not the catalog itself.
        /// </summary>
        private static bool IsSpecialNode(object originalObject, out object wrapper)
        {
            // Check for MotionNode and Actions
            if (originalObject is IMotionNode)
            {
                var motionNode = originalObject as IMotionNode;
                wrapper = new MotionNodeWrapper(motionNode);
                return true;
            }
            
            // Check for AlignmentMarker
            if (originalObject is IVirtualCalibrationPrimitive)
            {
                var virtualCalibrationPrimitive = originalObject as IVirtualCalibrationPrimitive;
                switch (virtualCalibrationPrimitive.Type)
                {
                    case CalibrationPrimitiveType.Point:
                        wrapper = new BaseMeasurementPointWrapper(virtualCalibrationPrimitive);
                        return true;
                    case CalibrationPrimitiveType.X:
                        wrapper = new BaseMeasurementDirectionWrapper(virtualCalibrationPrimitive);
                        return true;
                    case CalibrationPrimitiveType.Y:
                        wrapper = new BaseMeasurementDirectionWrapper(virtualCalibrationPrimitive);
                        return true;
                }
            }

            if (originalObject is IActionNode)
            {
                var actions = (originalObject as IActionNode).Actions;

                if (((ICollection)actions).Count > 0)
                {
                    wrapper = new ActionWrapper(actions[0]);
                    return true;
                }
            }

            // Check if it is the top object in the catalog
            ICatalog cat = originalObject as ICatalog;
            if (cat != null)
            {
                // A direct cast, so a catalog that is not an IComposite throws here instead of
                // falling through.
                IOptionDescription obj = ((IComposite)cat).GetFirstChild<IOptionDescription>();
                if (obj != null)
                {
                    wrapper = new OptionDescriptionWrapper(obj);
                    return true;
                }
            }

            wrapper = null;
            return false;
        }

        /// <summary>
        /// Reads the wrapper configuration
        /// </summary>
        private void ApplyConfiguration()
        {
            wrapperItemCollection.Clear();
            wrapperDictionary.Clear();
            ISyritiaConfigurationService syritiaConfiguration = (ISyritiaConfigurationService)GetService(typeof(ISyritiaConfigurationService));

            // The service result must be a PropertyGridWrapper array, or the cast throws.
            wrapperItemCollection = (PropertyGridWrapper[])syritiaConfiguration.ReadConfiguration(PropertyGridWrapper.SectionName);

            foreach (PropertyGridWrapper entry in wrapperItemCollection)
            {
                // Dictionary.Add throws if two entries share the same OriginalType.
                wrapperDictionary.Add(entry.OriginalType, entry.WrapperType);
            }
        }

        #region Event Handler
        /// <summary>
        /// Invoke marshals the call to the UI thread and waits for it. A wrapper setter such as
        /// DriveWrapper.MaterialNumber sets Changes before it writes. If that write raises this
        /// event, the grid keeps its current wrapper instead of rebuilding it during the edit. One
        /// event uses up the flag: after an edit, the first change only resets it, and the next
        /// change reloads the selection.
        /// </summary>
        private void OnObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler<ObjectStoreChangeEventArgs>(OnObjectStoreChanged), new object[] { sender, e });
                return;
            }

            if (!WVPropertyGridStatics.Changes)
            {
                SelectedObject = uiFramework.SelectedObject;
                return;
            }

            WVPropertyGridStatics.Changes = false;
        }

        private void OnPropertyGridPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
        }

        /// <summary>
        /// Marshals to the UI thread like the store handler, then reads the selection from the
        /// framework, not from the event arguments.
        /// </summary>
        private void OnSelectedObjectChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler<EventArgs>(OnSelectedObjectChanged), new object[] { sender, e });
                return;
            }

            SelectedObject = uiFramework.SelectedObject;
        }
        #endregion

        /// <summary>
        /// 检查所选对象是否有Wrapper
        /// </summary>
        /// <param name="oldSelectedObjects">旧的所选择的对象</param>
        private void CheckForWrappersDispose(Object[] oldSelectedObjects)
        {
            // Null when the grid showed nothing before.
            if (oldSelectedObjects == null)
            {
                return;
            }

            foreach (Object oldSelectedObject in oldSelectedObjects)
            {
                CheckForWrapperDispose(oldSelectedObject);
            }
        }

        /// <summary>
        /// 检查所选对象是否有Wrapper
        /// </summary>
        /// <param name="instance">对象实例</param>
        private void CheckForWrapperDispose(Object instance)
        {
            // Only WrapperBase objects that are also IDisposable are disposed. Domain objects
            // shown directly are never disposed here.
            var wrapper = instance as WrapperBase;
            if (wrapper != null)
            {
                var disposable = instance as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }
        #endregion

        #region Code generated by Windows Forms Designer

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribing stops the framework and the store from calling into a disposed
            // control. The shared static store reference stays set.
            if (disposing)
            {
                if (uiFramework != null)
                {
                    uiFramework.SelectedObjectChanged -= OnSelectedObjectChanged;
                }
                if (WVPropertyGridStatics.ObjectStore != null)
                {
                    WVPropertyGridStatics.ObjectStore.ObjectStoreChanged -= OnObjectStoreChanged;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid fills the control and sorts by category. Its PropertyValueChanged handler is
        /// empty.
        /// </summary>
        private void InitializeComponent()
        {
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid.Size = new System.Drawing.Size(248, 297);
            this.propertyGrid.TabIndex = 0;
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.OnPropertyGridPropertyValueChanged);
            // 
            // WVPropertyGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.propertyGrid);
            this.Name = "WVPropertyGrid";
            this.Size = new System.Drawing.Size(248, 297);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
