/*
 * Typed list of converters that XAML fills as ConverterChain content.
 */
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace LanviTix.SafetyConfiguration.UI
{
	public sealed class ValueConverterCollection : Collection<IValueConverter>
	{
	}
}
