/*
 * One message parameter. KrlMessage formats its Value into the message text.
 */
namespace BelneVel.KrlInterpreter
{
    public class MessageParameter
    {
        public ParameterType ParameterType { get; set; }
        public object Value { get; set; }
    }
}
