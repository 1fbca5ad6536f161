/*
 * Contract for checking whether a value lies within a UxProperty's limits.
 */
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
	public interface IUxPropertyExtensions
	{
		bool IsInBorders<T>(UxProperty<T> property, T value);
	}
}
