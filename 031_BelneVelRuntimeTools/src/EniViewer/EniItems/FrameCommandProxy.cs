/*
 * Represents one frame command of a cyclic frame as a thick outline spanning its 10-byte header,
 * its data and a 2-byte trailer. It lazily builds the separate header, data and footer elements
 * that draw those parts. GetUIElements hands the caller all of these, including the data element's
 * input/output boxes, with the outline last. The outline turns red while hovered, and a tooltip
 * bound to this proxy stays up for 60 seconds. Redraws follow any property change of the shared
 * view model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BelneVel.Common;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.Eni;
using BelneVel.RuntimeTools.Common;

namespace BelneVel.RuntimeTools.EniViewer.EniItems
{
    public class FrameCommandProxy : FrameworkElement
    {
        private readonly CyclicFrameProxy owner;
        private readonly FrameCommand frameCommand;
        private readonly EniViewerViewModel root;
        private readonly Brush defaultBrush;
        private Brush currentBrush;
        private string xml;

        private FrameCommandHeaderProxy header;
        private FrameCommandDataProxy data;
        private FrameCommandFooterProxy footer;

        internal CyclicFrameProxy Owner
        {
            get { return this.owner; }
        }

        internal FrameCommand FrameCommand
        {
            get { return this.frameCommand; }
        }

        public FrameCommandProxy(EniViewerViewModel root, CyclicFrameProxy owner, FrameCommand frameCommand)
        {
            // Only the outline colour changes on hover; the default is kept for OnMouseLeave.
            this.currentBrush = this.defaultBrush = Brushes.Black;

            this.owner = owner;
            this.root = root;
            this.frameCommand = frameCommand;

            // The tooltip's DataContext is this proxy, so its markup can bind to public members
            // such as Xml.
            this.ToolTip = new FrameCommandToolTip() { DataContext = this };
            ToolTipService.SetShowDuration(this, 60000);
            this.root.PropertyChanged += RootPropertyChanged;
        }

        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            this.currentBrush = Brushes.Red;

            this.InvalidateVisual();
        }

        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            this.currentBrush = this.defaultBrush;

            this.InvalidateVisual();
        }

        private void RootPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.InvalidateVisual();
        }

        /// <summary>
        /// The XML is serialized once and cached; frameCommand is readonly, so the cached text
        /// stays in step with it. Text up to and including the first '&gt;' is cut before
        /// formatting, which removes a leading XML declaration if the serializer writes one.
        /// </summary>
        public string Xml
        {
            get
            {
                if (this.xml == null)
                {
                    string xml = SerializerHelper.ToString(this.FrameCommand);
                    this.xml = RuntimeTools.Common.Helpers.FormatXMLString(xml.Substring(xml.IndexOf('>') + 1));
                }
                return this.xml;
            }
        }

        /// <summary>
        /// Each part element is created on first access and reused, so every caller gets the same
        /// instance, and each instance subscribes to the view model only once.
        /// </summary>
        internal FrameCommandHeaderProxy Header
        {
            get
            {
                if (this.header == null)
                {
                    this.header = new FrameCommandHeaderProxy(this.root, this);
                }
                return this.header;
            }
        }

        internal FrameCommandDataProxy Data
        {
            get
            {
                if (this.data == null)
                {
                    this.data = new FrameCommandDataProxy(this.root, this);
                }
                return this.data;
            }
        }

        internal FrameCommandFooterProxy Footer
        {
            get
            {
                if (this.footer == null)
                {
                    this.footer = new FrameCommandFooterProxy(this.root, this);
                }
                return this.footer;
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // The outline starts at the same bit as the header, 10 bytes before InputOffs. Its
            // length covers header, data and the 2 trailing bytes: DataLength 4 gives (4 + 10 + 2)
            // * 8 = 128 bits.
            int bitOffset = this.root.MinBit + (FrameCommand.InputOffs - 10) * 8;
            int bitLength = (this.frameCommand.DataLength + 10 + 2) * 8;

            // With no fill, the header, data and footer boxes underneath stay visible through the
            // outline.
            drawingContext.DrawRectangle(
                null,
                new Pen(currentBrush, 3),
                new Rect(10 + bitOffset * this.root.BitWidth, 120, bitLength * this.root.BitWidth, 60));
        }

        /// <summary>
        /// If the caller adds these to a panel in this order, the outline comes last and is drawn
        /// above its parts. Data's InputsOutputs follow Data itself, so their boxes lie over the
        /// data block.
        /// </summary>
        public List<UIElement> GetUIElements()
        {
            List<UIElement> listUIElement = new List<UIElement>();

            listUIElement.Add(this.Header);
            listUIElement.Add(this.Data);
            foreach (var inputOutput in this.Data.InputsOutputs)
            {
                listUIElement.Add(inputOutput);
            }
            listUIElement.Add(this.Footer);

            listUIElement.Add(this);

            return listUIElement;
        }
    }
}
