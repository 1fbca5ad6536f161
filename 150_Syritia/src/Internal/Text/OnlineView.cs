/*
 * Overlays live values from a subscription on the visible text of an editor. Scroll and resize
 * events only set a request flag, and the next subscription notification then rebuilds the
 * subscription for the online items on visible lines and works out their screen boxes instead of
 * drawing. Later notifications turn each value into text cut to its box width, set a category and
 * tooltip, then color and paint every current box through NativeOnlineValueDrawing. The
 * constructor always requests a rebuild, so values appear only from the second notification on.
 * Dispose unhooks the events and deactivates, destroys and disposes the subscription.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Syritia.Online;
using Syritia.Online.Services;
using Syritia.Text;
using Syritia.Text.Internal.Text;
using Syncfusion.Windows.Forms.Edit;
using Syncfusion.Windows.Forms.Edit.Implementation.Parser;
using Syncfusion.Windows.Forms.Edit.Interfaces;
using Syncfusion.Windows.Forms.Edit.Utils;

namespace Syritia.Internal.Text
{
    internal class OnlineView : IDisposable
    {
        /// <summary>
        /// Text colors by category. Forced items use the Forced frame and background pair instead
        /// of the normal one.
        /// </summary>
        private static readonly Color BooleanTrueColor = Color.Red;
        private static readonly Color BooleanFalseColor = Color.Blue;
        private static readonly Color NumericalColor = Color.DarkGreen;
        private static readonly Color StringColor = Color.Black;
        private static readonly Color FrameColor = Color.FromArgb(253, 231, 102);
        private static readonly Color BackgroundColor = Color.FromArgb(255, 255, 204);
        private static readonly Color ForcedFrameColor = Color.Red;
        private static readonly Color ForcedBackgroundColor = Color.FromArgb(223, 209, 223);

        private readonly TextEditorControl textEditor;
        /// <summary>
        /// When set, each painted notification records the virtual point of the top line if the top
        /// line moved.
        /// </summary>
        private bool saveCursorPosition;
        /// <summary>
        /// Set by scrolling, resizing and the constructor. UpdateSubscription clears it, except
        /// when it returns early for an inactive subscription.
        /// </summary>
        private bool updateSubscriptionRequest;

        public OnlineView(TextEditorControl textEditor, IntelliScrollableControl currentViewControl, InternalOnlineSubscription subscription, bool saveCursorPosition)
        {
            this.textEditor = textEditor;
            this.CurrentViewControl = currentViewControl;
            this.saveCursorPosition = saveCursorPosition;

            this.CurrentOnlineValues = new Dictionary<OnlineItem, OnlineItemValue>();

            this.CurrentViewControl.HScrollBar.ValueChanged += HScrollBar_ValueChanged;
            this.CurrentViewControl.VScrollBar.ValueChanged += VScrollBar_ValueChanged;
            this.CurrentViewControl.SizeChanged += EditControl_SizeChanged;

            this.Subscription = subscription;
            this.Subscription.Notification += onlineSubscription_Notification;

            this.textEditor.Parser.RemeasureLines();
            this.RequestSubscriptionUpdate();
        }

        public IDictionary<OnlineItem, OnlineItemValue> CurrentOnlineValues { get; private set; }

        public IntelliScrollableControl CurrentViewControl { get; private set; }

        public Point SavedCursorPosition { get; set; }

        public InternalOnlineSubscription Subscription { get; set; }

        private void EditControl_SizeChanged(object sender, EventArgs e)
        {
            this.RequestSubscriptionUpdate();
        }

        private void HScrollBar_ValueChanged(object sender, EventArgs e)
        {
            this.RequestSubscriptionUpdate();
        }

        private void VScrollBar_ValueChanged(object sender, EventArgs e)
        {
            this.RequestSubscriptionUpdate();
        }

        private void onlineSubscription_Notification(object sender, OnlineNotification2EventArgs e)
        {
            // A pending rebuild takes the place of painting, and this notification's values are
            // dropped because the item set is about to change.
            if (this.updateSubscriptionRequest)
            {
                this.UpdateSubscription();
                return;
            }

            if (!this.Subscription.Active)
            {
                return;
            }

            if (this.textEditor.IsDisposed || this.textEditor.Disposing)
            {
                return;
            }

            // The start offset of the top line before painting is compared afterwards to detect a
            // scroll during the update.
            long topLineBackup = this.GetTopLine();
            foreach (var value in e.Values)
            {
                OnlineItem item = value.ClientHandle as OnlineItem;
                // "???" remains when there is no value, the handle is not an OnlineItem, or the
                // editor cannot convert the value.
                string realValue = "???";
                string displayValue = "???";

                if (value.Value != null && item != null)
                {
                    try
                    {
                        realValue = this.textEditor.ToString(value.Value, item);
                        // The display text is cut to the box width: width 4 and "12345" give
                        // "1234", and shorter text is kept whole.
                        displayValue = realValue.Substring(0, Math.Min(item.DisplayBox.Width, realValue.Length));
                    }
                    catch (NotSupportedException)
                    {
                    }
                }

                OnlineItemValue itemValue;
                // Values for items that are not in the current map, such as items from before the
                // last rebuild, are ignored.
                if (this.CurrentOnlineValues.TryGetValue(item, out itemValue))
                {
                    itemValue.RealValue = realValue;
                    itemValue.DisplayValue = displayValue;
                    itemValue.Category = GetOnlineValueCategory(value.Value);
                    itemValue.ToolTipValue = realValue;

                    // The tooltip gets a second line with the ToEUString form followed by
                    // item.Units when that conversion returns text.
                    string convertedString = this.textEditor.ValueConversionService.ToEUString(value.Value, item);
                    if (!string.IsNullOrEmpty(convertedString))
                    {
                        itemValue.ToolTipValue += "\n" + convertedString + item.Units;
                    }
                }
            }

            // Every current box is repainted, not only the ones in this notification, so items
            // without a new value keep their last text.
            this.DrawOnlineValues(this.CurrentOnlineValues);

            if (this.saveCursorPosition)
            {
                long topLine = this.GetTopLine();
                if (topLine != topLineBackup)
                {
                    // Records the virtual point of the new top line.
                    IParsePoint startPoint = this.textEditor.Parser.BaseStream.GetParsePoint(topLine);
                    CoordinatePoint coordPoint = this.textEditor.Parser.GetCoordinatePoint(startPoint, true, false);
                    this.SavedCursorPosition = coordPoint.VirtualPoint;
                }
            }
        }

        private void UpdateSubscription()
        {
            try
            {
                // Old boxes are dropped and each item of this level is flagged as deleted; the
                // flags take effect only when ApplyChanges runs below.
                this.CurrentOnlineValues.Clear();
                foreach (var value in this.Subscription.OnlineItems)
                {
                    value.Delete();
                }

                // Returning here skips the flag reset after the try block, so the rebuild runs
                // again on the next notification.
                if (!this.Subscription.Active)
                {
                    return;
                }

                int firstLine = this.GetFirstVisibleLine();
                int lastLine = this.GetLastVisibleLine();

                // The line range is inclusive at both ends.
                var onlineItems = this.textEditor.OnlineItems.Where(temp => temp.DisplayBox.Line >= firstLine && temp.DisplayBox.Line <= lastLine);

                foreach (var onlineItem in this.CreateOnlineItemValues(onlineItems))
                {
                    // Arrays and structures get a "(...)" box but are not subscribed, so they
                    // never receive a value. Every other item passes itself as the client handle,
                    // which the notification handler casts back.
                    if (!onlineItem.Key.IsArray && !onlineItem.Key.IsStructure)
                    {
                        this.Subscription.AddItem(onlineItem.Key.ItemId, onlineItem.Key);
                    }

                    this.CurrentOnlineValues[onlineItem.Key] = onlineItem.Value;
                }

                // Applying on this level rebuilds the shared subscription from the parent upward.
                this.Subscription.ApplyChanges();
            }
            catch (SyritiaCommunicationException)
            {
            }

            // Reached after success or after a communication failure, so a failed rebuild is not
            // retried until the next scroll, resize or request.
            this.updateSubscriptionRequest = false;
        }

        private long GetTopLine()
        {
            // Returns the character offset where the line at the top of the scrolled view starts,
            // not a line index. It is -1 when there is no parser or no line there.
            long topLine = -1;
            if (this.textEditor.Parser != null)
            {
                RenderedLine line = this.textEditor.Parser.GetLineByY(-this.textEditor.AutoScrollPosition.Y);
                if (line != null)
                {
                    topLine = line.LineStartPoint.Offset;
                }
            }

            return topLine;
        }

        private int GetLineForGraphicalPoint(Point point)
        {
            int lineIndex = -1;
            // Converts graphical to virtual to physical, and returns -1 when the point maps to no
            // text.
            Point virtualPoint = this.textEditor.Parser.GraphicalToVirtual(point);
            IParsePoint parsePoint = this.textEditor.Parser.VirtualToPhysical(virtualPoint);
            if (parsePoint != null)
            {
                lineIndex = parsePoint.Line;
            }

            return lineIndex;
        }

        private int GetFirstVisibleLine()
        {
            int lineIndex = this.GetLineForGraphicalPoint(new Point(0, this.CurrentViewControl.VScrollBar.Value));
            if (lineIndex == -1)
            {
                lineIndex = 0;
            }

            return lineIndex;
        }

        private int GetLastVisibleLine()
        {
            int lineIndex = this.GetLineForGraphicalPoint(new Point(0, this.CurrentViewControl.VScrollBar.Value + this.CurrentViewControl.ClientRectangle.Height));
            if (lineIndex == -1)
            {
                // When no line matches at the view's bottom, for example past the end of the text,
                // this falls back to LineCount so every remaining line counts as visible.
                lineIndex = textEditor.LineCount;
            }

            return lineIndex;
        }

        private static OnlineValueCategory GetOnlineValueCategory(object value)
        {
            // Anything that is not a bool or a string, including null, counts as Numerical.
            if (value is bool)
            {
                if ((bool) value)
                {
                    return OnlineValueCategory.BooleanTrue;
                }
                else
                {
                    return OnlineValueCategory.BooleanFalse;
                }
            }
            else
            {
                if (value is string)
                {
                    return OnlineValueCategory.String;
                }
                else
                {
                    return OnlineValueCategory.Numerical;
                }
            }
        }

        private IDictionary<OnlineItem, OnlineItemValue> CreateOnlineItemValues(IEnumerable<OnlineItem> onlineItems)
        {
            Dictionary<OnlineItem, OnlineItemValue> onlineItemValues = new Dictionary<OnlineItem, OnlineItemValue>();

            // Screen x is the graphical x minus the horizontal scroll plus the text draw offset; y
            // is the graphical y minus the vertical scroll.
            int drawOffset = this.textEditor.TextDrawOffset;

            int hScrollPosition = this.CurrentViewControl.HScrollBar.Value;
            int vScrollPosition = this.CurrentViewControl.VScrollBar.Value;

            foreach (OnlineItem item in onlineItems)
            {
                // Items whose start cannot be found in the parsed text get no box.
                IParsePoint itemStartPoint = this.textEditor.Parser.GetParsePoint(item.DisplayBox.Line, item.DisplayBox.StartColumn);
                if (itemStartPoint != null)
                {
                    Point virtualPoint = this.textEditor.Parser.PhysicalToVirtual(itemStartPoint);
                    RectangleF graphicalRect = this.textEditor.Parser.VirtualToGraphical(virtualPoint);

                    float graphicalX = graphicalRect.Location.X - hScrollPosition + drawOffset;
                    float graphicalY = graphicalRect.Location.Y - vScrollPosition;

                    // The width is measured by stepping Width columns from the start. A start at x
                    // 80, an end at x 120, scroll 30 and offset 20 give x 70 and width 40.
                    virtualPoint.X += item.DisplayBox.Width;
                    graphicalRect = this.textEditor.Parser.VirtualToGraphical(virtualPoint);

                    float graphicalWidth = graphicalRect.Left - hScrollPosition + drawOffset - graphicalX;
                    float graphicalHeight = graphicalRect.Height;

                    OnlineItemValue onlineValue;
                    if (!item.IsArray && !item.IsStructure)
                    {
                        onlineValue = new OnlineItemValue(string.Empty, string.Empty);
                    }
                    else
                    {
                        onlineValue = new OnlineItemValue("(...)", "(...)");
                    }

                    // The clip's left edge is raised to the draw offset so that a box scrolled
                    // partly off the left is not painted before the text area; its width is
                    // unchanged.
                    onlineValue.ClippingRectangle = new Rectangle((int) Math.Max(graphicalX, drawOffset), (int) graphicalY, (int) graphicalWidth, (int) graphicalHeight);
                    onlineValue.BoundingRectangle = new Rectangle((int) graphicalX, (int) graphicalY, (int) graphicalWidth, (int) graphicalHeight);
                    onlineItemValues[item] = onlineValue;
                }
            }

            return onlineItemValues;
        }

        private void DrawOnlineValues(IDictionary<OnlineItem, OnlineItemValue> onlineItemValues)
        {
            foreach (var onlineItemValue in onlineItemValues)
            {
                Color frameColor;
                Color backgroundColor;

                if (onlineItemValue.Key.Forced)
                {
                    frameColor = ForcedFrameColor;
                    backgroundColor = ForcedBackgroundColor;
                }
                else
                {
                    frameColor = FrameColor;
                    backgroundColor = BackgroundColor;
                }

                OnlineItemValue value;
                if (onlineItemValues.TryGetValue(onlineItemValue.Key, out value))
                {
                    Color color;
                    // Unknown, the category of a box that has never been updated, falls back to
                    // the string color.
                    switch (value.Category)
                    {
                        case OnlineValueCategory.BooleanTrue:
                            color = BooleanTrueColor;
                            break;
                        case OnlineValueCategory.BooleanFalse:
                            color = BooleanFalseColor;
                            break;
                        case OnlineValueCategory.Numerical:
                            color = NumericalColor;
                            break;
                        case OnlineValueCategory.String:
                            color = StringColor;
                            break;
                        default:
                            color = StringColor;
                            break;
                    }

                    onlineItemValue.Value.TextColor = color;
                    onlineItemValue.Value.BackgroundColor = backgroundColor;
                    onlineItemValue.Value.FrameColor = frameColor;
                }
            }

            IFormatManager formatManager = this.textEditor.Language;
            // Uses the font of the first format in the editor's language. The using block disposes
            // the drawing, and with it the Graphics from CreateGraphics.
            using (NativeOnlineValueDrawing drawing = new NativeOnlineValueDrawing(this.CurrentViewControl.CreateGraphics(), formatManager[0].Font))
            {
                foreach (OnlineItemValue value in onlineItemValues.Values)
                {
                    drawing.DrawText(value.DisplayValue, value.BoundingRectangle, value.ClippingRectangle, value.TextColor, value.FrameColor, value.BackgroundColor);
                }
            }
        }

        /// <summary>
        /// Only sets the flag; the rebuild happens on the next subscription notification.
        /// </summary>
        internal void RequestSubscriptionUpdate()
        {
            this.updateSubscriptionRequest = true;
        }

        ~OnlineView()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                CurrentViewControl.HScrollBar.ValueChanged -= HScrollBar_ValueChanged;
                CurrentViewControl.VScrollBar.ValueChanged -= VScrollBar_ValueChanged;
                CurrentViewControl.SizeChanged -= EditControl_SizeChanged;

                try
                {
                    // Deactivating before Destroy stops this level from re-raising values and, at
                    // the root, also stops the real subscription. Communication failures during
                    // teardown are ignored.
                    this.Subscription.Notification -= onlineSubscription_Notification;
                    this.Subscription.Active = false;
                    this.Subscription.Destroy();
                    this.Subscription.Dispose();
                }
                catch (SyritiaCommunicationException)
                {
                }
            }
        }
    }
}
