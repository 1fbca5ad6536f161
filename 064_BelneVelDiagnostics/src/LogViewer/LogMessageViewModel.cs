using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Input;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.ViewModel;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Monitoring;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Diagnostics.Configuration;

namespace BelneVel.Diagnostics.LogViewer
{
    public class LogMessageViewModel : ViewModelBase
    {
        /// <summary>
        /// The wrapped message, which every display property and each link URI read from.
        /// </summary>
        private readonly LogMessage theMessage;
        /// <summary>
        /// Built once in the constructor, and null when the owner has no jump configuration.
        /// </summary>
        private readonly List<DiagJumpLinkViewModel> diagnosticLinks;
        private ICommand msgDelCommand;
        private ICommand jumpToDiagnosticCommand;        

        public LogMessageViewModel(LogMessage message, LogViewControllerViewModel ownerViewmodel)
        {
            Site = ownerViewmodel.Site;

            // The message and the owner are assigned before the links are built, because
            // CreateJumpUri reads the message number, the message parameters and Owner.DeviceInfo.
            theMessage = message;
            Owner = ownerViewmodel;
            diagnosticLinks = CreateDiagJumpLinks(ownerViewmodel.JumpUriConfig);
        }

        public sealed override ISite Site
        {
            get
            {
                return base.Site;
            }

            set
            {
                base.Site = value;
            }
        }

        public List<DiagJumpLinkViewModel> DiagnosticLinks { get { return this.diagnosticLinks; } } 

        public LogViewControllerViewModel Owner { get; private set; }

        public string Module { get { return theMessage.Module; } }

        public string Text { get { return theMessage.Text; } }

        public int Number { get { return theMessage.Number; } }

        public DateTime Time { get { return theMessage.Time; } }

        public MessageType Type { get { return theMessage.Type; } }

        public MessageSeverity Severity { get { return theMessage.Severity; } }

        #region DiagnosticCommands

        /// <summary>
        /// A parameter that is not a Uri is ignored, so nothing reaches the owner.
        /// </summary>
        public void JumpToDiagnosticCommandExecute(object o)
        {
            var uri = o as Uri;

            if (uri != null)
            {
                Owner.Jump(uri);
            }
        }

        public ICommand JumpToDiagnosticCommand
        {
            get { 
                // Created on first access and cached, so every link built in CreateDiagJumpLinks
                // shares this one instance.
                return jumpToDiagnosticCommand ?? (jumpToDiagnosticCommand = new RelayCommand(
                    JumpToDiagnosticCommandExecute,
                    DiagnosticCommandCanJump));
            }
        }

        /// <summary>
        /// Always allows execution; whether a link can be used is carried instead by the flag
        /// passed to each DiagJumpLinkViewModel.
        /// </summary>
        private bool DiagnosticCommandCanJump(object obj)
        {
            return true;
        }

        #endregion DiagnosticCommands

        protected override IIndexedResourceAccessor CreateResourceAccessor()
        {
            return new CommonResourceAccessor(CommonResourceService);
        }

        
        // создаем ссылки на диагностику
        // для всех сообщений, для каждого сообщения свои ссылки
        // по этим ссылкам осуществяется переход на вкладку диагностики
        private List<DiagJumpLinkViewModel> CreateDiagJumpLinks(MessageJumpUrisConfiguration[] jumpUriConfig)
        {
            // One link is added for each MessageJumpUri entry of every configuration item, in
            // configuration order; with no configuration the method returns null rather than an
            // empty list.
            var l = new List<DiagJumpLinkViewModel>();


            if (jumpUriConfig != null)
            {
                foreach (var j in jumpUriConfig)
                {
                    foreach (var t in j.MessageJumpUri)
                    {
                        var uri = CreateJumpUri(j.Authority, t.Path);
                        var toolTip = String.Empty;


                        // Only these three DiagnosticsComponent paths get a tooltip; all other
                        // authority and path pairs keep an empty one.
                        if (j.Authority == "BelneVel.Diagnostics.DiagnosticsComponent" && t.Path == "ProfinetDeviceDiagMon")
                        {
                            toolTip = Resources.Strings["BelneVel.Diagnostics.LogViewEditorComponent.DiagJumpUriToolTip"];
                        }
                        else if (j.Authority == "BelneVel.Diagnostics.DiagnosticsComponent" && t.Path == "ProfinetDeviceDTM")
                        {
                            toolTip =
                                Resources.Strings["BelneVel.Diagnostics.LogViewEditorComponent.DeviceDtmJumpUriToolTip"];
                        }
                        else if (j.Authority == "BelneVel.Diagnostics.DiagnosticsComponent" && t.Path == "ProfinetComDTM")
                        {
                            toolTip =
                                Resources.Strings["BelneVel.Diagnostics.LogViewEditorComponent.ComDtmJumpUriToolTip"];
                        }
                        else
                        {
                            toolTip = String.Empty;
                        }

                        // The enabled flag depends on this message's number, so two messages can
                        // show the same link with different availability.
                        l.Add(new DiagJumpLinkViewModel(uri, CanJump(uri, jumpUriConfig), JumpToDiagnosticCommand,
                            Resources.Strings[j.DisplayResourceName],
                            toolTip
                        ));
                    }
                }

                return l;
            }

            return null;
        }

        /// <summary>
        ///     проверяет, существует ли ссылка для данного сообщения в конфигурации...
        /// </summary>
        private bool CanJump(Uri jumpTarget, IEnumerable<MessageJumpUrisConfiguration> jumpUriConfig)
        {
            // Returns true at the first configured range, for the URI's target path, that contains
            // the message number; with no configuration or no match it returns false.
            if (jumpUriConfig != null)
            {
                foreach (var j in jumpUriConfig)
                {
                    foreach (var t in j.MessageJumpUri)
                    {
                        if (jumpTarget.Segments[2] == t.Path)
                        {
                            foreach (var m in t.MessageNumberRanges)
                            {
                                var mn = GetUriMessageNumber(jumpTarget);
                                // Start is inclusive and End exclusive: with Start 40 and End 50,
                                // the numbers 40 and 42 pass but 50 does not.
                                if (mn >= m.Start && mn < m.End)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the messageNumber key case-insensitively and parses the item after it, returning 0
        /// when the key is absent or no following value parses as an int.
        /// </summary>
        private int GetUriMessageNumber(Uri jumpUri)
        {
            // ?messageNumber=xxx
            var sep = new[] { '?', '=', '&' };

            // For "?messageNumber=42&param0=x" the split gives "", "messageNumber", "42",
            // "param0", "x"; each value follows its key.
            var items = jumpUri.Query.Split(sep);

            for (var i = 0; i < items.Length; i++)
            {
                if (items[i].ToLower() != "messagenumber")
                {
                    continue;
                }

                int number;
                // The pre-increment moves to the value, so if parsing fails the loop resumes after
                // it.
                if (int.TryParse(items[++i], out number))
                {
                    return number;
                }
            }

            return 0;
        }

        /// <summary>
        ///     Данный метод создаёт ссылки совместно с параметрами? для перехода на соответствующие вкладки
        /// </summary>
        /// <param name="scheme">Значение схемы</param>
        /// <param name="target">Значение цели</param>
        /// <returns>Возвращает Uri </returns>
        private Uri CreateJumpUri(string scheme, string target)
        {
            var param = new StringBuilder();

            // Parameters are appended unescaped after the number, e.g. "&param0=a&param1=b".
            if (theMessage.Parameter != null)
            {
                for (var i = 0; i < theMessage.Parameter.Length; i++)
                {
                    param.AppendFormat("&param{0}={1}", i, theMessage.Parameter[i]);
                }
            }

            return
                    new Uri(
                        String.Format("diag://{0}/{1}/{2}?messageNumber={3}{4}",
                                scheme,
                                Owner.DeviceInfo.Id,
                                target,
                                theMessage.Number,
                                param));
        }

        #region MessageDeleteCommand

        public ICommand MsgDelCommand
        {
            get
            {
                return msgDelCommand ?? (msgDelCommand = new RelayCommand(MessageDeleteExecute));
            }
        }


        /// <summary>
        /// Removal is delegated to the owner's message log collection, passing this wrapper rather
        /// than the underlying message.
        /// </summary>
        private void MessageDeleteExecute(object o)
        {
            Owner.MessageLogs.DeleteMessage(this);
        }

        #endregion

    }
}
