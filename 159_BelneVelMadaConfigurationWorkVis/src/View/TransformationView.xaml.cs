/*
 * Shows a transformation picture that follows keyboard focus. When focus enters an element inside
 * a ListBoxItem whose data context is a frame parameter, that frame is remembered and a
 * frame-specific image is shown; losing focus clears it. The image path is built from the data
 * context's axis count plus the frame's variable name, and the image is reloaded only when that
 * path changes. The add and remove buttons change the images of a TransformationViewModel through
 * its ImageParameters.
 */
#region $REV_GUARD$
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelneVel.MadaConfiguration.WorkVisual.Properties;
using Microsoft.Win32;
using BelneVel.MadaConfiguration.WorkVisual.View.AccessRights;
using BelneVel.MadaConfiguration.ViewModel;
using BelneVel.MadaConfiguration.Interfaces;

#endregion $REV_GUARD$

using System.Diagnostics.CodeAnalysis;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    #region $REV_AUTO_FIELDS$

    #endregion $REV_AUTO_FIELDS$

    public partial class TransformationView : UserControl
    {
        #region $REV_FIELDS$

        #endregion $REV_FIELDS$

        /// <summary>
        /// Frame parameter of the focused list item, or null; it adds the variable-name suffix to
        /// the image path.
        /// </summary>
        private IFrameParameterViewModel currentFrame;
        /// <summary>
        /// Path of the image currently shown, compared in RefreshImage to skip reloading the same
        /// picture.
        /// </summary>
        private string loadedImage;

        public TransformationView()
        {
            this.InitializeComponent();

            // The axis count, and so the image, comes from the DataContext, so a new context needs
            // a refresh.
            this.DataContextChanged += this.TransformationViewDataContextChanged;
        }


        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // Focus moving into an AccessRightsChooser is ignored entirely. The current frame and
            // image stay as they are, and the base handler is not called.
            if(e.NewFocus is AccessRightsChooser)
            {
                return;
            }
            base.OnPreviewGotKeyboardFocus(e);

            this.currentFrame = GetFrame(e.NewFocus as DependencyObject);
            this.RefreshImage();
        }

        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            if(e.OldFocus is AccessRightsChooser)
            {
                return;
            }
            base.OnPreviewLostKeyboardFocus(e);

            // WPF raises the lost-focus preview before the got-focus one, so moving between frame
            // items clears the frame and then sets the new one.
            this.currentFrame = null;
            this.RefreshImage();
        }

        /// <summary>
        /// Climbs from the focused element to the nearest ListBoxItem. A context that is not a
        /// frame parameter gives null, which selects the image without a suffix.
        /// </summary>
        private static IFrameParameterViewModel GetFrame(DependencyObject reference)
        {
            ListBoxItem parent = GetSelfOrParentOfType<ListBoxItem>(reference);
            if (parent == null)
            {
                return null;
            }

            return parent.DataContext as IFrameParameterViewModel;
        }

        private static T GetSelfOrParentOfType<T>(DependencyObject reference) where T : DependencyObject
        {
            if (reference == null)
            {
                return null;
            }

            T control = reference as T;
            if (control != null)
            {
                return control;
            }

            // VisualTreeHelper.GetParent rejects objects that are not visuals, such as content
            // elements, so the walk stops here for them.
            if (!(reference is Visual))
            {
                return null;
            }

            for (DependencyObject loopParent = VisualTreeHelper.GetParent(reference); loopParent != null; loopParent = VisualTreeHelper.GetParent(loopParent))
            {
                control = loopParent as T;
                if (control != null)
                {
                    return control;
                }
            }

            return null;
        }

        private void TransformationViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.RefreshImage();
        }

        private void RefreshImage()
        {
            int preferedWidth;
            string imageUri = this.GetImageUri(out preferedWidth);

            if (this.loadedImage == imageUri)
            {
                return;
            }

            // An empty path clears the source; any other path is loaded as a relative pack URI.
            this.TransformationImage.Source = string.IsNullOrEmpty(imageUri) ? null : new BitmapImage(new Uri(imageUri, UriKind.Relative));
            this.TransformationImage.Width = preferedWidth;
            this.loadedImage = imageUri;
        }

        private string GetImageUri(out int preferedWidth)
        {
            // Example: two axes and a focused frame whose VariableName is V give width 238 and a
            // path ending ExKinTransformation2V.png. With no frame, the path ends
            // ExKinTransformation2.png. Zero or negative axes give an empty path and width 0.
            preferedWidth = 0;
            int axisCount = this.GetAxesCount();
            if (axisCount <= 0)
            {
                return string.Empty;
            }

            switch (axisCount)
            {
                case 1:
                    preferedWidth = 215;
                    break;
                case 2:
                    preferedWidth = 238;
                    break;
                // Every count of three or more shares width 300 but keeps its own count in the
                // file name.
                default:
                    preferedWidth = 300;
                    break;
            }

            string uri = string.Format("/BelneVel.MadaConfiguration.WorkVisual;component/Images/ExKin/ExKinTransformation{0}", axisCount);

            if (currentFrame != null)
            {
                uri += currentFrame.VariableName;
            }
            uri += ".png";

            return uri;
        }

        private int GetAxesCount()
        {
            // Checks the two view-model types in turn. Any other DataContext, including null,
            // counts as zero axes, which leaves no image.
            TransformationViewModel transformation = this.DataContext as TransformationViewModel;
            if (transformation != null)
                return transformation.AxesCount;
            ExtendedTransformationViewModel extendedTransformation = this.DataContext as ExtendedTransformationViewModel;
            if (extendedTransformation != null)
            {
                return extendedTransformation.AxesCount;
            }
            return 0;
        }

        private void OnAddButtonClick(object sender, RoutedEventArgs e)
        {
            // Only a TransformationViewModel accepts images; an extended one returns here without
            // opening the dialog.
            TransformationViewModel transformationViewModel = this.DataContext as TransformationViewModel;
            if (transformationViewModel == null)
            {
                return;
            }

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = Properties.Resources.ImageFiles + "(*.jpg, *.jpeg, *.png, *.bmp) | *.jpg; *.jpeg; *.png; *.bmp";



            // ShowDialog returns a nullable bool, and both null and false are treated as a cancel.
            if (!dlg.ShowDialog().GetValueOrDefault())
            {
                return;
            }
            transformationViewModel.ImageParameters.AddImage(dlg.FileName);
        }

        /// <summary>
        /// The null-conditional call does nothing when the DataContext is not a
        /// TransformationViewModel.
        /// </summary>
        private void OnRemoveButtonClick(object sender, RoutedEventArgs e)
        {
            (this.DataContext as TransformationViewModel)?.ImageParameters.RemoveSelectedImage();
        }
    }
}
