namespace Syritia.Text
{
    public enum IndentionMode
    {
        /// <summary>
        /// The numeric values are fixed explicitly, so reordering the members does not change them.
        /// </summary>
        None = 0,		// No text indention
        Block = 1,		// Indent code blocks
        Smart = 2,		// Use smart indention including code blocks
    };
}
