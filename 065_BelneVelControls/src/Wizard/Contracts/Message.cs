/*
 * A piece of text paired with a Severity; both can be changed after construction.
 */
namespace BelneVel.Controls.Wizard.Contracts
{
    public class Message
    {
        public Message(string text, Severity severity)
        {
            Text = text;
            Severity = severity;
        }

        public string Text { get; set; }

        public Severity Severity { get; set; }
    }
}
