/*
 * Resolves the services the program editor depends on from the Caliburn.Micro IoC container once,
 * at construction, and exposes them as read-only properties. It also builds jog settings from
 * application configuration. The companion settings class reads four boolean flags that control
 * whether a click or double-click on a statement tree node jogs, with separate flags for jog and
 * jog-path modes.
 */
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using LanviTix.Programming.Commands.Clipboard;
using LanviTix.Programming.Grouping.Interfaces;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Tree;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Editor.Ui.Models
{
    /// <inheritdoc />
    public class ProgramEditorEnvironment : IProgramEditorEnvironment
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramEditorEnvironment" /> class.
        /// </summary>
        public ProgramEditorEnvironment()
        {
            // Resolved first because ProgramEditorJogSettings below reads from it; moving this
            // line after that one would pass a null settings object.
            AppConfigSettings = IoC.Get<IAppConfigSettings>();

            ManipulateViewModel = IoC.Get<IManipulateViewModel>();
            EventAggregator = IoC.Get<IEventAggregator>();
            SelectionManager = IoC.Get<ISelectionManager>();
            RenderService = IoC.Get<IRenderService>();
            CommandRegistry = IoC.Get<ICommandRegistry>();
            ClipboardManager = IoC.Get<IClipboardManager>();
            UxConfiguration = IoC.Get<IUXConfiguration>();
            Application = IoC.Get<IApplication>();
            EditorEnvironment = IoC.Get<ISimEditorEnvironment>();
            SimulationControl = IoC.Get<ISimulationControl>();
            StatementMenuProvider = IoC.Get<IStatementMenuProvider>();
            // ToList takes a snapshot of the extenders registered at this moment, so extenders
            // registered later are not seen by this environment.
            TreeExtenders = IoC.GetAll<ITreeExtender>().ToList();
            JogSettings = new ProgramEditorJogSettings(AppConfigSettings);
            JoggingService = IoC.Get<ITranslationRotationService>();
        }

        /// <inheritdoc />
        public IProgramEditorJogSettings JogSettings { get; }

        /// <inheritdoc />
        public IAppConfigSettings AppConfigSettings { get; }

        /// <inheritdoc />
        public IReadOnlyList<ITreeExtender> TreeExtenders { get; }

        /// <inheritdoc />
        public IUXConfiguration UxConfiguration { get; }

        /// <inheritdoc />
        public IClipboardManager ClipboardManager { get; }

        /// <inheritdoc />
        public IApplication Application { get; }

        /// <inheritdoc />
        public ISimEditorEnvironment EditorEnvironment { get; }

        /// <inheritdoc />
        public ISimulationControl SimulationControl { get; }

        /// <inheritdoc />
        public ICommandRegistry CommandRegistry { get; }

        /// <inheritdoc />
        public IRenderService RenderService { get; }

        /// <inheritdoc />
        public ISelectionManager SelectionManager { get; }

        /// <inheritdoc />
        public IEventAggregator EventAggregator { get; }

        /// <inheritdoc />
        public IManipulateViewModel ManipulateViewModel { get; }

        /// <inheritdoc />
        public IStatementMenuProvider StatementMenuProvider { get; }

        /// <inheritdoc />
        public ITranslationRotationService JoggingService { get; }
    }

    /// <summary>
    /// Holds the four jog-on-click flags as immutable values read once when the instance is built,
    /// so configuration changes made later do not reach an existing instance.
    /// </summary>
    internal class ProgramEditorJogSettings : IProgramEditorJogSettings
    {
        /// <summary>
        /// Key names do not all mirror the property names: this click-in-jog-path key feeds
        /// JogOnStatementTreeClickInJogPath, and the plain click key below feeds
        /// JogOnStatementTreeClickInJog.
        /// </summary>
        private const string JogPathWithStatementTreeClickKey = "JogOnStatementTreeClickInJogPath";
        private const string JogWithStatementTreeClickKey = "JogOnStatementTreeClickInJog";

        private const string JogPathWithStatementTreeDoubleClickKey = "JogOnStatementTreeDoubleClickPath";
        private const string JogWithStatementTreeDoubleClickKey = "JogOnStatementTreeDoubleClick";

        public ProgramEditorJogSettings(IAppConfigSettings appConfigSettings)
        {
            // All four reads pass true as the second argument of GetAppValue, so the flags share
            // one fallback value.
            JogOnStatementTreeClickInJog = appConfigSettings.GetAppValue(JogWithStatementTreeClickKey, true);
            JogOnStatementTreeClickInJogPath= appConfigSettings.GetAppValue(JogPathWithStatementTreeClickKey, true);

            JogOnStatementTreeDoubleClick = appConfigSettings.GetAppValue(JogWithStatementTreeDoubleClickKey, true);
            JogOnStatementTreeDoubleClickPath = appConfigSettings.GetAppValue(JogPathWithStatementTreeDoubleClickKey, true);
        }

        public bool JogOnStatementTreeDoubleClickPath { get; }
        public bool JogOnStatementTreeDoubleClick { get; }
        public bool JogOnStatementTreeClickInJogPath { get; }
        public bool JogOnStatementTreeClickInJog { get; }
    }
}
