namespace BelneVel.Dtms.Common.Xml.FDTUserMessageSchema {
    using System;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    internal static class EnumerationHelper {
        
        internal static messageType ParsemessageType(string value) {
            switch (value) {
                case "messageExclamation":
                    return messageType.messageExclamation;
                case "messageInformation":
                    return messageType.messageInformation;
                case "messageQuestion":
                    return messageType.messageQuestion;
                case "messageStop":
                    return messageType.messageStop;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for messageType");
            }
        }
        
        internal static string ToString(this messageType value) {
            switch (value) {
                case messageType.messageExclamation:
                    return "messageExclamation";
                case messageType.messageInformation:
                    return "messageInformation";
                case messageType.messageQuestion:
                    return "messageQuestion";
                case messageType.messageStop:
                    return "messageStop";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo messageType");
            }
        }
        
        internal static messageButtons ParsemessageButtons(string value) {
            switch (value) {
                case "buttonsAbortRetryIgnore":
                    return messageButtons.buttonsAbortRetryIgnore;
                case "buttonsOk":
                    return messageButtons.buttonsOk;
                case "buttonsOkCancel":
                    return messageButtons.buttonsOkCancel;
                case "buttonsRetryCancel":
                    return messageButtons.buttonsRetryCancel;
                case "buttonsYesNo":
                    return messageButtons.buttonsYesNo;
                case "buttonsYesNoCancel":
                    return messageButtons.buttonsYesNoCancel;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for messageButtons");
            }
        }
        
        internal static string ToString(this messageButtons value) {
            switch (value) {
                case messageButtons.buttonsAbortRetryIgnore:
                    return "buttonsAbortRetryIgnore";
                case messageButtons.buttonsOk:
                    return "buttonsOk";
                case messageButtons.buttonsOkCancel:
                    return "buttonsOkCancel";
                case messageButtons.buttonsRetryCancel:
                    return "buttonsRetryCancel";
                case messageButtons.buttonsYesNo:
                    return "buttonsYesNo";
                case messageButtons.buttonsYesNoCancel:
                    return "buttonsYesNoCancel";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo messageButtons");
            }
        }
        
        internal static messageDefault ParsemessageDefault(string value) {
            switch (value) {
                case "buttonAbort":
                    return messageDefault.buttonAbort;
                case "buttonRetry":
                    return messageDefault.buttonRetry;
                case "buttonIgnore":
                    return messageDefault.buttonIgnore;
                case "buttonOk":
                    return messageDefault.buttonOk;
                case "buttonCancel":
                    return messageDefault.buttonCancel;
                case "buttonYes":
                    return messageDefault.buttonYes;
                case "buttonNo":
                    return messageDefault.buttonNo;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for messageDefault");
            }
        }
        
        internal static string ToString(this messageDefault value) {
            switch (value) {
                case messageDefault.buttonAbort:
                    return "buttonAbort";
                case messageDefault.buttonRetry:
                    return "buttonRetry";
                case messageDefault.buttonIgnore:
                    return "buttonIgnore";
                case messageDefault.buttonOk:
                    return "buttonOk";
                case messageDefault.buttonCancel:
                    return "buttonCancel";
                case messageDefault.buttonYes:
                    return "buttonYes";
                case messageDefault.buttonNo:
                    return "buttonNo";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo messageDefault");
            }
        }
        
        internal static resultMessage ParseresultMessage(string value) {
            switch (value) {
                case "nobutton":
                    return resultMessage.nobutton;
                case "buttonAbort":
                    return resultMessage.buttonAbort;
                case "buttonRetry":
                    return resultMessage.buttonRetry;
                case "buttonIgnore":
                    return resultMessage.buttonIgnore;
                case "buttonOk":
                    return resultMessage.buttonOk;
                case "buttonCancel":
                    return resultMessage.buttonCancel;
                case "buttonYes":
                    return resultMessage.buttonYes;
                case "buttonNo":
                    return resultMessage.buttonNo;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for resultMessage");
            }
        }
        
        internal static string ToString(this resultMessage value) {
            switch (value) {
                case resultMessage.nobutton:
                    return "nobutton";
                case resultMessage.buttonAbort:
                    return "buttonAbort";
                case resultMessage.buttonRetry:
                    return "buttonRetry";
                case resultMessage.buttonIgnore:
                    return "buttonIgnore";
                case resultMessage.buttonOk:
                    return "buttonOk";
                case resultMessage.buttonCancel:
                    return "buttonCancel";
                case resultMessage.buttonYes:
                    return "buttonYes";
                case resultMessage.buttonNo:
                    return "buttonNo";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo resultMessage");
            }
        }
        
        internal static resultStatus ParseresultStatus(string value) {
            switch (value) {
                case "notSupported":
                    return resultStatus.notSupported;
                case "denied":
                    return resultStatus.denied;
                case "systemResponse":
                    return resultStatus.systemResponse;
                case "ok":
                    return resultStatus.ok;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for resultStatus");
            }
        }
        
        internal static string ToString(this resultStatus value) {
            switch (value) {
                case resultStatus.notSupported:
                    return "notSupported";
                case resultStatus.denied:
                    return "denied";
                case resultStatus.systemResponse:
                    return "systemResponse";
                case resultStatus.ok:
                    return "ok";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo resultStatus");
            }
        }
    }
}
