/*
 * A tab page that creates DTM controls, lays them out top to bottom, and tracks whether any of
 * them is modified and whether all are valid. Create<T> chooses by T: WinForms types are built
 * directly, WPF types are wrapped in DtmElementHost, and known interfaces are mapped to concrete
 * classes and sent through the same method. Each created control is stored in dtmControls,
 * receives the page's owner, and reports back through handlers that recompute Modified and
 * IsValid, whose changes update the tab icon. Apply and owner changes are passed on to every
 * stored control.
 */
using System;
using System.Collections.Generic;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;
using System.ComponentModel;
using System.Windows.Forms;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;

namespace BelneVel.Dtms.Base.UserInterface
{
    [ToolboxItem(false)]
    [CLSCompliant(false)]
    public class DtmTabPage : TabPage, IDtmTabPage
    {
        #region private members
        private DtmTabPage() { }
        #endregion

        #region ctor & dispose
        /// <summary>
        /// The page listens to its own Modified and IsValid events so the tab icon follows both
        /// flags.
        /// </summary>
        internal DtmTabPage(string name, int left, int top, int width, int height, int padding)
        {
            Name = name;
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            Padding = new Padding(padding);

            OnModifiedChanged += DtmTabPage_OnModifiedChanged;
            OnIsValidChanged += DtmTabPage_OnIsValidChanged;
        }

        protected override void Dispose(bool disposing)
        {
            // Child controls are disposed before the base TabPage, then the page's own handlers
            // are detached.
            foreach (var item in Controls)
            {
                ((Control)item).Dispose();
            }
            OnModifiedChanged -= DtmTabPage_OnModifiedChanged;
            OnIsValidChanged -= DtmTabPage_OnIsValidChanged;
            base.Dispose(disposing);
        }
        #endregion

        #region event handler
        private void DtmTabPage_OnIsValidChanged(object sender, System.EventArgs e)
        {
            UpdateIcon();
        }

        private void DtmTabPage_OnModifiedChanged(object sender, System.EventArgs e)
        {
            UpdateIcon();
        }
        #endregion

        #region private methods
        private void UpdateIcon()
        {
            // The key is computed for this page; it only changes when Modified or IsValid really
            // flips, because both setters return early on equal values.
            ImageKey = DtmUserInterfaceBase.GetIconKey(this);
        }
        #endregion

        #region public methods
        public T Create<T>(string name)
            where T : class, IDtmControl
        {
            // Without a unit the chain goes on to the three-argument overload, which docks the
            // control to the top.
            return Create<T>(name, null);
        }

        /// <summary>
        /// A control without a name of its own (its caller names it).
        /// </summary>
        public T Create<T>()
            where T : class, IDtmControl
        {
            return Create<T>(null);
        }

        public T Create<T>(string name, DockStyle dockStyle)
            where T : class, IDtmControl
        {
            // Unit and tooltip are null here, so neither is applied to the new control.
            return Create<T>(name, null, null, dockStyle);
        }

        public T Create<T>(string name, string unit)
            where T : class, IDtmControl
        {
            return Create<T>(name, unit, null);
        }

        public T Create<T>(string name, string unit, string tooltip)
            where T : class, IDtmControl
        {
            // DockStyle.Top is the default for every overload that takes no dock style.
            return Create<T>(name, unit, tooltip, DockStyle.Top);
        }

        public T Create<T>(string name, string unit, string tooltip, DockStyle dockStyle)
            where T : class, IDtmControl
        {
            // Concrete WinForms and WPF types are tested first; an interface type passes neither
            // test and is mapped below, e.g. IDtmButton creates a DtmButton through this method
            // and returns it as the interface. Any other type ends in an ArgumentException.
            if (typeof(System.Windows.Forms.Control).IsAssignableFrom(typeof(T)))
            {
                // winforms
                return CreateWindowsForms<T>(name, unit, tooltip, dockStyle);
            }
            else if (typeof(System.Windows.Controls.Control).IsAssignableFrom(typeof(T)))
            {
                // wpf
                return CreateWpf<T>(name, unit, tooltip, dockStyle);
            }
            if (typeof(T) == typeof(IDtmButton))
            {
                return Create<DtmButton>(name, unit, tooltip, dockStyle) as T;
            }
            if (typeof(T) == typeof(IDtmCaption))
            {
                return Create<DtmCaption>(name, unit, tooltip, dockStyle) as T;
            }
            if (typeof(T) == typeof(IDtmCheckBox))
            {
                return Create<DtmCheckBox>(name, unit, tooltip, dockStyle) as T;
            }
            if (typeof(T) == typeof(IDtmSimpleCheckBox))
            {
                return Create<DtmSimpleCheckBox>(name, unit, tooltip, dockStyle) as T;
            }
            if (typeof(T) == typeof(IDtmComboBox))
            {
                return Create<DtmComboBox>(name, unit, tooltip, dockStyle) as T;
            }
            if (typeof(T) == typeof(IDtmDisplayField))
            {
                return Create<DtmDisplayField>(name, unit, tooltip, dockStyle) as T;
            }
            if (typeof(T) == typeof(IDtmEditField))
            {
                return Create<DtmEditField>(name, unit, tooltip, dockStyle) as T;
            }
            if (typeof(T) == typeof(IDtmLabel))
            {
                return Create<DtmLabel>(name, unit, tooltip, dockStyle) as T;
            }
            if (typeof(T) == typeof(IDtmRadioButton))
            {
                return Create<DtmRadioButton>(name, unit, tooltip, dockStyle) as T;
            }

            throw new ArgumentException(string.Format("Type {0} is not supported!", typeof(T)));
        }

        private T CreateWpf<T>(string name, string unit, string tooltip, DockStyle dockStyle)
            where T : class, IDtmControl
        {
            // T needs a public parameterless constructor; otherwise GetConstructor returns null
            // and the Invoke call fails.
            var result = (T)typeof(T).GetConstructor(Type.EmptyTypes).Invoke(new object[0]); // new T()
            // The host is what gets added to the page and stored in dtmControls, while the caller
            // receives the inner WPF control.
            var control = new DtmElementHost<T>(result);
            control.DtmName = name;
            // A null or empty tooltip or unit is skipped, leaving the control's own default.
            if (!string.IsNullOrEmpty(tooltip))
            {
                control.DtmToolTip = tooltip;
            }
            if (!string.IsNullOrEmpty(unit))
            {
                control.DtmUnit = unit;
            }
            // The first control sits at the margin of 4; later ones go 4 below the last stored
            // control, e.g. a previous Bottom of 30 gives top 34.
            int top = dtmControls.Count == 0 ? margin : ((Control)dtmControls[dtmControls.Count - 1]).Bottom + margin;
            // A control with no dock of its own takes the requested style; only when both are None
            // is it placed at full page width and anchored to stretch with the page.
            if (control.Dock == DockStyle.None && dockStyle != DockStyle.None)
            {
                control.Dock = dockStyle;
            }
            else if (control.Dock == DockStyle.None)
            {
                control.Left = 0;
                control.Width = Width;
                control.Top = top;
                control.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            }

            control.OnIsValidChanged += result_OnIsValidChanged;
            control.OnModifiedChanged += result_OnModifiedChanged;
            control.OnChanged += result_OnChanged;
            control.Owner = this.Owner;
            SuspendLayout();
            Controls.Add(control);
            if (control.Dock == DockStyle.Top)
            {
                // WinForms docks from the end of the Controls collection, so index 0 docks last
                // and the new control appears below the top-docked controls already present.
                Controls.SetChildIndex(control, 0);
            }
            ResumeLayout(false);
            PerformLayout();
            // One modified control makes the page modified, one invalid control makes it invalid.
            Modified |= result.Modified;
            IsValid &= result.IsValid;
            dtmControls.Add(control);
            return result;
        }

        private T CreateWindowsForms<T>(string name, string unit, string tooltip, DockStyle dockStyle) 
            where T : class, IDtmControl
        {
            var result = (T)typeof(T).GetConstructor(Type.EmptyTypes).Invoke(new object[0]); // new T()
            var control = result as Control;
            result.DtmName = name;
            if (!string.IsNullOrEmpty(tooltip))
            {
                result.DtmToolTip = tooltip;
            }
            if (!string.IsNullOrEmpty(unit))
            {
                result.DtmUnit = unit;
            }
            var top = dtmControls.Count == 0 ? margin : ((Control)dtmControls[dtmControls.Count - 1]).Bottom + margin;
            // Simple controls form rows and ignore dockStyle: after another simple control one
            // goes 20 pixels to its right at the same top, e.g. previous Left 0 and Width 80 gives
            // Left 100; otherwise it starts a row at Left 0.
            if (result is IDtmSimpleControl)
            {
                var idx = dtmControls.Count;
                var prev = idx == 0 ? null : dtmControls[idx - 1] as IDtmSimpleControl;
                if (prev != null)
                {
                    control.Left = prev.Right + 20;
                    top = ((Control)prev).Top;
                }
                else
                {
                    control.Left = 0;
                }
                // A size change of this control moves the simple controls after it along the row.
                control.SizeChanged += control_AutoSizeChanged;
                control.Top = top;
            }
            else if (control.Dock == DockStyle.None && dockStyle != DockStyle.None)
            {
                control.Dock = dockStyle;
            }
            else if (control.Dock == DockStyle.None)
            {
                control.Left = 0;
                control.Width = Width;
                control.Top = top;
                control.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            }
            result.OnIsValidChanged += result_OnIsValidChanged;
            result.OnModifiedChanged += result_OnModifiedChanged;
            result.OnChanged += result_OnChanged;
            result.Owner = this.Owner;
            SuspendLayout();
            Controls.Add(control);
            if (control.Dock == DockStyle.Top)
            {
                Controls.SetChildIndex(control, 0);
            }
            ResumeLayout(false);
            PerformLayout();
            Modified |= result.Modified;
            IsValid &= result.IsValid;
            dtmControls.Add(result);
            return result;
        }
        #endregion

        #region event handler for added controls
        /// <summary>
        /// Controls up to and including the sender keep their place; after it each simple control
        /// moves 20 pixels right of the control before it, or to Left 0 when that one is not
        /// simple. Each move uses the already updated Right of its neighbour, so a width change
        /// carries along the whole row.
        /// </summary>
        private void control_AutoSizeChanged(object sender, System.EventArgs e)
        {
            bool first = false;
            Control prev = null;
            // The cast holds because the create methods store only WinForms controls or
            // DtmElementHost instances.
            foreach (Control item in dtmControls)
            {
                if (first && item is IDtmSimpleControl)
                {
                    if (!(prev is IDtmSimpleControl))
                    {
                        item.Left = 0;
                    }
                    else
                    {
                        item.Left = prev.Right + 20;
                    }
                }
                else if (item == sender) // Do not touch left for the control raising the event
                {
                    first = true;
                }
                prev = item;
            }
        }

        private void result_OnChanged(object sender, System.EventArgs e)
        {
            if (OnChanged != null)
            {
                // The page is the sender, so listeners learn which page changed rather than which
                // control.
                OnChanged(this, e);
            }
        }

        private void result_OnModifiedChanged(object sender, System.EventArgs e)
        {
            // The flag is recomputed from all stored controls, not from the sender, so it turns
            // false again once no control is modified.
            bool res = false;
            foreach (var item in dtmControls)
            {
                res = res || item.Modified;
            }
            Modified = res;
        }

        private void result_OnIsValidChanged(object sender, System.EventArgs e)
        {
            // Valid only when every stored control is valid; with no controls it stays true.
            bool res = true;
            foreach (var item in dtmControls)
            {
                res = res && item.IsValid;
            }
            IsValid = res;
        }
        #endregion

        #region IDtmTabPage Members

        public bool Modified
        {
            get
            {
                return modified;
            }
            private set
            {
                // Only the page's own aggregation sets this, and equal values return early so the
                // event and icon update fire only on a real change.
                if (modified == value)
                    return;
                modified = value;
                if (OnModifiedChanged != null)
                    OnModifiedChanged(this, System.EventArgs.Empty);
            }
        }

        public event EventHandler OnModifiedChanged;

        public bool IsValid
        {
            get
            {
                return isValid;
            }
            // Unlike Modified this setter is public; the next validity change of any control
            // recomputes the value from the controls.
            set
            {
                if (isValid == value)
                    return;
                isValid = value;
                if (OnIsValidChanged != null)
                    OnIsValidChanged(this, System.EventArgs.Empty);
            }
        }

        public event EventHandler OnIsValidChanged;

        public string DtmName
        {
            set 
            { 
                // The name becomes both the tab caption and the control Name, which
                // UpdateLocalizedStrings uses as the key for the localized caption.
                Text = value;
                this.Name = value;
            }
        }

        public string DtmToolTip { get;set; }

        public string DtmUnit { get; set; }

        public void Apply()
        {
            // Only controls created through Create are in dtmControls and receive Apply.
            foreach (var item in dtmControls)
            {
                item.Apply();
            }
        }

        public void SetReference(object instance, System.Reflection.PropertyInfo property)
        {
            throw new NotSupportedException();
        }

        public event EventHandler OnChanged;

        /// <summary>
        /// Updates all localized strings after host changed language
        /// </summary>
        public void UpdateLocalizedStrings()
        {
            // Owner must be set before this call, and every control in Controls must implement
            // IDtmControl for the cast below.
            var res = Owner;
            Text = res.GetLocalizedString(Name);
            foreach (var item in Controls)
            {
                ((IDtmControl)item).UpdateLocalizedStrings();
            }
        }

        public IDtmBase Owner
        {
            get
            {
                return owner;
            }
            set
            {
                // Controls created later get the owner when created, so setting it before or after
                // creating controls gives the same result.
                owner = value;
                foreach (var item in dtmControls)
                {
                    item.Owner = value;
                }
            }
        }
        #endregion

        #region private members
        /// <summary>
        /// Gap in pixels between stacked controls and above the first one.
        /// </summary>
        private const int margin = 4;
        private bool modified;
        private IDtmBase owner;
        /// <summary>
        /// Controls in creation order; layout, aggregation, Apply and owner propagation all use
        /// this list.
        /// </summary>
        private readonly IList<IDtmControl> dtmControls = new List<IDtmControl>();
        /// <summary>
        /// Starts true so a page without controls counts as valid and the &amp;= in the create
        /// methods can only lower it.
        /// </summary>
        private bool isValid = true;
        #endregion
        #region IDtmControl Members

        bool IDtmControl.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }

        #endregion
    }
}
