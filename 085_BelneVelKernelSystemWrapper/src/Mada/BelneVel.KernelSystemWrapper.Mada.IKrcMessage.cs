/*
 * Read-only view of one kernel message: two numbers, a short text and three parameter strings.
 */
namespace BelneVel.KernelSystemWrapper.Mada
{
    public interface IKrcMessage
	{
        int KrcMsgNo { get; }
        ushort InternalStateMsgNo { get; }
    	string KrcMsgShortTxt { get; }
    	string Parameter1 { get; }
    	string Parameter2 { get; }
    	string Parameter3 { get; } 
	}
}
