namespace LanviTix.Properties
{
    /// <summary>
    /// How an info block shows its text: normal, as warning or as error, with an optional error message.
    /// </summary>
    public class InfoBlockStyle
    {
        public InfoBlockStyle(InfoTextStyle type, string errorMessage = null)
        {
            this.Type = type;
            this.ErrorMessage = errorMessage;
        }

        /// <summary>Plain text without warning or error.</summary>
        public static InfoBlockStyle Default => new InfoBlockStyle(InfoTextStyle.Normal);

        public InfoTextStyle Type { get; }

        public string ErrorMessage { get; }
    }
}
