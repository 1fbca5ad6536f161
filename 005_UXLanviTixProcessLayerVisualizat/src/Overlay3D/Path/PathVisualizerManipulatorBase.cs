/*
 * Base for path overlay manipulators: it holds the list of segment parts, switches their
 * visibility together and refreshes them as the viewport camera moves. Visibility changes attach
 * or detach a camera-changed handler. That handler limits refreshes to one in every twenty-one
 * events and unsubscribes itself once the parts are hidden.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media.Media3D;
    using Overlay3D.ManipulatorParts;
    using UX.LanviTix.ProcessLayer.Common.General.Utilities;
    using TelveVo.UX.Shared;
    using TelveVo.UX.Viewport;

    public class PathVisualizerManipulatorBase : ManipulatorBase
    {
        /// <summary>
        /// Number of camera events skipped between refreshes; currentIgnoreCameraChangedEventCnt
        /// counts the events skipped so far.
        /// </summary>
        private readonly int ignoreCameraChangedEventMaxCount = 20;

        private int currentIgnoreCameraChangedEventCnt;

        public virtual bool IsVisible
        {
            get => PathViewSegmentPartList.Any(x => x.Visibility == Visibility.Visible);
            set
            {
                DispatchHelper.DispatchIfNecessary(() => 
                {
                    PathViewSegmentPartList.ForEach(x => x.Visibility = value ? Visibility.Visible : Visibility.Collapsed);
                },Dispatcher);
                EnableCamera(value);
            }
        }

        /// <summary>
        /// List of IVisualizerManipulatorParts which could be attached (using AttachTo(this)) to create visualized data
        /// like lines and geometries
        /// </summary>
        public IList<IPathViewSegmentManipulatorPart> PathViewSegmentPartList { get; protected set; } = new List<IPathViewSegmentManipulatorPart>();

        /// <summary>
        /// Starts hidden, which also detaches any camera handler.
        /// </summary>
        public override void OnCreate()
        {
            IsVisible = false;
        }
        
        protected void Camera_Changed(object sender, EventArgs e)
        {
            // When hidden, the handler removes itself from the camera that raised the event.
            if (!IsVisible)
            {
                ((Camera)sender).Changed -= Camera_Changed;
                return;
            }

            // Example: counts 0 to 19 are incremented and ignored, so the 21st event resets the
            // count to 0 and updates every part on the dispatcher.
            if (currentIgnoreCameraChangedEventCnt < ignoreCameraChangedEventMaxCount)
            {
                currentIgnoreCameraChangedEventCnt++;
                return;
            }

            currentIgnoreCameraChangedEventCnt = 0;
            DispatchHelper.DispatchIfNecessary(() => { PathViewSegmentPartList.ForEach(x => x?.Update()); }, Dispatcher);
        }

        protected virtual void EnableCamera(bool isVisible)
        {
            if (isVisible)
            {
                // Removing first keeps the handler attached at most once when this is called
                // repeatedly with true.
                RemoveSafeCameraChangedHandler();
                ParentViewPort.Camera.Changed += Camera_Changed;
            }
            else
            {
                RemoveSafeCameraChangedHandler();
            }
        }

        /// <summary>
        /// Any SystemException during removal is swallowed, so detaching never fails its callers.
        /// </summary>
        private void RemoveSafeCameraChangedHandler()
        {
            try
            {
                ParentViewPort.Camera.Changed -= Camera_Changed;
            }
            catch (SystemException)
            {
            }
        }
    }
}
