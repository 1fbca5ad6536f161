/*
 * Hosts a safety configuration editor in a frame opened through the UI framework, giving it a
 * caption and an icon. When the frame closes, it raises EditorClosed with the device controller's
 * identifier. The window passed in supplies the view model through its DataContext.
 */
using System;
using Syritia.UIFramework;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.WorkVisualView;
using BelneVel.Common.ViewModel;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    public class SafetyEditorWindow
    {
        #region Private Members

        private const string DocumentType = "SafetyConfig";

        private readonly ISafetyConfigWorkVisualVM viewModel;

        #endregion Private Members

        #region Public events

        public event EditorClosedEventHandler EditorClosed;
        #endregion Public events
       
        #region Public Members

        public SafetyEditorWindow(WPFViewBase editorWindow, IUIFramework2 uiFrameWork, string displayName)
        {
            if (editorWindow == null)
            {
                throw new ArgumentNullException(nameof(editorWindow));
            }

            if (displayName == null)
            {
                throw new ArgumentNullException(nameof(displayName));
            }

            UiFramework = uiFrameWork ?? throw new ArgumentNullException(nameof(uiFrameWork));
            // The frame is opened before the caption and icon are set, because those are
            // properties of the frame returned here.
            EditorFrame = uiFrameWork.OpenEditorWindow(DocumentType, editorWindow);

            viewModel = editorWindow?.DataContext as ISafetyConfigWorkVisualVM;
            // Without a view model the caption falls back to fixed English text. Otherwise the
            // resource format string is used, with displayName as its argument.
            EditorFrame.Caption = viewModel == null ? "Safety configuration for " + displayName : string.Format(System.Globalization.CultureInfo.CurrentCulture, viewModel.Resources.Strings["WorkVisualWindowCaption"], displayName);

            EditorFrame.IconName = "WindowSafetyConfig.Icon";            
            // The Closed handler and caption are set before EndInit completes the frame setup.
            EditorFrame.Closed += OnClosed;
            EditorFrame.EndInit();
        }              

        public IEditorFrame2 EditorFrame { get; }

        public IUIFramework2 UiFramework { get; }

        public ISafetyConfigWorkVisualVM ViewModel => viewModel;       
 
        #endregion Public Members

        #region public methods       

        /// <summary>
        /// Closes the editor.
        /// </summary>
        public void CloseWpfEditor()
        {
            EditorFrame.Close();
        }

        #endregion public methods

        #region private methods

        private void OnClosed(object sender, EventArgs e)
        {
            // The event is raised only when both a view model and a device controller exist,
            // because the arguments need the controller's identifier.
            var deviceController = viewModel?.DeviceController;
            if (deviceController != null)
            {
                // Raise an event to inform the subscriber about the editor close
                EditorClosed?.Invoke(sender,
                     new EditorClosedEventArgs( 
                        deviceController.GetObjectIdentifer()));
            }
        }

        #endregion private methods
    }
}
