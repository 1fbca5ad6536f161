/*
 * Lists the states a recorder can be in: ready, recording or playing.
 */
namespace Syritia.ObjectStore
{
	public enum RecorderStates
	{
		Ready,
		Recording,
		Playing,
	}
}
