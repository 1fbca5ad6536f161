/*
 * Supplies editor tooltips that show a variable's live value at the pointer position. HasToolTip
 * and GetToolTip both resolve a data identifier from the module's source or data file at the given
 * line and column. GetToolTip builds a VariableValueTooltip that starts loading at once, and
 * ToolTipClosed clears it so that its monitor is released.
 */
using System;
using System.IO;
using BelneVel.Contracts.DataAccess;
using BelneVel.EditorsAdapter.Common.Debugging;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.Memory;

namespace LanviTix.Programming.Editor.Ui.Debugger
{
    public class VariableValueTooltipProvider : IToolTipProvider
    {
        private readonly IKrlController controller;
        private readonly IKrlModule module;
        private readonly string filePath;

        public VariableValueTooltipProvider(IKrlController controller, IKrlModule module, string filePath)
        {
            this.controller = controller;
            this.module = module;
            this.filePath = filePath;
        }

        public bool HasToolTip(ToolTipInfo info)
        {
            return TryGetIdentifier(info, out _);
        }

        public ToolTipData GetToolTip(ToolTipInfo info)
        {
            if (!TryGetIdentifier(info, out DataIdentifier identifier))
            {
                return null;
            }

            // The identifier's path is reduced to its file name without extension, so a path
            // ending in prog.dat gives prog.
            var variableIdentifier = new VariableIdentifier(identifier.Name, Path.GetFileNameWithoutExtension(identifier.Path));
            var tooltip = new VariableValueTooltip();
            tooltip.LoadAsync(controller, variableIdentifier);

            return new ToolTipData(this)
            {
                Content = tooltip
            };
        }

        public void ToolTipClosed(ToolTipData data)
        {
            (data.Content as VariableValueTooltip)?.Clear();
        }

        private bool TryGetIdentifier(ToolTipInfo info, out DataIdentifier identifier)
        {
            if (module == null)
            {
                identifier = null;
                return false;
            }

            // The data file is searched when filePath is a data file, and the source file
            // otherwise. Any lookup exception is treated as no identifier rather than passed on.
            IKrlFile krlFile = !filePath.IsDatFile() ? module.SourceFile : module.DatFile;

            try
            {
                return DataIdentifierLogic.TryGetIdentifier(krlFile, info.Line, info.Column, out identifier);
            }
            catch (Exception)
            {
                identifier = null;
                return false;
            }
        }
    }
}
