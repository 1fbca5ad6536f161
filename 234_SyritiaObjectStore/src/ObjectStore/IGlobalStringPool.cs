/*
 * Declares a string pool's default culture and the set of cultures it lists.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Syritia.ObjectStore
{
	public interface IGlobalStringPool
	{
		CultureInfo DefaultCulture { get; }

		IEnumerable<CultureInfo> Cultures { get; }
	}
}
