/*
 * Solution lifecycle states; Empty and NoSolution are aliases of Closed.
 */
namespace Syritia.ObjectStore.Model
{
	public enum SolutionStates
	{
		Closed,
		Opening,
		Open,
		Saving,
		Closing,
		Dirty,
		Empty = Closed,
		NoSolution = Closed
	}
}
