/*
 * A message carries these four flags, and each one is false unless set.
 */
namespace BelneVel.KrlInterpreter
{
    public class MessageOptions
    {
        public bool AdvanceRunStop { get; set; }
        public bool ClearOnReset { get; set; }
        public bool ClearOnSelect { get; set; }
        public bool LogMessage { get; set; }
    }
}
