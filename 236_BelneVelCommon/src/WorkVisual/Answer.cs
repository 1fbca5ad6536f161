namespace BelneVel.Common.WorkVisual
{
    /// <summary>
    /// An answer the user can give to a question; the predefined answers are compared by reference.
    /// </summary>
    public sealed class Answer
    {
        public static readonly Answer None = new Answer("None", string.Empty);
        public static readonly Answer Ok = new Answer("Ok", "OK");
        public static readonly Answer Cancel = new Answer("Cancel", "Cancel");
        public static readonly Answer Yes = new Answer("Yes", "Yes");
        public static readonly Answer No = new Answer("No", "No");

        private Answer(string value, string text)
        {
            this.Value = value;
            this.Text = text;
        }

        public static Answer[] OkCancel
        {
            get { return new[] { Ok, Cancel }; }
        }

        public static Answer[] YesNo
        {
            get { return new[] { Yes, No }; }
        }

        public static Answer[] YesNoCancel
        {
            get { return new[] { Yes, No, Cancel }; }
        }

        /// <summary>The name of the answer.</summary>
        public string Value { get; }

        /// <summary>The button text.</summary>
        public string Text { get; }

        public override string ToString()
        {
            return this.Value;
        }
    }
}
