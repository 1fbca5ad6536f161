namespace BelneVel.Controls.ColorTextBox
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// A simple colorizer to highlight regex text.
    /// </summary>
    internal class DefaultColorizer : IColorizer, IFormattingParameters
    {
        private bool isCaseSensitive;

        private Regex testRegEx;

        private string textToFormat;

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultColorizer"/> class.
        /// </summary>
        /// <param name="searchText">The search text.</param>
        /// <param name="foreground">The foreground brush.</param>
        /// <param name="highlightingBackground">The highlighting background brush.</param>
        /// <param name="ignoreCase">if set to <c>true</c> the match cases if not it does not.</param>
        public DefaultColorizer(string searchText, Brush foreground, Brush highlightingBackground, bool ignoreCase)
        {
            // Both the TextToFormat and IsCaseSensitive setters rebuild the regex, so the
            // constructor builds it twice.
            this.TextToFormat = searchText;
            this.Foreground = foreground;
            this.Background = highlightingBackground;
            this.IsCaseSensitive = ignoreCase;
        }

        /// <summary>
        /// Gets or sets the background brush.
        /// </summary>
        public Brush Background { get; set; }

        /// <summary>
        /// Gets or sets the foreground brush.
        /// </summary>
        public Brush Foreground { get; set;}

        /// <summary>
        /// Gets or sets a value indicating whether this colorizer is case sensitive.
        /// </summary>
        public bool IsCaseSensitive
        {
            get
            {
                return this.isCaseSensitive;
            }

            set
            {
                this.isCaseSensitive = value;
                BuildRegex();
            }
        }

        /// <summary>
        /// Gets or sets the regex text to highlight in the text.
        /// </summary>
        public string TextToFormat
        {
            get
            {
                return this.textToFormat;
            }

            set
            {
                this.textToFormat = value;
                BuildRegex();
            }
        }

        /// <summary>
        /// Formats the <paramref name="formattedText"/> text using knowledge of the textbox. This will change the foreground and background of the <paramref name="formattedText"/>.
        /// </summary>
        /// <param name="formattedText">Text that needs to be colorized.</param>
        /// <returns>The regions to highlight.</returns>
        public IEnumerable<BackgroundInfo> Colorize(FormattedText formattedText)
        {
            IList<BackgroundInfo> highlights = new List<BackgroundInfo>();
            // A null or empty search gives no highlights. This also keeps the null regex left by
            // BuildRegex from being used.
            if (string.IsNullOrEmpty(this.TextToFormat))
            {
                return highlights;
            }

            // Matches come left to right and do not overlap. Searching "aa" in "aaa" highlights
            // only index 0.
            for (Match match = this.testRegEx.Match(formattedText.Text); match.Success; match = match.NextMatch())
            {
                // With a null Foreground, matched text keeps the brush the FormattedText was built
                // with.
                if (this.Foreground != null)
                {
                    formattedText.SetForegroundBrush(
                        this.Foreground,
                        match.Index,
                        match.Length);
                }

                if (this.Background != null)
                {
                    // Geometry is built from origin (0, 0), so the bounds are in text coordinates.
                    // The caller adds its own offset.
                    Geometry geometry = formattedText.BuildHighlightGeometry(
                        new Point(0, 0),
                        match.Index,
                        match.Length);
                    // A match with no highlight geometry gets no rectangle, though its foreground
                    // is still set.
                    if (geometry != null)
                    {
                        highlights.Add(new BackgroundInfo(geometry.Bounds, this.Background));
                    }
                }
            }

            return highlights;
        }

        /// <summary>
        /// Builds the regular expression match highlighter.
        /// </summary>
        private void BuildRegex()
        {
            // A null pattern leaves no regex. Colorize checks TextToFormat first, so it never
            // reaches the null.
            if (this.TextToFormat == null)
            {
                this.testRegEx = null;
                return;
            }

            if (this.IsCaseSensitive)
            {
                // Escaping makes the search literal: "a.b" matches only "a.b", never "axb".
                this.testRegEx = new Regex(Regex.Escape(this.TextToFormat));
            }
            else
            {
                this.testRegEx = new Regex(Regex.Escape(this.TextToFormat), RegexOptions.IgnoreCase);
            }
        }
    }
}
