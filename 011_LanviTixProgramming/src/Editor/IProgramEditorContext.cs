/*
 * Ties one simulation component to its editor environment, command set and editor view. Property
 * changes are raised through INotifyPropertyChanged, and IsDisposed lets holders check the context
 * before use after disposal.
 */
using System;
using System.ComponentModel;
using LanviTix.ProgrammingCore;
using Create3D = TelveVo.Create3D;

namespace LanviTix.Programming.Editor
{
	public interface IProgramEditorContext : IProgrammingContext, INotifyPropertyChanged, IDisposable
	{
		Create3D.ISimComponent Component { get; }
		IProgramEditorEnvironment Environment { get; }
		IProgramEditorCommands Commands { get; }
		ILandaliaProgramEditor Editor { get; }
		bool IsDisposed { get; }
	}
}
