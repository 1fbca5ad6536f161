namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor
{
    using System.Drawing;

    using BelneVel.SignalConnection.Common.KrcSpecific;

    /// <summary>
    /// Describes a area where the signal editor will accept any user input in detail.
    /// </summary>
    public class EditArea
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditArea"/> class.
        /// </summary>
        /// <param name="rect">The rectangle.</param>
        /// <param name="context">The context.</param>
        /// <param name="dataContent">Content of the data.</param>
        public EditArea(Rectangle rect, IFdtSignal context, AreaEditProperty dataContent)
        {
            this.Area = rect;
            this.Context = context;
            this.DataContent = dataContent;
        }

        /// <summary>
        /// Gets the area.
        /// </summary>
        /// <value>
        /// The area.
        /// </value>
        public Rectangle Area { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can be created.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance can be created,otherwise <c>false</c>.
        /// </value>
        public bool CanCreate
        {
            get
            {
                // Only a whole-signal area can start a new signal.
                return this.DataContent == AreaEditProperty.Signal;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can cycle through.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance can cycle through, otherwise <c>false</c>.
        /// </value>
        public bool CanCycleThrough
        {
            get
            {
                return this.DataContent == AreaEditProperty.SignalKind;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can edit text.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance can edit text, otherwise <c>false</c>.
        /// </value>
        public bool CanEditText
        {
            get
            {
                // Both the name and the bit length are entered as text.
                return this.DataContent == AreaEditProperty.Name || this.DataContent == AreaEditProperty.BitLength;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can move up/down.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance can move up/down, otherwise <c>false</c>.
        /// </value>
        public bool CanMoveUpDown
        {
            get
            {
                // Drag and swap areas respond to vertical movement.
                return this.DataContent == AreaEditProperty.DragBitLength || this.DataContent == AreaEditProperty.Swap;
            }
        }

        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>
        /// The context.
        /// </value>
        public IFdtSignal Context { get; }

        /// <summary>
        /// Gets the type of the data content.
        /// </summary>
        /// <value>
        /// The type of the data content.
        /// </value>
        public AreaEditProperty DataContent { get; }
    }
}
