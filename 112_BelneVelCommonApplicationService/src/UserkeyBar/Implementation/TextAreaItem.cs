namespace BelneVel.Common.ApplicationServices.UserkeyBar.Implementation
{
    /// <summary>
    /// Represents an item on the layouted area. The mediator between kukavarproxy
    /// and layouted area. This class respresents a textitem on the layouted area.
    /// </summary>
    public class TextAreaItem : AreaItem
    {
        /// <summary>
        /// Immutable. Changing the text means setting a new item, which makes the layer raise its
        /// notification.
        /// </summary>
        string text;

        public TextAreaItem(string text)
        {
            this.text = text;
        }

        public string Text
        {
            get { return text; }
        }

        public override string ToString()
        {
            return string.Format("Txt: \"{0}\"",text);
        }
   }
}
