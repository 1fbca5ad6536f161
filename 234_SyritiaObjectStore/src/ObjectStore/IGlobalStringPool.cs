using System.Globalization;

namespace Syritia.ObjectStore
{
	public interface IGlobalStringPool
	{
		CultureInfo DefaultCulture { get; }
	}
}
