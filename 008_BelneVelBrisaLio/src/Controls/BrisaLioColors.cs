using System.Drawing;

namespace BelneVel.BrisaLio.Controls
{
    /// <summary>
    /// English: Represent a static class that provide colors to BrisaLioButton control
    /// German:  Represent a static class that provide colors to BrisaLioButton control
    /// </summary>
    public static class BrisaLioColors
    {
        #region Fields

        /// <summary>
        /// Each field starts as Color.Empty and is filled on first read by its property, so every
        /// colour is only built when it is asked for.
        /// </summary>
        private static Color defaultBorderColor;
        private static Color defaultBottomColor;
        private static Color defaultGradientEndColor;
        private static Color defaultGradientStartColor;
        private static Color defaultMouseOverColor;
        private static Color defaultTopColor;
        private static Color mouseOverBottomGradientEndColor;
        private static Color mouseOverBottomGradientStartColor;
        private static Color mouseOverGradientEndTopColor;
        private static Color mouseOverGradientStartTopColor;
        private static Color normalBottomGradientEndColor;
        private static Color normalBottomGradientStartColor;
        private static Color normalGradientEndTopColor;
        private static Color normalxGradientStartTopColor;
        private static Color pressedBottomGradientEndColor;
        private static Color pressedBottomGradientStartColor;
        private static Color pressedGradientEndTopColor;
        private static Color pressedGradientStartTopColor;

        #endregion

        #region Properties

        /// <summary>
        /// English: Gets the default border color for BrisaLio buttons
        /// German:  Gets the default border color for BrisaLio buttons
        /// </summary>
        public static Color DefaultBorderColor
        {
            get
            {
                // Color.Empty marks a colour not built yet; once set, the value never changes, so
                // later reads return the stored colour.
                if (defaultBorderColor == Color.Empty)
                    defaultBorderColor = Color.FromArgb(0, 60, 116);

                return defaultBorderColor;
            }
        }

        /// <summary>
        /// English: Gets the default bottom color for BrisaLio buttons
        /// German:  Gets the default bottom color for BrisaLio buttons
        /// </summary>
        public static Color DefaultBottomColor
        {
            get
            {
                // Same value as DefaultGradientEndColor; the two are kept apart so each can be
                // retuned on its own.
                if (defaultBottomColor == Color.Empty)
                    defaultBottomColor = Color.FromArgb(214, 208, 197);

                return defaultBottomColor;
            }
        }

        /// <summary>
        /// English: Gets the default gradient end color for BrisaLio buttons
        /// German:  Gets the default gradient end color for BrisaLio buttons
        /// </summary>
        public static Color DefaultGradientEndColor
        {
            get
            {
                if (defaultGradientEndColor == Color.Empty)
                    defaultGradientEndColor = Color.FromArgb(214, 208, 197);

                return defaultGradientEndColor;
            }
        }

        /// <summary>
        /// English: Gets the default gradient start color for BrisaLio buttons
        /// German:  Gets the default gradient start color for BrisaLio buttons
        /// </summary>
        public static Color DefaultGradientStartColor
        {
            get
            {
                // Same value as DefaultTopColor, which lets the top edge blend into the start of
                // the default gradient.
                if (defaultGradientStartColor == Color.Empty)
                    defaultGradientStartColor = Color.FromArgb(244, 244, 240);

                return defaultGradientStartColor;
            }
        }

        /// <summary>
        /// English: Gets the default mouse over color for brisaLio buttons
        /// German:  Gets the default mouse over color for brisaLio buttons
        /// </summary>
        public static Color DefaultMouseOverColor
        {
            get
            {
                // A named colour, unlike the ARGB values elsewhere; it is compared with
                // Color.Empty like the rest, so it is still built only once.
                if (defaultMouseOverColor == Color.Empty)
                    defaultMouseOverColor = Color.Orange;

                return defaultMouseOverColor;
            }
        }

        /// <summary>
        /// English: Gets the default top border color of BrisaLio buttons
        /// German:  Gets the default top border color of BrisaLio buttons
        /// </summary>
        public static Color DefaultTopColor
        {
            get
            {
                if (defaultTopColor == Color.Empty)
                    defaultTopColor = Color.FromArgb(244, 244, 240);

                return defaultTopColor;
            }
        }

        /// <summary>
        /// English: Gets the mouse over bottom gradient end color for BrisaLio buttons
        /// German:  Gets the mouse over bottom gradient end color for BrisaLio buttons
        /// </summary>
        public static Color MouseOverBottomGradientEndColor
        {
            get
            {
                // The mouse-over colours form a warm band: the top runs from (255,255,228) to
                // (255,232,167) and the bottom from (255,215,103) to (255,230,158).
                if (mouseOverBottomGradientEndColor == Color.Empty)
                    mouseOverBottomGradientEndColor = Color.FromArgb(255, 230, 158);

                return mouseOverBottomGradientEndColor;
            }
        }

        /// <summary>
        /// English: Gets the mouse over bottom gradient start color for BrisaLio buttons 
        /// German:  Gets the mouse over bottom gradient start color for BrisaLio buttons 
        /// </summary>
        public static Color MouseOverBottomGradientStartColor
        {
            get
            {
                if (mouseOverBottomGradientStartColor == Color.Empty)
                    mouseOverBottomGradientStartColor = Color.FromArgb(255, 215, 103);

                return mouseOverBottomGradientStartColor;
            }
        }

        /// <summary>
        /// English: Gets the mouse over top end color for BrisaLio buttons
        /// German:  Gets the mouse over top end color for BrisaLio buttons
        /// </summary>
        public static Color MouseOverGradientEndTopColor
        {
            get
            {
                if (mouseOverGradientEndTopColor == Color.Empty)
                    mouseOverGradientEndTopColor = Color.FromArgb(255, 232, 167);

                return mouseOverGradientEndTopColor;
            }
        }

        /// <summary>
        /// English: Gets the mouse over top start color for BrisaLio buttons
        /// German:  Gets the mouse over top start color for BrisaLio buttons
        /// </summary>
        public static Color MouseOverGradientStartTopColor
        {
            get
            {
                if (mouseOverGradientStartTopColor == Color.Empty)
                    mouseOverGradientStartTopColor = Color.FromArgb(255, 255, 228);

                return mouseOverGradientStartTopColor;
            }
        }

        /// <summary>
        /// English: Gets the normal bottom end color for BrisaLio buttons
        /// German:  Gets the normal bottom end color for BrisaLio buttons
        /// </summary>
        public static Color NormalBottomGradientEndColor
        {
            get
            {
                // The bottom runs from the darker start (165,163,186) to the lighter end
                // (213,214,231), the reverse of the top half.
                if (normalBottomGradientEndColor == Color.Empty)
                    normalBottomGradientEndColor = Color.FromArgb(213, 214, 231);

                return normalBottomGradientEndColor;
            }
        }

        /// <summary>
        /// English: Gets the normal bottom start color for BrisaLio buttons
        /// German:  Gets the normal bottom start color for BrisaLio buttons
        /// </summary>
        public static Color NormalBottomGradientStartColor
        {
            get
            {
                if (normalBottomGradientStartColor == Color.Empty)
                    normalBottomGradientStartColor = Color.FromArgb(165, 163, 186);

                return normalBottomGradientStartColor;
            }
        }

        /// <summary>
        /// English: Gets the normal top end color for BrisaLio buttons
        /// German:  Gets the normal top end color for BrisaLio buttons
        /// </summary>
        public static Color NormalGradientEndTopColor
        {
            get
            {
                if (normalGradientEndTopColor == Color.Empty)
                    normalGradientEndTopColor = Color.FromArgb(188, 187, 212);

                return normalGradientEndTopColor;
            }
        }

        /// <summary>
        /// English: Gets the normal top start color for BrisaLio buttons
        /// German:  Gets the normal top start color for BrisaLio buttons
        /// </summary>
        public static Color NormalTopGradientStartColor
        {
            get
            {
                // Read through NormalTopGradientStartColor; the field's name is not the same as
                // the property's.
                if (normalxGradientStartTopColor == Color.Empty)
                    normalxGradientStartTopColor = Color.FromArgb(216, 218, 233);

                return normalxGradientStartTopColor;
            }
        }

        /// <summary>
        /// English: Gets the pressed bottom end color for BrisaLio buttons
        /// German:  Gets the pressed bottom end color for BrisaLio buttons
        /// </summary>
        public static Color PressedBottomGradientEndColor
        {
            get
            {
                if (pressedBottomGradientEndColor == Color.Empty)
                    pressedBottomGradientEndColor = Color.FromArgb(255, 225, 122);

                return pressedBottomGradientEndColor;
            }
        }

        /// <summary>
        /// English: Gets the pressed bottom start color for BrisaLio buttons
        /// German:  Gets the pressed bottom start color for BrisaLio buttons
        /// </summary>
        public static Color PressedBottomGradientStartColor
        {
            get
            {
                // The pressed bottom starts at (255,171,63), darker than its mouse-over
                // counterpart, so a pressed button reads deeper than a hovered one.
                if (pressedBottomGradientStartColor == Color.Empty)
                    pressedBottomGradientStartColor = Color.FromArgb(255, 171, 63);

                return pressedBottomGradientStartColor;
            }
        }

        /// <summary>
        /// English: Gets the pressed top end color for BrisaLio buttons
        /// German:  Gets the pressed top end color for BrisaLio buttons
        /// </summary>
        public static Color PressedTopGradientEndColor
        {
            get
            {
                if (pressedGradientEndTopColor == Color.Empty)
                    pressedGradientEndTopColor = Color.FromArgb(255, 187, 110);

                return pressedGradientEndTopColor;
            }
        }

        /// <summary>
        /// English: Gets the pressed top start color for BrisaLio buttons
        /// German:  Gets the pressed top start color for BrisaLio buttons
        /// </summary>
        public static Color PressedTopGradientStartColor
        {
            get
            {
                // Lightest of the pressed colours; the top fades from here to (255,187,110).
                if (pressedGradientStartTopColor == Color.Empty)
                    pressedGradientStartTopColor = Color.FromArgb(255, 217, 170);

                return pressedGradientStartTopColor;
            }
        }

        #endregion
    }
}
