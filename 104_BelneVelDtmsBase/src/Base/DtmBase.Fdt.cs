using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Xml.DTMStateSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTUserMessageSchema;

namespace BelneVel.Dtms.Base.Base
{
    /// <summary>
    /// The FDT services the base DTM answers itself: offline compare and verify, documentation,
    /// device status, single item access on the DTM variables, user messages and communication
    /// abort. The online compare against the device is not offered by the base DTM and answers null.
    /// </summary>
    public abstract partial class DtmBase
    {
        /// <summary>
        /// The DTM whose parameters Compare checks against, set by InitCompare.
        /// </summary>
        private IDtmParameter compareDtm;

        /// <summary>
        /// The documentation is the DTM's parameter document, whatever function it is asked for.
        /// </summary>
        private string GetDocumentation(string functionCall)
        {
            return GetParameters("FDT");
        }

        private bool InitCompare(string systemTag)
        {
            compareDtm = Container?.GetDtmForSystemTag(systemTag) as IDtmParameter;
            return compareDtm != null;
        }

        /// <summary>
        /// The parameter documents count as equal when they only differ in the system tag.
        /// </summary>
        private bool Compare()
        {
            if (compareDtm == null)
                return false;
            string other = compareDtm.GetParameters("FDT");
            if (other == null)
                return false;
            DTMParameterRoot otherParameters = DTMParameterRoot.Parse(other);
            if (otherParameters.DtmDevice != null)
                otherParameters.DtmDevice.fdt_tag = SystemTag;
            return otherParameters.ToString() == Parameters.ToString();
        }

        private bool ReleaseCompare()
        {
            compareDtm = null;
            return true;
        }

        /// <summary>
        /// The data set is valid when the DTM holds a device description and its parameters can be
        /// written out.
        /// </summary>
        private bool Verify()
        {
            return DeviceDescription != null && Parameters != null;
        }

        private string CompareOnline()
        {
            return null;
        }

        /// <summary>
        /// The status is the FDT state the DTM's current state stands for.
        /// </summary>
        private string GetDeviceStatus()
        {
            return new DTMStateRoot { DtmStateTransition = new DtmStateTransition { CurrentState = new CurrentState { fdt_dtmStateMachine = CurrentState.ToDtmStateMachine() } } }.ToString();
        }

        /// <summary>
        /// The items are the DTM variables of the parameter document, with their values.
        /// </summary>
        private string GetItemList()
        {
            return SerializerHelper.ToString(ItemsOf(Parameters));
        }

        /// <summary>
        /// Answers the items named in the selection with their values; unknown names are skipped.
        /// </summary>
        private string Read(string itemSelectionList)
        {
            DtmVariable[] selection = SerializerHelper.Parse<DtmVariables>(itemSelectionList).DtmVariable ?? new DtmVariable[0];
            DtmVariables items = ItemsOf(Parameters);
            items.DtmVariable = items.DtmVariable.Where(item => selection.Any(selected => selected.name == item.name)).ToArray();
            return SerializerHelper.ToString(items);
        }

        /// <summary>
        /// Writes the items through the parameter document and answers them as read back.
        /// </summary>
        private string Write(string itemList)
        {
            DTMParameterRoot parameters = Parameters;
            parameters.DtmDevice.ExportedVariables = new ExportedVariables { fdt_DtmVariables = SerializerHelper.Parse<DtmVariables>(itemList) };
            Parameters = parameters;
            return Read(itemList);
        }

        private static DtmVariables ItemsOf(DTMParameterRoot parameters)
        {
            return parameters.DtmDevice.ExportedVariables?.fdt_DtmVariables ?? new DtmVariables { name = "DtmVariables", DtmVariable = new DtmVariable[0] };
        }

        /// <summary>
        /// The frame ended the communication: running actions are cancelled and an online DTM
        /// goes to the online error state.
        /// </summary>
        private void OnAbort(string communicationReference)
        {
            Interfaces.IAction[] running;
            lock (actions)
                running = actions.Values.ToArray();
            foreach (var action in running)
            {
                if (action.Cancel())
                    ActionCompleted(action);
            }
            if ((CurrentState & DtmStates.DTMOnline) != 0)
                CurrentState = DtmStates.OnlineError;
        }

        /// <summary>
        /// Shows the message through the frame's dialog service; a frame without one gets a local
        /// message box. The text and title are resource names, the text formatted with the
        /// parameters.
        /// </summary>
        private FDTUserMessage UserMessage(string textResource, string titleResource, MessageBoxIcon icon, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, object[] parameters)
        {
            string text = GetLocalizedString(textResource);
            if (parameters != null && parameters.Length > 0)
                text = string.Format(CurrentCulture, text, parameters);
            string title = GetLocalizedString(titleResource);
            var message = new FDTUserMessage
            {
                title = title,
                messageType = ToMessageType(icon),
                messageButtons = ToMessageButtons(buttons),
                messageDefault = ToMessageDefault(buttons, defaultButton),
                TextLine = (text ?? string.Empty).Split('\n').Select(line => new TextLine { fdt_string = line.TrimEnd('\r') }).ToArray()
            };
            if (Container is IFdtDialog dialog)
            {
                string answer = dialog.UserDialog(Guid.NewGuid().ToString(), new FDTUserMessageRoot { FDTUserMessage = message }.ToString());
                return FDTUserMessageRoot.Parse(answer).FDTUserMessage;
            }
            message.resultMessage = ToResultMessage(System.Windows.Forms.MessageBox.Show(text, title, buttons, icon, defaultButton));
            message.resultMessageSpecified = true;
            return message;
        }

        private static messageType ToMessageType(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error: return messageType.messageStop;
                case MessageBoxIcon.Warning: return messageType.messageExclamation;
                case MessageBoxIcon.Question: return messageType.messageQuestion;
                default: return messageType.messageInformation;
            }
        }

        private static messageButtons ToMessageButtons(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.AbortRetryIgnore: return messageButtons.buttonsAbortRetryIgnore;
                case MessageBoxButtons.OKCancel: return messageButtons.buttonsOkCancel;
                case MessageBoxButtons.RetryCancel: return messageButtons.buttonsRetryCancel;
                case MessageBoxButtons.YesNo: return messageButtons.buttonsYesNo;
                case MessageBoxButtons.YesNoCancel: return messageButtons.buttonsYesNoCancel;
                default: return messageButtons.buttonsOk;
            }
        }

        /// <summary>
        /// The default button is given by position, so its meaning depends on the button set.
        /// </summary>
        private static messageDefault ToMessageDefault(MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            int index = defaultButton == MessageBoxDefaultButton.Button3 ? 2 : defaultButton == MessageBoxDefaultButton.Button2 ? 1 : 0;
            messageDefault[] order;
            switch (buttons)
            {
                case MessageBoxButtons.AbortRetryIgnore: order = new[] { messageDefault.buttonAbort, messageDefault.buttonRetry, messageDefault.buttonIgnore }; break;
                case MessageBoxButtons.OKCancel: order = new[] { messageDefault.buttonOk, messageDefault.buttonCancel }; break;
                case MessageBoxButtons.RetryCancel: order = new[] { messageDefault.buttonRetry, messageDefault.buttonCancel }; break;
                case MessageBoxButtons.YesNo: order = new[] { messageDefault.buttonYes, messageDefault.buttonNo }; break;
                case MessageBoxButtons.YesNoCancel: order = new[] { messageDefault.buttonYes, messageDefault.buttonNo, messageDefault.buttonCancel }; break;
                default: order = new[] { messageDefault.buttonOk }; break;
            }
            return order[Math.Min(index, order.Length - 1)];
        }

        private static resultMessage ToResultMessage(DialogResult result)
        {
            switch (result)
            {
                case DialogResult.Abort: return resultMessage.buttonAbort;
                case DialogResult.Cancel: return resultMessage.buttonCancel;
                case DialogResult.Ignore: return resultMessage.buttonIgnore;
                case DialogResult.No: return resultMessage.buttonNo;
                case DialogResult.OK: return resultMessage.buttonOk;
                case DialogResult.Retry: return resultMessage.buttonRetry;
                case DialogResult.Yes: return resultMessage.buttonYes;
                default: return resultMessage.nobutton;
            }
        }
    }
}
