/*
 * Edits a Matrix property value through fifteen double dependency properties: three position
 * components (Px, Py, Pz), three WPR rotation values, and the nine components of the N, O and A
 * vectors. Load binds the editor to a property item, subscribes to its value and metadata events,
 * and copies the first selected object's matrix into the fields through RefreshPropertyItem.
 * Editing any field fires that property's change callback, which passes UpdateMatrix a function
 * that rebuilds the stored matrix with one component replaced and writes the result to every
 * selected object. Two flags, IsRefreshingPropertyItem and IsUpdating, stop the read direction and
 * the write direction from triggering each other.
 */
using TelveVo.Create3D;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Properties.Editors
{
    /// <summary>
    /// Between Load and Close, CurrentItem is set and both item events are handled. Outside that
    /// window every refresh and update returns without doing anything.
    /// </summary>
    public class MatrixItemEditor : Control, IPropertyItemEditor
    {
        /// <summary>
        /// PxProperty
        /// </summary>
        public static readonly DependencyProperty PxProperty =
            DependencyProperty.Register("Px", typeof(double), typeof(MatrixItemEditor),
                new PropertyMetadata(0d, (d, e) => { ((MatrixItemEditor)d).UpdateMatrix(exs => new Matrix(exs.GetN(), exs.GetO(), exs.GetA(), new Vector3((double)e.NewValue, exs.Py, exs.Pz))); }));

        /// <summary>
        /// PyProperty
        /// </summary>
        public static readonly DependencyProperty PyProperty =
            DependencyProperty.Register("Py", typeof(double), typeof(MatrixItemEditor),
                new PropertyMetadata(0d, (d, e) => { ((MatrixItemEditor)d).UpdateMatrix(exs => new Matrix(exs.GetN(), exs.GetO(), exs.GetA(), new Vector3(exs.Px, (double)e.NewValue, exs.Pz))); }));

        /// <summary>
        /// PzProperty
        /// </summary>
        public static readonly DependencyProperty PzProperty =
            DependencyProperty.Register("Pz", typeof(double), typeof(MatrixItemEditor),
                new PropertyMetadata(0d, (d, e) => { ((MatrixItemEditor)d).UpdateMatrix(exs => new Matrix(exs.GetN(), exs.GetO(), exs.GetA(), new Vector3(exs.Px, exs.Py, (double)e.NewValue))); }));

        /// <summary>
        /// NxProperty
        /// </summary>
        public static readonly DependencyProperty NxProperty =
            DependencyProperty.Register("Nx", typeof(double), typeof(MatrixItemEditor),
                new PropertyMetadata(0d, (d, e) => { ((MatrixItemEditor)d).UpdateMatrix(exs => new Matrix(new Vector3((double)e.NewValue, exs.Ny, exs.Nz), exs.GetO(), exs.GetA(), exs.GetP())); }));

        /// <summary>
        /// NyProperty
        /// </summary>
        public static readonly DependencyProperty NyProperty =
            DependencyProperty.Register("Ny", typeof(double), typeof(MatrixItemEditor),
                new PropertyMetadata(0d, (d, e) => { ((MatrixItemEditor)d).UpdateMatrix(exs => new Matrix(new Vector3(exs.Nx, (double)e.NewValue, exs.Nz), exs.GetO(), exs.GetA(), exs.GetP())); }));

        /// <summary>
        /// NzProperty
        /// </summary>
        public static readonly DependencyProperty NzProperty =
            DependencyProperty.Register("Nz", typeof(double), typeof(MatrixItemEditor),
                new PropertyMetadata(0d, (d, e) => { ((MatrixItemEditor)d).UpdateMatrix(exs => new Matrix(new Vector3(exs.Nx, exs.Ny, (double)e.NewValue), exs.GetO(), exs.GetA(), exs.GetP())); }));

        /// <summary>
        /// OxProperty
        /// </summary>
        public static readonly DependencyProperty OxProperty =
            DependencyProperty.Register("Ox", typeof(double), typeof(MatrixItemEditor),
                new PropertyMetadata(0d, (d, e) => { ((MatrixItemEditor)d).UpdateMatrix(exs => new Matrix(exs.GetN(), new Vector3((double)e.NewValue, exs.Oy, exs.Oz), exs.GetA(), exs.GetP())); }));

        /// <summary>
        /// OyProperty
        /// </summary>
        public static readonly DependencyProperty OyProperty =
            DependencyProperty.Register("Oy", typeof(double), typeof(MatrixItemEditor),
                new PropertyMetadata(0d, (d, e) => { ((MatrixItemEditor)d).UpdateMatrix(exs => new Matrix(exs.GetN(), new Vector3(exs.Ox, (double)e.NewValue, exs.Oz), exs.GetA(), exs.GetP())); }));

        /// <summary>
        /// OzProperty
        /// </summary>
        public static readonly DependencyProperty OzProperty =
            DependencyProperty.Register("Oz", typeof(double), typeof(MatrixItemEditor),
                new PropertyMetadata(0d, (d, e) => { ((MatrixItemEditor)d).UpdateMatrix(exs => new Matrix(exs.GetN(), new Vector3(exs.Ox, exs.Oy, (double)e.NewValue), exs.GetA(), exs.GetP())); }));

        /// <summary>
        /// AxProperty
        /// </summary>
        public static readonly DependencyProperty AxProperty =
            DependencyProperty.Register("Ax", typeof(double), typeof(MatrixItemEditor), 
                new PropertyMetadata(0d, (d, e) => { ((MatrixItemEditor)d).UpdateMatrix(exs => new Matrix(exs.GetN(), exs.GetO(), new Vector3((double)e.NewValue, exs.Ay, exs.Az), exs.GetP())); }));

        /// <summary>
        /// AyProperty
        /// </summary>
        public static readonly DependencyProperty AyProperty =
            DependencyProperty.Register("Ay", typeof(double), typeof(MatrixItemEditor), 
                new PropertyMetadata(0d, (d, e) => { ((MatrixItemEditor)d).UpdateMatrix(exs => new Matrix(exs.GetN(), exs.GetO(), new Vector3(exs.Ax, (double)e.NewValue, exs.Az), exs.GetP())); }));

        /// <summary>
        /// AzProperty
        /// </summary>
        public static readonly DependencyProperty AzProperty =
            DependencyProperty.Register("Az", typeof(double), typeof(MatrixItemEditor), 
                new PropertyMetadata(0d, (d, e) => { ((MatrixItemEditor)d).UpdateMatrix(exs => new Matrix(exs.GetN(), exs.GetO(), new Vector3(exs.Ax, exs.Ay, (double)e.NewValue), exs.GetP())); }));

        /// <summary>
        /// WprxProperty
        /// </summary>
        public static readonly DependencyProperty WprxProperty =
            DependencyProperty.Register("Wprx", typeof(double), typeof(MatrixItemEditor),
                new PropertyMetadata(0d, (d, e) => { ((MatrixItemEditor)d).UpdateMatrix(exs => { exs.SetWPR(new Vector3((double)e.NewValue, exs.GetWPR().Y, exs.GetWPR().Z)); return exs; }); }));

        /// <summary>
        /// WpryProperty
        /// </summary>
        public static readonly DependencyProperty WpryProperty =
            DependencyProperty.Register("Wpry", typeof(double), typeof(MatrixItemEditor), 
                new PropertyMetadata(0d, (d, e) => { ((MatrixItemEditor)d).UpdateMatrix(exs => { exs.SetWPR(new Vector3(exs.GetWPR().X, (double)e.NewValue, exs.GetWPR().Z)); return exs; }); }));

        /// <summary>
        /// WprzProperty
        /// </summary>
        public static readonly DependencyProperty WprzProperty =
            DependencyProperty.Register("Wprz", typeof(double), typeof(MatrixItemEditor), 
                new PropertyMetadata(0d, (d, e) => { ((MatrixItemEditor)d).UpdateMatrix(exs => { exs.SetWPR(new Vector3(exs.GetWPR().X, exs.GetWPR().Y, (double)e.NewValue)); return exs; }); }));


        /// <summary>
        /// LabelModePropertyKey
        /// </summary>
        private static readonly DependencyPropertyKey LabelModePropertyKey =
            DependencyProperty.RegisterReadOnly("LabelMode", typeof(LabelMode), typeof(MatrixItemEditor),
                new PropertyMetadata(LabelMode.Default));

        /// <summary>
        /// LabelModeProperty
        /// </summary>
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;

        static MatrixItemEditor()
        {
            // Makes WPF look up the control's default style by this type, so the template that
            // shows the fifteen fields comes from the theme resources.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MatrixItemEditor), new FrameworkPropertyMetadata(typeof(MatrixItemEditor)));
        }

        /// <summary>
        /// Reports false, yet UpdateMatrix still writes to every object in SelectedObjects, while
        /// RefreshPropertyItem reads only the first one.
        /// </summary>
        public bool MultiSelectionSupport => false;

        public void Load(IPropertyItem propertyItem)
        {
            // CurrentItem must be set before the handlers are attached and before
            // RefreshPropertyItem runs, because both the refresh and the update paths return early
            // while it is null.
            CurrentItem = propertyItem;
            // Close removes these two handlers again, so each Load is expected to be paired with a
            // Close for the same item.
            CurrentItem.ObjectValueChanged += OnObjectValueChanged;
            CurrentItem.MetadataChanged += OnObjectMetadataChanged;
            // Fills all fields from the item at once. The change callbacks that fire here are
            // suppressed by IsRefreshingPropertyItem.
            RefreshPropertyItem();
        }

        public void Close()
        {
            if (CurrentItem == null)
                return;

            // The handlers are removed before CurrentItem is cleared, so no event from the old
            // item can reach a refresh that is halfway through. The field values themselves stay
            // as they were.
            CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
            CurrentItem.MetadataChanged -= OnObjectMetadataChanged;
            // With CurrentItem null, later edits to the fields no longer write to any object.
            CurrentItem = null;
        }

        /// <summary>
        /// Px - Matrix part
        /// </summary>
        public double Px
        {
            // The change callback registered for Px rebuilds the stored matrix from its N, O and A
            // vectors and a new P vector. Py and Pz are taken from the stored matrix, not from
            // this editor. For example, P = (1, 2, 3) with Px set to 7 becomes (7, 2, 3). WPF
            // calls the callback only when the new value differs from the old one.
            get { return (double)GetValue(PxProperty); }
            set { SetValue(PxProperty, value); }
        }

        /// <summary>
        /// Py - Matrix part
        /// </summary>
        public double Py
        {
            get { return (double)GetValue(PyProperty); }
            set { SetValue(PyProperty, value); }
        }

        /// <summary>
        /// Pz - Matrix part
        /// </summary>
        public double Pz
        {
            get { return (double)GetValue(PzProperty); }
            set { SetValue(PzProperty, value); }
        }

        /// <summary>
        /// Nx - Matrix part
        /// </summary>
        public double Nx
        {
            get { return (double)GetValue(NxProperty); }
            set { SetValue(NxProperty, value); }
        }

        /// <summary>
        /// Ny - Matrix part
        /// </summary>
        public double Ny
        {
            get { return (double)GetValue(NyProperty); }
            set { SetValue(NyProperty, value); }
        }

        /// <summary>
        /// Nz - Matrix part
        /// </summary>
        public double Nz
        {
            get { return (double)GetValue(NzProperty); }
            set { SetValue(NzProperty, value); }
        }

        /// <summary>
        /// Ox - Matrix part
        /// </summary>
        public double Ox
        {
            get { return (double)GetValue(OxProperty); }
            set { SetValue(OxProperty, value); }
        }

        /// <summary>
        /// Oy - Matrix part
        /// </summary>
        public double Oy
        {
            get { return (double)GetValue(OyProperty); }
            set { SetValue(OyProperty, value); }
        }

        /// <summary>
        /// Oz - Matrix part
        /// </summary>
        public double Oz
        {
            get { return (double)GetValue(OzProperty); }
            set { SetValue(OzProperty, value); }
        }

        /// <summary>
        /// Ax - Matrix part
        /// </summary>
        public double Ax
        {
            get { return (double)GetValue(AxProperty); }
            set { SetValue(AxProperty, value); }
        }

        /// <summary>
        /// Ay - Matrix part
        /// </summary>
        public double Ay
        {
            get { return (double)GetValue(AyProperty); }
            set { SetValue(AyProperty, value); }
        }

        /// <summary>
        /// Az - Matrix part
        /// </summary>
        public double Az
        {
            get { return (double)GetValue(AzProperty); }
            set { SetValue(AzProperty, value); }
        }


        /// <summary>
        /// Wprx - Rotation part
        /// </summary>
        public double Wprx
        {
            // The Wprx, Wpry and Wprz callbacks read GetWPR from the stored matrix, replace one of
            // the three values, and pass the result to SetWPR on that matrix. So the position is
            // kept and the rotation comes from SetWPR.
            get { return (double)GetValue(WprxProperty); }
            set { SetValue(WprxProperty, value); }
        }

        /// <summary>
        /// Wpry - Rotation part
        /// </summary>
        public double Wpry
        {
            get { return (double)GetValue(WpryProperty); }
            set { SetValue(WpryProperty, value); }
        }

        /// <summary>
        /// Wprz - Rotation part
        /// </summary>
        public double Wprz
        {
            get { return (double)GetValue(WprzProperty); }
            set { SetValue(WprzProperty, value); }
        }

        /// <summary>
        /// LabelMode
        /// </summary>
        public LabelMode LabelMode
        {
            get { return (LabelMode)GetValue(LabelModeProperty); }
            // The property is registered read-only. Binding and style code can read it through
            // LabelModeProperty, but only this class can set it, through the private key.
            set { SetValue(LabelModePropertyKey, value); }
        }
        /// <summary>
        /// The property item being edited. Null before Load and after Close.
        /// </summary>
        private IPropertyItem CurrentItem { get; set; }

        /// <summary>
        /// if true this instance is refreshing property item only, so don't update the property value
        /// </summary>
        private bool IsRefreshingPropertyItem { get; set; }

        /// <summary>
        /// if true event triggered by this instance, so don't refresh
        /// </summary>
        private bool IsUpdating { get; set; }

        /// <summary>
        /// called when property item value is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            // Refreshes on every value change, including changes made by other editors or by code.
            // Changes made by this editor are filtered out by IsUpdating in RefreshPropertyItem.
            RefreshPropertyItem();
        }

        /// <summary>
        /// called when property item is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnObjectMetadataChanged(object sender, EventArgs e)
        {
            // Metadata changes trigger the same full re-read as value changes.
            RefreshPropertyItem();
        }

        /// <summary>
        /// refresh this editor with current value from property item
        /// </summary>
        private void RefreshPropertyItem()
        {
            // While IsUpdating is set, ObjectValueChanged events raised by the write loop in
            // UpdateMatrix return here. UpdateMatrix performs a single refresh of its own once the
            // loop ends.
            if (CurrentItem == null || IsUpdating)
                return;

            try
            {
                // Setting the fields below fires their change callbacks. This flag makes
                // UpdateMatrix ignore those callbacks, so a refresh never writes values back to
                // the objects.
                IsRefreshingPropertyItem = true;

                // Only the first selected object is read. Its Value must be a Matrix, because the
                // cast fails for any other type.
                var value = (Matrix)CurrentItem.SelectedObjects[0].Value;
                Px = value.Px;
                Py = value.Py;
                Pz = value.Pz;

                // GetWPR is called once per component. Each call derives the rotation from the
                // same matrix, so the three values belong together.
                Wprx = value.GetWPR().X;
                Wpry = value.GetWPR().Y;
                Wprz = value.GetWPR().Z;

                // The order of these assignments does not matter, because each callback is
                // suppressed while IsRefreshingPropertyItem is set.
                Nx = value.Nx;
                Ny = value.Ny;
                Nz = value.Nz;

                Ox = value.Ox;
                Oy = value.Oy;
                Oz = value.Oz;

                Ax = value.Ax;
                Ay = value.Ay;
                Az = value.Az;                
            }
            finally
            {
                // The reset is in a finally block, so the flag is cleared even if the cast or
                // GetWPR throws; otherwise every later edit would be ignored.
                IsRefreshingPropertyItem = false;
            }
        }

        /// <summary>
        /// returns the value from the property item, without a property item it will return zero-matrix
        /// </summary>
        /// <returns></returns>
        private Matrix UnboxValue()
        {
            // Reads the matrix of the first selected object, which is the value each update lambda
            // starts from.
            if (CurrentItem != null)
                return (Matrix)CurrentItem.SelectedObjects[0].Value;
            return Matrix.Zero;
        }

        /// <summary>
        /// updates the values of all selected objects after changing a matrix part
        /// </summary>
        private void UpdateMatrix(Func<Matrix, Matrix> updateAction)
        {
            // Skips the callbacks caused by RefreshPropertyItem, as well as any edits made before
            // Load or after Close.
            if (IsRefreshingPropertyItem || CurrentItem == null)
                return;

            try
            {
                // Setting Value on the objects may raise ObjectValueChanged. This flag makes
                // RefreshPropertyItem ignore those events until every object has been written.
                IsUpdating = true;

                // The lambda receives the matrix currently stored on the first selected object,
                // not the editor's field values. Every component except the edited one therefore
                // comes from the stored data.
                var updatedMatrix = updateAction.Invoke(UnboxValue());

                // The same updated matrix is assigned to every selected object, so after the loop
                // they all hold identical values.
                foreach (var o in CurrentItem.SelectedObjects)
                {
                    o.Value = updatedMatrix;
                }
            }
            finally
            {
                // The flag is cleared before the refresh below, because RefreshPropertyItem
                // returns early while IsUpdating is true.
                IsUpdating = false;
                // Re-reads the stored matrix so the other fields match it. After a WPR edit, the
                // N, O and A fields show the rotation that SetWPR produced. After an N, O or A
                // edit, the WPR fields are recomputed. This also runs if the lambda throws.
                RefreshPropertyItem();
            }
        }

    }
}
