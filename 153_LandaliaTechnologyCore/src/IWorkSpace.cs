/*
 * Workspace with index and name; raises PropertyChanged when its properties change.
 */
using System.ComponentModel;

namespace Landalia.TechnologyCore
{
	public interface IWorkSpace : INotifyPropertyChanged
	{
		int Index { get; }
		string Name { get; }
	}
}
