using System;
using System.Collections.Generic;
using BelneVel.Common.ViewModel;

namespace BelneVel.Common.ApplicationServices.UserkeyBar.Implementation
{
    /// <summary>
    /// This class represents a muted layouted area, i.e. every instance of it
    /// that is created will be set as DataContext multiple times. E.g. in IUserkey or in IUserkeyBar.
    /// This will work due to the trick to have the topic registration in the instance of a bar
    /// and the IUserkey knows its bar!
    /// </summary>
    public class LayoutedArea : PropertyChangedNotifier,ILayoutedArea
    {
        LayoutedAreaLayer<ImageAreaItem> imageLayer;
        LayoutedAreaLayer<LedAreaItem> ledLayer;
        LayoutedAreaLayer<TextAreaItem> textLayer;

        /// <summary>
        /// Kept in drawing order so ClearAll reaches every layer. The control stacks image, LED and
        /// text in the same order.
        /// </summary>
        List<ILayoutedAreaLayer> availableLayers;

        /// <summary>
        /// Creates a new instance of LayoutedArea.
        /// </summary>
        public LayoutedArea()
        {
            imageLayer = new LayoutedAreaLayer<ImageAreaItem>();
            ledLayer = new LayoutedAreaLayer<LedAreaItem>();
            textLayer = new LayoutedAreaLayer<TextAreaItem>();

            availableLayers = new List<ILayoutedAreaLayer>();
            availableLayers.Add(imageLayer);
            availableLayers.Add(ledLayer);
            availableLayers.Add(textLayer);
        }


        public LayoutedAreaLayer<ImageAreaItem> ImageLayer
        {
            get { return imageLayer; }
        }

        public LayoutedAreaLayer<LedAreaItem> LedLayer
        {
            get { return ledLayer; }
        }

        public LayoutedAreaLayer<TextAreaItem> TextLayer
        {
            get { return textLayer; }
        }

        /// <summary>
        /// Null text is rejected. Use the layer's Clear method to remove text.
        /// </summary>
        public void SetText(LayoutPosition position, string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            textLayer.InternalSetItem(position, new TextAreaItem(text));
        }

        /// <summary>
        /// On false, text is an empty string and never null.
        /// </summary>
        public bool TryGetText(LayoutPosition position, out string text)
        {
            text = String.Empty;
            
            if (TextLayer.IsEmpty || (TextLayer[position] == null))
            {
                return false;
            }
            
            text = TextLayer[position].Text;

            return true;
        }

        public void SetImage(LayoutPosition position, Uri source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            imageLayer.InternalSetItem(position, new ImageAreaItem(source));
        }

        public void SetImage(LayoutPosition position, System.Windows.Media.Imaging.BitmapImage source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            imageLayer.InternalSetItem(position, new ImageAreaItem(source));
        }

        public void SetLed(LayoutPosition position, LedType ledType, LedSize ledSize)
        {
            ledLayer.InternalSetItem(position, new LedAreaItem(ledType, ledSize));
            // Also notifies for the whole LED layer, not only for the changed cell.
            FirePropertyChanged("LedLayer");
        }

        public void ClearAll()
        {
            availableLayers.ForEach(layer => layer.ClearAll());
        }

    }
}
