/*
 * Collects the services a program editor reaches through its context: application and
 * configuration settings, tree extenders, clipboard, command registry, rendering, selection, event
 * aggregation, manipulation, statement menus, simulation control, jogging service and jog
 * settings. ISimEditorEnvironment adds the text-editor side, including analyzers, file access and
 * debugging, and it creates and releases the main editor visual for a given program editor
 * context.
 */
using Caliburn.Micro;
using Create3D = TelveVo.Create3D;
using Contracts = BelneVel.Editors.Common.Contracts;
using ProgrammingCore = LanviTix.ProgrammingCore;
using System.Collections.Generic;
using System.Windows;
using LanviTix.ProgrammingCore.Tree;
using LanviTix.Programming.Commands.Clipboard;
using LanviTix.Programming.Grouping.Interfaces;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Editor
{
	public interface IProgramEditorEnvironment
	{
		Create3D.IAppConfigSettings AppConfigSettings { get; }
		IReadOnlyList<ITreeExtender> TreeExtenders { get; }
		IUXConfiguration UxConfiguration { get; }
		IClipboardManager ClipboardManager { get; }
		Create3D.IApplication Application { get; }
		ISimEditorEnvironment EditorEnvironment { get; }
		ProgrammingCore.ISimulationControl SimulationControl { get; }
		ICommandRegistry CommandRegistry { get; }
		Create3D.IRenderService RenderService { get; }
      Create3D.ISelectionManager SelectionManager { get; }
		IEventAggregator EventAggregator { get; }
		Create3D.IManipulateViewModel ManipulateViewModel { get; }
		IStatementMenuProvider StatementMenuProvider { get; }
      IProgramEditorJogSettings JogSettings { get; }
      Create3D.ITranslationRotationService JoggingService { get; }
	}

   /// <summary>
   /// Holds four read-only flags, in two pairs, that choose whether clicking or double-clicking in
   /// the statement tree jogs. In each pair, one flag carries a Path suffix.
   /// </summary>
   public interface IProgramEditorJogSettings
   {
      bool JogOnStatementTreeDoubleClickPath { get; }

      bool JogOnStatementTreeDoubleClick { get; }

      bool JogOnStatementTreeClickInJogPath { get; }

      bool JogOnStatementTreeClickInJog { get; }
   }

   /// <summary>
   /// Combines the common editor environment with the clipboard provider and the context actions
   /// renderer provider, so one object serves all three roles.
   /// </summary>
   public interface ISimEditorEnvironment: Contracts.IEditorEnvironment, BelneVel.Editors.Clipboard.IClipboardProvider, BelneVel.Editors.Common.ContextActions.IContextActionsRendererProvider
	{
      BelneVel.Krl2.Analysers.IAnalyzerManager AnalyzerManager { get; }

      Contracts.IFileAccess FileAccess { get; }

		/// <summary>
		/// Declared here as well as on IProgramEditorEnvironment, so each interface exposes its own
		/// event aggregator.
		/// </summary>
		IEventAggregator EventAggregator { get; }
		ProgrammingCore.Debugging.IDebugManager DebugManager { get; }

      /// <summary>
      /// Returns a WPF UIElement for a given editor context. ReleaseMainProgramEditor takes the
      /// same context type as its counterpart.
      /// </summary>
      UIElement CreateMainProgramEditor(IProgramEditorContext programEditorContext);

      void ReleaseMainProgramEditor(IProgramEditorContext programEditorContext);

      /// <summary>
      /// Both methods take a LandaliaTextEditor: one to initialize it, the other to mark it as the
      /// active editor.
      /// </summary>
      void InitializeEditor(BelneVel.Editors.Common.LandaliaTextEditor editor);

      void SetActiveEditor(BelneVel.Editors.Common.LandaliaTextEditor editor);
	}
}
