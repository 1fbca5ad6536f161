using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using BelneVel.Common.ViewModel;
using BelneVel.Common.Configuration;
using BelneVel.Common.LogicalDisplays;
using System.Windows.Controls;
using System.Windows.Media;
using BelneVel.Common.Controls;
using System.Windows.Input;

namespace BelneVel.Common.ApplicationServices.FloatingDisplays.Implementation
{
    /// <summary>
    /// Implementation of a floating display
    /// </summary>
    internal class FloatingLogicalDisplay : LogicalDisplay, IFloatingDisplay
    {
        #region Fields

        /// <summary>
        /// The owner of this display: the floating provider.
        /// </summary>
        private FloatingDisplayProvider owner;

        // display configuration
        private FloatingDisplayConfig config;

        /// <summary>
        /// Storage of the instance id. 
        /// Will be incremented each time the display is opened.
        /// </summary>
        private int instanceId = -1;

        /// <summary>
        /// Current keys for closing the floating display
        /// </summary>
        private ClosingKeys closeOnKeyMode = ClosingKeys.Default;

        /// <summary>
        /// Opening parameters
        /// </summary>
        private FloatingDisplayParameters parameters;

        /// <summary>
        /// Container for the content of the display window
        /// </summary>
        private IPopupRoot overlay;

        /// <summary>
        /// Wrapper Container for the content of the display window
        /// </summary>
        private FloatingDisplayPanel contentWrapper;

        /// <summary>
        /// The displayed content. 
        /// </summary>
        private UIElement content;

        /// <summary>
        /// Current caption
        /// </summary>
        private string caption;

        /// <summary>
        /// Last position and size
        /// </summary>
        private Rect contentRect;

        /// <summary>
        /// Indicates if a specified control to which a FloatingLogicalDisplay should relate is not accessible 
        /// for a FloatingDisplayProvider.
        /// </summary>
        private bool hasWarnedInaccessable = false;

        /// <summary>
        /// Last layout time. This can be used to wait for the layout thread to become idle.
        /// </summary>
        private DateTime lastLayoutTimestamp;

        #endregion



        #region Constants
        /// <summary>
        /// Double of the items stroke width, needed to calculate the windows stroke outline
        /// </summary>
        private const double strokeW2 = 2;

        /// <summary>
        /// How much we should oversize the overlay window, in pixels.
        /// 
        /// This is needed because the geometries used for visualization should be completely within
        /// the window. If that is not the case, squared rounding effects and graphical artifacts
        /// can happen.
        /// </summary>
        private const double windowOversize = 20;
        #endregion



        #region Construction
        /// <summary>
        /// Creates a new instance of a FloatingLogicalDisplay.
        /// </summary>
        /// <param name="owner">The owner to create this floating logical display.</param>
        /// <param name="config">The config for this logical display</param>
        internal FloatingLogicalDisplay(FloatingDisplayProvider owner, FloatingDisplayConfig config)
        {
            this.owner = owner;
            this.config = config;
        }
        #endregion

        #region Abstract properties from LogicalDisplay
        /// <summary>
        /// The unique ID for this logical display
        /// </summary>
        public override string ID
        {
            get { return config.SystemName; }
        }

        /// <summary>
        /// Indicates if this is a permanent logical display. Floating displays 
        /// are not permanent, hence this always returns false.
        /// </summary>
        public override bool IsPermanent
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates if a caption can be set
        /// </summary>
        public override bool HasCaption
        {
            get { return true; }
        }

        /// <summary>
        /// The content of the logical display
        /// </summary>
        public override UIElement Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
            }
        }

        /// <summary>
        /// The caption of the logical display
        /// </summary>
        public override string Caption
        {
            get { return caption; }
            set
            {
                caption = value;
                if (IsOpen && contentWrapper != null)
                {
                    contentWrapper.Caption = value;
                }
            }
        }

        /// <summary>
        /// Opens this logical display
        /// </summary>
        /// <param name="displayParameters">An object with parameters for this display. This parameter needs to be a <see cref="FloatingDisplayParameters"/> typed object.</param>
        public override void Open(object displayParameters)
        {
            if (IsOpen)
                return;

            // incrementing instance id
            this.instanceId = unchecked(this.instanceId + 1);
            // The unchecked increment wraps to int.MinValue after int.MaxValue; resetting to 0
            // keeps the id non-negative, so the first open yields 0 and later opens count up from
            // there.
            if (this.instanceId < 0)
                this.instanceId = 0;

            // due to concurrency this method has lots of updates but no "patterns"
            // is the owner, e.g. the FloatingDisplayProvider
            // that has allowed this exclusively, so we can write tho fields w/o need for locking 
            owner.OnDisplayOpening(this);

            // ensure parameters
            FloatingDisplayParameters parameters = displayParameters as FloatingDisplayParameters ?? this.config.DisplayParameters;
            this.parameters = parameters;

            // reset #reason for opening
            this.closeOnKeyMode = ClosingKeys.Default;

            // open visual (code done in main thread)
            try
            {
                RawLayout(tryKeepPosition: false);
            }
            catch(Exception)
            {
                // Clearing overlay and the other fields lets the next Open start from scratch and
                // build a fresh popup root instead of reusing a half-built one.
                if(overlay != null) // have already created a viewmodel, need to cleanup
                {
                    // make sure we are not prevent from further tries
                    this.overlay = null;
                    this.contentWrapper = null;
                    this.content = null;
                    this.caption = null;
                    this.parameters = null;
                    this.contentRect = Rect.Empty;
                }
                throw;
            }

            // open container
            overlay.Open();
            owner.OnDisplayOpened(this);
        }

        /// <summary>
        /// Destines the window
        /// </summary>
        public override void Close()
        {
            if (!IsOpen)
                return;

            // clear hooks 
            this.contentWrapper.SizeChanged -= OnContentWrapperSizeChanged;
            this.contentWrapper.CloseRequested -= OnContentWrapperCloseRequested;

            // no need for window
            overlay.Close();
            overlay = null;
            contentWrapper = null;

            // cleanup other fields
            this.content = null;
            this.caption = null;
            this.parameters = null;
            // An empty contentRect stops the next layout from trying to keep an old position,
            // since tryKeepPosition needs a positive width and height.
            this.contentRect = Rect.Empty;
            owner.OnDisplayClosed(this);
        }

        /// <summary>
        /// Indiccates if this display is opened or not.
        /// </summary>
        public override bool IsOpen
        {
            // FloatingDisplayProvider ist the single point where
            get { return (owner.OpenDisplay == this); }
        }
        #endregion

        #region IFloatingDisplay
        /// <summary>
        /// Gets or sets the closing keys.
        /// </summary>
        public ClosingKeys CloseOnKeyMode
        {
            get { return this.closeOnKeyMode; }

            set { this.closeOnKeyMode = value; }
        }

        /// <summary>
        /// Gets or sets the parameters previous given to Open().
        /// </summary>
        public FloatingDisplayParameters Parameters
        {
            get { return this.parameters; }

            set
            {
            this.parameters = value; 
            }
        }

        /// <summary>
        /// Requests to update current layout. Use only to force update, e.g. on
        /// resize of the underlying control or when the display has changed quite much.
        /// </summary>
        /// <param name="tryKeepPosition">When true, the provider tries to keep it's position even in reaction to the update.</param>
        public void UpdateLayout(bool tryKeepPosition)
        {
            // maybe our window is not open
            if (IsOpen == false)
                return;

            RawLayout(tryKeepPosition);
        }
        #endregion

        #region Internal Updates
        /// <summary>
        /// Gets the active instance id for this display
        /// </summary>
        internal int InstanceId
        {
            get { return instanceId; }
        }

        /// <summary>
        /// Gets the config of this instance
        /// </summary>
        internal FloatingDisplayConfig Configuration
        {
            get { return this.config; }
        }

        /// <summary>
        /// Gets an indicator if we currently have focus
        /// </summary>
        internal bool IsMousePositionInside
        {
            // contentWrapper is only dereferenced when open, because Close sets it to null.
            get { return IsOpen && this.contentWrapper.IsMouseOver; }
        }

        /// <summary>
        /// Determines if the display should be closed in reaction to a certain key.
        /// </summary>
        /// <param name="key">Key to be tested.</param>
        /// <returns></returns>
        internal bool ShouldCloseOnKey(Key key)
        {
            // CloseOnKeyMode is a flag set; each key closes only when its own flag bit is set, and
            // any other key never closes.
            switch(key)
            {
                case Key.Return: return ((this.closeOnKeyMode & ClosingKeys.Return) != 0);
                case Key.Escape: return ((this.closeOnKeyMode & ClosingKeys.Escape) != 0);
                case Key.Tab: return ((this.closeOnKeyMode & ClosingKeys.Tab) != 0);
                default: return false;
            }
        }

        /// <summary>
        /// Gets the last layout time
        /// </summary>
        internal DateTime LastLayoutTimestamp
        {
            get { return this.lastLayoutTimestamp; }
        }
        #endregion

        #region Notifications from contentWrapper
        /// <summary>
        /// Called when the content requests to close.
        /// </summary>
        /// <param name="sender">Sender of the request.</param>
        /// <param name="e">Event parameters.</param>
        private void OnContentWrapperCloseRequested(object sender, EventArgs e)
        {
            if (IsOpen == false)
                return;

            Close();
        }

        /// <summary>
        /// Reaction of the contentWrapper on size change of its desired size.
        /// </summary>
        private void OnContentWrapperSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // can only happen while open for content
            if (this.contentWrapper == null)
                return;

            RawLayout(tryKeepPosition: true);
        }
        #endregion

        #region Internal Implementation
        /// <summary>
        /// Creates a popup root of a type fitting exactly to the current content of the display.
        /// </summary>
        private IPopupRoot CreatePopupRoot()
        {
            // A content with focusable elements gets a window so it can take keyboard focus; any
            // other content gets a lightweight popup.
            WPFViewBase viewModel = content as WPFViewBase;
            if(viewModel != null && viewModel.HasFocusableElements)
                return new FloatingDisplayWindow();

            return new FloatingDisplayPopup();
        }


        /// <summary>
        /// Raw layout of the logical floating display logic. May open container if not open.
        /// </summary>
        /// <param name="tryKeepPosition">Optional parameter. True to try to keep the current place.</param>
        private void RawLayout(bool tryKeepPosition)
        {
            #region Setup data and create container

            // parameter logging:
            this.owner.Trace.WriteLine(TraceEventType.Verbose, "Layouting FloatingDisplay \"{0}\", tryKeepPosition={1}", this.ID, tryKeepPosition);

            // the underlying visualization root and its size
            UIElement mainContent = owner.MainWindow.MainContent;
            Size sizeAll = mainContent.RenderSize;

            // display content wrapper
            {
                // create if not open
                if (contentWrapper == null)
                {
                    // create wrapper with all the config we can possibly to define:
                    contentWrapper = new FloatingDisplayPanel();
                    contentWrapper.CloseRequested += OnContentWrapperCloseRequested;
                    contentWrapper.Caption = this.caption;
                    contentWrapper.Content = this.content;
                    // Measure against the whole main content so DesiredSize is valid below before
                    // the panel has been arranged.
                    contentWrapper.Measure(sizeAll); // note: does not return, but does update internal size

                    // hook updates of the content wrapper to adjust layout
                    contentWrapper.SizeChanged += OnContentWrapperSizeChanged;
                }
            }
            
            // temporary access the size of the panel
            Size sizeContent = contentWrapper.DesiredSize;

            // calculating local coordinates ...
            Point pos = new Point();
            Rect closeToArea = Rect.Empty;
            // Aligned and Fixed set pos directly; the CloseTo modes fill closeToArea, and pos is
            // then computed further down. An unreachable target falls back to centred alignment
            // with an empty area, so no connector is drawn.
            switch (this.parameters.PositionMode)
            {
                case PositionMode.Aligned:
                    // position by alignment
                    pos = CalculateAlignedPosition(this.parameters.Alignment, sizeAll, sizeContent);
                    break;

                case PositionMode.Fixed:
                    // note: fixed position should "behave" like screen coordinates,
                    // so we need conversion.

                    // case screen coordinates
                    pos = this.parameters.ScreenCoordinates ? mainContent.PointFromScreen(this.parameters.FixedPosition) : this.parameters.FixedPosition;
                    break;

                case PositionMode.CloseToArea:
                    // condition in position, close to area, is simple
                    if (this.parameters.ScreenCoordinates == false)
                    {
                        // no screen coordinates, we can just use
                        closeToArea = this.parameters.CloseToArea;
                    }
                    else
                    {
                        // convert from screen to local coordinates
                        Point localTopLeft = mainContent.PointFromScreen(this.parameters.CloseToArea.TopLeft);
                        closeToArea = new Rect(localTopLeft, this.parameters.CloseToArea.Size);
                    }

                    break;

                case PositionMode.CloseToControl:
                    // try to access the control
                    Rect controlRect;
                    if (owner.TryGetControlScreenArea(this.parameters.CloseToControl, out controlRect))
                    {
                        // convert points from screen to local control
                        Point localTopLeft = mainContent.PointFromScreen(controlRect.TopLeft);

                        // use converted controlRect as close-to area
                        closeToArea = new Rect(localTopLeft, controlRect.Size);
                    }
                    else
                    {
                        // user warning and error output
                        if (hasWarnedInaccessable == false)
                        {
                            hasWarnedInaccessable = true;
                            owner.Trace.WriteLine(TraceEventType.Error, "Floating display \"{0}\" cannot access control \"{1}\" for positioning!", this.ID, this.parameters.CloseToControl);
                        }

                        // simply use idle positioning for now.
                        closeToArea = Rect.Empty;
                        pos = CalculateAlignedPosition(FloatingDisplayAlignment.HCenter, sizeAll, sizeContent);
                    }
                    break;

                case PositionMode.CloseToDisplay:
                    // try to access the display
                    Rect displayRect;
                    if (owner.TryGetDisplayScreenArea(this.parameters.CloseToDisplay, out displayRect))
                    {
                        // convert points from screen to local coordinates
                        Point localTopLeft = mainContent.PointFromScreen(displayRect.TopLeft);

                        // use converted rectingle as close-to area
                        closeToArea = new Rect(localTopLeft, displayRect.Size);
                    }
                    else
                    {
                        // user warning and error output
                        if (hasWarnedInaccessable == false)
                        {
                            hasWarnedInaccessable = true;
                            owner.Trace.WriteLine(TraceEventType.Error, "Floating display \"{0}\" cannot access display \"{1}\" for positioning!", this.ID, this.parameters.CloseToDisplay.FullName);
                        }

                        // simply use idle positioning for now.
                        closeToArea = Rect.Empty;
                        pos = CalculateAlignedPosition(FloatingDisplayAlignment.HCenter, sizeAll, sizeContent);
                    }
                    break;

                case PositionMode.CloseToViewRegion:
                    // try to access the display
                    Rect viewRegionRect;
                    if (owner.TryGetViewRegionScreenArea(this.parameters.CloseToViewName, this.parameters.CloseToViewRegionId, out viewRegionRect))
                    {
                        // convert points from screen to local coordinates
                        Point localTopLeft = mainContent.PointFromScreen(viewRegionRect.TopLeft);

                        // use converted rectingle as close-to area
                        closeToArea = new Rect(localTopLeft, viewRegionRect.Size);
                    }
                    else
                    {
                        // user warning and error output
                        if (hasWarnedInaccessable == false)
                        {
                            hasWarnedInaccessable = true;
                            owner.Trace.WriteLine(TraceEventType.Error, "Floating display \"{0}\" cannot access region \"{1}\" on view \"{2}\" for positioning!", this.ID, this.parameters.CloseToViewRegionId, this.parameters.CloseToViewName);
                        }

                        // simply use idle positioning for now.
                        closeToArea = Rect.Empty;
                        pos = CalculateAlignedPosition(FloatingDisplayAlignment.HCenter, sizeAll, sizeContent);
                    }
                    break;

                default:
                    throw new ArgumentException("PositionMode");
            }

            // reprocess close to area case
            Rect connectionRect = Rect.Empty;
            // An area with zero width or height counts as no target, and the position from the
            // switch is kept.
            if (closeToArea.Width > 0 && closeToArea.Height > 0)
            {
                pos = CalculatePositionCloseToArea(closeToArea, out connectionRect, sizeAll, sizeContent);

                // try to keep position if requested
                if (tryKeepPosition && contentRect.Width > 0 && contentRect.Height > 0)
                {
                    Point oldPos = pos; // copy
                    Rect oldConn = connectionRect;

                    // now override scenario 
                    bool adjusted = false;
                    if (IsNear(pos.Y, contentRect.Y))
                    {
                        // so we might position the content left or right of the iTemplate item
                        if ((contentRect.Left <= closeToArea.Left && contentRect.Right >= closeToArea.Right)
                         || (contentRect.Left >= closeToArea.Left && contentRect.Right <= closeToArea.Right))
                        {
                            pos.X = contentRect.Left;
                            if (connectionRect.Width > 0)
                            {
                                connectionRect.X = Math.Max(contentRect.Left, closeToArea.Left);
                                connectionRect.Width = Math.Min(contentRect.Right, closeToArea.Right) - connectionRect.X;
                            }
                            adjusted = true;
                        }
                    }
                    if (!adjusted && IsNear(pos.X, contentRect.X))
                    {
                        // so we might openFloatingLogicalDisplay the content above or below the iTemplate item
                        if ((contentRect.Top <= closeToArea.Top && contentRect.Bottom >= closeToArea.Bottom)
                         || (contentRect.Top >= closeToArea.Top && contentRect.Bottom <= closeToArea.Bottom))
                        {
                            pos.Y = contentRect.Top;
                            if (connectionRect.Height > 0)
                            {
                                connectionRect.Y = Math.Max(contentRect.Top, closeToArea.Top);
                                connectionRect.Height = Math.Min(contentRect.Bottom, closeToArea.Bottom) - connectionRect.Y;
                            }
                            adjusted = true;
                        }
                    }

                    // rollback modification if necessary
                    if (adjusted && closeToArea.IntersectsWith(new Rect(pos, sizeContent)))
                    {
                        pos = oldPos;
                        connectionRect = oldConn;
                    }
                }
            }

            // store the content rect
            contentRect = new Rect(pos, sizeContent);


            // buidling path geometry
            Geometry geo = new RectangleGeometry(contentRect);

            // edge around wrapper with margin for stroke
            Rect outerRect = contentRect;
            // The outline is grown by strokeW2 on each side, so the stroke sits outside the filled
            // content.
            outerRect.Inflate(FloatingLogicalDisplay.strokeW2, FloatingLogicalDisplay.strokeW2);
            Geometry geoOutline = new RectangleGeometry(outerRect);

            // append the connector space if applicable
            if (connectionRect.Width > 0 && connectionRect.Height > 0)
            {
                geo = Geometry.Combine(geo, new RectangleGeometry(connectionRect), GeometryCombineMode.Union, null);

                Rect connectionOutline = connectionRect;
                connectionOutline.Inflate(FloatingLogicalDisplay.strokeW2, FloatingLogicalDisplay.strokeW2);
                geoOutline = Geometry.Combine(geoOutline, new RectangleGeometry(connectionOutline), GeometryCombineMode.Union, null);
            }

            // append the blind spot
            if (closeToArea.Width > 0 && closeToArea.Height > 0)
            {
                Rect closeToAreaOutline = closeToArea;
                closeToAreaOutline.Inflate(FloatingLogicalDisplay.strokeW2, FloatingLogicalDisplay.strokeW2);
                geoOutline = Geometry.Combine(geoOutline, new RectangleGeometry(closeToAreaOutline), GeometryCombineMode.Union, null);
            }

            // intersection with real main content
            Rect rect = new Rect(0, 0, sizeAll.Width, sizeAll.Height);
            RectangleGeometry rectIntersect = new RectangleGeometry(rect);
            geo = Geometry.Combine(geo, rectIntersect, GeometryCombineMode.Intersect, null);
            geoOutline = Geometry.Combine(geoOutline, rectIntersect, GeometryCombineMode.Intersect, null);

            // building geometry in window local coordinates 
            Rect visualizationArea = geo.Bounds;
            // The window is grown by windowOversize and then clipped back to the main content;
            // geometries are shifted so that the window's top-left becomes (0,0).
            visualizationArea.Inflate(FloatingLogicalDisplay.windowOversize, FloatingLogicalDisplay.windowOversize);
            Rect visualizationOutline = geoOutline.Bounds;
            visualizationOutline.Inflate(FloatingLogicalDisplay.strokeW2, FloatingLogicalDisplay.strokeW2);
            visualizationArea.Union(visualizationOutline);
            visualizationArea.Intersect(rect);
            TranslateTransform offset = new TranslateTransform(-visualizationArea.X, -visualizationArea.Y);
            geo.Transform = offset;
            geoOutline.Transform = offset;
            #endregion



            #region Creating container and setting values
            // validate if we need to create a container
            if (overlay == null)
            {
                overlay = CreatePopupRoot();
                overlay.Owner = (Window)owner.MainWindow;
                this.owner.Trace.WriteLine(TraceEventType.Verbose, "FloatingDisplays: Created popup root of type \"{0}\" for content of type \"{1}\"", this.overlay.GetType().Name, this.content.GetType().Name);
            }

            // position and size relative to the underlying visualization root
            overlay.SetSizeAndLocation(owner.MainWindow.MainContent, visualizationArea);

            
            // caption label hittest is based on the right or left center edge of the popup,
            // but if the geometry outline does not cover that point, we need to adjust the
            // caption label position
            bool isPopupOnRightSide = (pos.X > (sizeAll.Width / 2));
            Point captionLabelHittestPoint = new Point((isPopupOnRightSide ? contentRect.Right : contentRect.Left) - visualizationArea.X, contentRect.Top - visualizationArea.Y + 8);
            AdjustCaptionLabelIfNecessary(geoOutline, captionLabelHittestPoint, isPopupOnRightSide);
            #endregion


            // applying data to controls
            PopupControl popup = overlay.PopupControl;
            popup.ContentPanel.Content = contentWrapper;
            Canvas.SetLeft(popup.ContentPanel, pos.X - visualizationArea.X);
            Canvas.SetTop(popup.ContentPanel, pos.Y - visualizationArea.Y);
            popup.AreaBackground.Data = geo;
            popup.AreaOutline.Data = geoOutline;



            // statistics
            lastLayoutTimestamp = DateTime.Now;
        }


        /// <summary>
        /// Adjusts the caption label position if it fails to hittest against the exact center of the popup control
        /// </summary>
        /// <param name="geoOutline"></param>
        /// <param name="captionLabelHittestPoint"></param>
        void AdjustCaptionLabelIfNecessary(Geometry geoOutline, Point captionLabelHittestPoint, bool isPopupOnRightSide)
        {
            if (geoOutline == null || contentWrapper == null)
                return;

            Pen pen = new Pen
            {
                Thickness = overlay.PopupControl.areaOutline.StrokeThickness,
            };

            // If the outline stroke passes within 6 px of the point, the label already meets it;
            // otherwise it is pulled 6 px outward toward that edge.
            if (geoOutline.StrokeContains(pen, captionLabelHittestPoint, 6, ToleranceType.Absolute))
                return;

            contentWrapper.labelCaption.Margin = isPopupOnRightSide
                ? new Thickness(0, 0, -6, 0)
                : new Thickness(-6, 0, 0, 0);
        }


        /// <summary>
        /// Calculates a position of the panel when it should be placed on the borders
        /// of the visualization area.
        /// </summary>
        /// <param name="alignment">The aligment to use.</param>
        /// <param name="sizeAll">Size of the whole visualization.</param>
        /// <param name="sizeContent">Size of the content panel.</param>
        /// <returns></returns>
        private Point CalculateAlignedPosition(FloatingDisplayAlignment alignment, Size sizeAll, Size sizeContent)
        {
            // need to keep margin into account
            Thickness placeMargin = owner.ProviderConfiguration.PlaceMargin;
            double l = placeMargin.Left;
            double r = sizeAll.Width - placeMargin.Right;
            double t = placeMargin.Top;
            double b = sizeAll.Height - placeMargin.Bottom;

            // calc pseudo screen coordinates, e.g. use positions as if panel is nof outer visualization
            Point pos = new Point();
            switch (alignment & FloatingDisplayAlignment.HorizontalMask)
            {
                case FloatingDisplayAlignment.HCenter: pos.X = (l + r - sizeContent.Width) / 2; break;
                case FloatingDisplayAlignment.Left: pos.X = l; break;
                case FloatingDisplayAlignment.Right: pos.X = (r - sizeContent.Width); break;
                default: throw new ArgumentException("horizontal alignment");
            }
            // The vertical centre reuses the HCenter value under VerticalMask; any combination not
            // listed throws.
            switch (alignment & FloatingDisplayAlignment.VerticalMask)
            {
                case FloatingDisplayAlignment.HCenter: pos.Y = (t + b - sizeContent.Height) / 2; break;
                case FloatingDisplayAlignment.Top: pos.Y = t; break;
                case FloatingDisplayAlignment.Bottom: pos.Y = b - sizeContent.Height; break;
                default: throw new ArgumentException("vertical alignment");
            }

            return pos;
        }


        /// <summary>
        /// Tries to calculate a position which is close to a specified visual. This method tries to reduce
        /// cross-arrangements of the connection elements, resulting in a symmetric arrangements 
        /// even with a single sided connector.
        /// 
        /// Result rules are:
        ///  - Positions the display included with 1 strokeW2 next to the control, meaning with a very
        ///    narrow distance to the contol.
        /// 
        ///  - If the close-to area is not within the check region, the function tries to position with
        ///    prefereed side first, but if the display does not meet, the display is positioned on the
        ///    second side.
        ///    
        ///  - If the close-to area is within the check region, the function tries to position with
        ///    prefered side first, but if the display does not meet, the display is positioned on the
        ///    second side, if this is not possibly as well, the display is placed elsewhere by using
        ///    a vertical alignment.
        /// </summary>
        private Point CalculatePositionCloseToArea(Rect closeToArea, out Rect connectionRect, Size sizeAll, Size sizeContent)
        {
            // cache values and convert them into test coordinates which
            // results in lots of <= comparisions
            Thickness placeMargin = owner.ProviderConfiguration.PlaceMargin;
            double l = placeMargin.Left;
            double r = sizeAll.Width - placeMargin.Right;
            double t = placeMargin.Top;
            double b = sizeAll.Height - placeMargin.Bottom;
            Thickness checkMargin = owner.ProviderConfiguration.CheckMargin;
            double cmt = checkMargin.Top;
            double cmb = sizeAll.Height - checkMargin.Bottom; // inverted
            double cml = checkMargin.Left;
            double cmr = sizeAll.Width - checkMargin.Right; // inverted

            // values to be returned, both will be set in the rules below
            connectionRect = Rect.Empty;
            // Side placement is tried first only when the area lies vertically inside the check
            // margins and touches the left or right check band. Otherwise below and above are
            // tried first, and the loop retries once with side placement.
            bool iterative = ((closeToArea.Top >= cmt) && (closeToArea.Bottom <= cmb) && ((closeToArea.Left <= cml) || (closeToArea.Right >= cmr)));
            Rect closeToAreaStroke = closeToArea;
            // The panel is kept 4 px clear of the area, so the connector has a visible length.
            double d = 4;
            closeToAreaStroke.Inflate(d, d);
            while (true)
            {
                // case 1: place left or right (depends on closeToAreaStroke)
                if (iterative)
                {
                    // y centres the panel on the area, clamped to [t, b - height]; the connector's
                    // vertical span is the overlap of the panel and the area.
                    double y = Math.Min(Math.Max(t, (closeToArea.Top + closeToArea.Bottom - sizeContent.Height) / 2), b - sizeContent.Height);
                    double yLinkTop = Math.Max(closeToArea.Top, y);
                    double yLinkBottom = Math.Min(closeToArea.Bottom, y + sizeContent.Height);

                    // case R: place at right
                    if (closeToAreaStroke.Right + sizeContent.Width < r)
                    {
                        double x = Math.Max(l, closeToAreaStroke.Right);
                        if ((x - closeToArea.Right > 0) && (yLinkBottom > yLinkTop))
                            connectionRect = new Rect(closeToArea.Right, yLinkTop, x - closeToArea.Right, yLinkBottom - yLinkTop);
                        return new Point(x, y);
                    }
                    // case L: place at left
                    else if (closeToAreaStroke.Left - sizeContent.Width > l)
                    {
                        double x = (Math.Min(r, closeToAreaStroke.Left) - sizeContent.Width);
                        double xl = x + sizeContent.Width;
                        if ((closeToArea.Left - xl > 0) && (yLinkBottom > yLinkTop))
                            connectionRect = new Rect(xl, yLinkTop, closeToArea.Left - xl, yLinkBottom - yLinkTop);
                        return new Point(x, y);
                    }
                }

                // placing at center
                double xc = Math.Min(Math.Max(l, (closeToArea.Left + closeToArea.Right - sizeContent.Width) / 2), r - sizeContent.Width);
                double xLinkLeft = Math.Max(closeToArea.Left, xc);
                double xLinkRight = Math.Min(closeToArea.Right, xc + sizeContent.Width);

                // case B: place at bottom
                if (closeToAreaStroke.Bottom + sizeContent.Height < b)
                {
                    double y = Math.Max(closeToAreaStroke.Bottom, t);
                    if ((y - closeToArea.Bottom > 0) && (xLinkRight > xLinkLeft))
                        connectionRect = new Rect(xLinkLeft, closeToArea.Bottom, xLinkRight - xLinkLeft, y - closeToArea.Bottom);
                    return new Point(xc, y);
                }
                // case T: place at top
                if (t + sizeContent.Height <= closeToAreaStroke.Top) // place above
                {
                    double y = Math.Min(closeToAreaStroke.Top, b);
                    if ((closeToArea.Top - y > 0) && (xLinkRight > xLinkLeft))
                        connectionRect = new Rect(xLinkLeft, y, xLinkRight - xLinkLeft, closeToArea.Top - y);
                    return new Point(xc, y - sizeContent.Height);
                }

                // if we are already in iterative mode, the layout has failed
                if (iterative)
                {
                    owner.Trace.WriteLine(TraceEventType.Warning, "Layout of floating display \"{0}\" failed! Panel cannot be placed without covering parts of the related area \"{1}\"!", this.ID, closeToArea);

                    // lastly, we might need to negotiate position
                    double ypos = (closeToAreaStroke.Top > sizeAll.Height - closeToAreaStroke.Bottom)
                        ? Math.Max(0, closeToAreaStroke.Top - sizeContent.Height)
                        : Math.Min(sizeAll.Height - sizeContent.Height, closeToAreaStroke.Bottom);
                    return new Point(xc, ypos);
                }

                // make another try in iterative mode
                iterative = true;
            }
        }


        /// <summary>
        /// Tests if two values are near. Valid to compare screen coordinates.
        /// </summary>
        /// <param name="a">First value.</param>
        /// <param name="b">Second value.</param>
        /// <returns>True if near, else false.</returns>
        private static bool IsNear(double a, double b)
        {
            // Values less than 1 px apart count as equal, which absorbs rounding from coordinate
            // conversion.
            return Math.Abs(a - b) < 1;
        }
        #endregion
    }
}
