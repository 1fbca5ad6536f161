namespace BelneVel.Common.Technology.Commands
{
    /// <summary>
    /// A move command using LIN.
    /// </summary>
    public class LinCommand : MovementCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LinCommand"/> class.
        /// </summary>
        public LinCommand()
            : base(new LinBehaviour())
        {
        }
    }
}
