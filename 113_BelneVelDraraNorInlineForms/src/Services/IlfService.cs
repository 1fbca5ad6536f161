using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syritia.Components;
using Syritia.Components.Design;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.SmartHMI.LegacySupport;
using BelneVel.KRCModel.Messages;
using BelneVel.DraraNor.InlineForms.Helper;

namespace BelneVel.DraraNor.InlineForms.Services
{
    /// <summary>
    /// Makes text in IL fields available
    /// </summary>
    /// 

    [SyritiaComponentService(typeof(IIlfService))]
    public class IlfService : SyritiaComponent, IIlfService
    {
        #region Properties
        /// <summary>
        /// Is set true when the inline form list is initialized
        /// </summary>
        public bool CanPasteBlock { get; set; }
        /// <summary>
        /// Contains the created inline forms for the copied / cutted block
        /// </summary>
        public List<string> InlineFormList
        {
            // The list is created on first read, so callers never see null here, but the backing
            // field itself can still be null.
            get
            {
                if (ilfList == null)
                {
                    ilfList = new List<string>();
                }

                return ilfList;
            }
        }

        /// <summary>
        /// Contains the folded structure of the copied / cutted block with parameters and commands
        /// </summary>
        public List<BlockStringItem> BlockStringList
        {
            get
            {
                if (blockStringList == null)
                {
                    blockStringList = new List<BlockStringItem>();
                }
                return blockStringList;
            }
            set
            {
                blockStringList = value;
            }
        }
        /// <summary>
        /// Contains the folded structure of the copied / cutted block with parameters and commands
        /// </summary>
        public List<FoldModelFold> FoldList
        {
            get
            {
                if (foldList == null)
                {
                    foldList = new List<FoldModelFold>();
                }
                return foldList;
            }
        }
        /// <summary>
        /// Contains the created inline forms for the copied /cutted movements in this order:
        /// * OperationBegin
        /// * parameter
        /// * Interaction Points
        /// * OperationEnd
        /// * CSplineBlock
        /// * Triggers
        /// * movements
        /// </summary>
        public List<List<string>> MovementInlineformList
        {
            get
            {
                if (movementilfList == null)
                {
                    movementilfList = new List<List<string>>();
                }
                return movementilfList;
            }
        }
        /// <summary>
        /// This Property contains a List of Cpy Trigger Block inline form strings.
        /// The Cpy Block and Trigger are never in the same fold.
        /// </summary>
        public List<string> PlcTriggerList
        {
            get
            {
                if (plcTriggerList == null)
                {
                    plcTriggerList = new List<string>();
                }
                return plcTriggerList;
            }
        }
        /// <summary>
        /// Is true when copy process started, false when copy process ended.
        /// Here the copy process is the process for a vw file when a copy BEGIN + END (not the outline
        /// copy file).
        /// </summary>
        public bool CopyBegin { get; set;}

        /// <summary> 
        /// Is true when the block is finished. Should be true before a copy/cut should be pasted.
        /// </summary>
        public bool IsBlockFinished { get; private set; }

        /// <summary>
        /// Contains the line where PasteBehalf should/can be paste after.
        /// </summary>
        public int LineToPasteBlockAfter { get; set; }
        /// <summary>
        /// The velocity is set to zero.
        /// </summary>
        public bool IsVeSetToZeroRequested { get; set; }

        /// <summary>
        /// Contains the linenumber where the block copy command starts.
        /// </summary>
        public int BlockCopyLineNumber { get; set; }
        /// <summary>
        /// Contains the Sps Linenumber where the block copy command starts.
        /// </summary>
        public int BlockCopySpsLineNumber { get; set; }
        /// <summary>
        /// Contains the edit answer to paste after the inline form is pasted.
        /// </summary>
        public EditAnswers CanDeleteAnswer { get; set; }

        #endregion
        #region initialization

        
        #endregion
        #region Private Properties
        /// <summary>
        /// These fields stay null until first read through their properties or until
        /// InitializeInlineFormList runs; AddFold goes through InlineFormList and so creates
        /// ilfList when it is still null.
        /// </summary>
        private List<string> ilfList;
        private List<List<string>> movementilfList;
        private List<BlockStringItem> blockStringList;
        private List<FoldModelFold> foldList;
        private List<string> plcTriggerList;

        private ILegacyKRCInterface legacyKrcnterface;
        /// <summary>
        /// Resolved once on first use and cached; throws ServiceNotFoundException rather than
        /// returning null, so message posting fails loudly when the host service is absent.
        /// </summary>
        private ILegacyKRCInterface LegacyKRCInterface
        {
            get
            {
                if (legacyKrcnterface == null)
                {
                    legacyKrcnterface = GetService(typeof(ILegacyKRCInterface)) as ILegacyKRCInterface;
                    if (legacyKrcnterface == null)
                    {
                        throw new ServiceNotFoundException("ILegacyKRCInterface");
                    }
                }
                return this.legacyKrcnterface;
            }
        }
        #endregion
        #region public IIlfService Members

        /// <summary>
        /// Adds the fold to the fold list.
        /// </summary>
        /// <param name="fold">The fold.</param>
        public void AddFold(string fold)
        {
            // Uses the InlineFormList property, so the list is created if the field is still null
            // before InitializeInlineFormList or after termination.
            InlineFormList.Add(fold);
        }

        /// <summary>
        /// Initializes the Inlineformlist.
        /// </summary>
        public void InitializeInlineFormList()
        {
            // Starts a new copy block: replaces the form, movement and trigger lists with empty
            // ones, re-enables pasting and marks the block unfinished until CloseCurrentBlock
            // runs. BlockStringList and FoldList are left as they are.
            ilfList = new List<string>();
            movementilfList = new List<List<string>>();
            plcTriggerList = new List<string>();
            CanPasteBlock = true;
            LineToPasteBlockAfter = 0;
            IsBlockFinished = false;
        }


        /// <summary>
        /// Closes the Inlineformlist.
        /// </summary>
        public void CloseCurrentBlock()
        {
            IsBlockFinished = true;
        }

        /// <summary>
        /// Posts an info message through the legacy interface with every parameter visible; param
        /// must not be null, and an empty array gives an empty visibility array.
        /// </summary>
        public void AddInfoMessage(string messageKey, int messageNumber, params string[] param)
        {
            bool[] visibility = new bool[param.Length];
            for (int i = 0; i < visibility.Length; i++)
            {
                visibility[i] = true;
            }
            DateTime messageTime = DateTime.Now;
            MessageData message = LegacyKRCInterface.KRCModel.Messages.CreateMessage(MessageData.MessageTypes.Info, "TPVW", messageNumber, "VwInlineForms", messageKey, param, visibility, messageTime);

            LegacyKRCInterface.KRCModel.Messages.Add(message);
        }

        #endregion

        #region public ISyritiaComponent Members

        public override void Initialize()
        {
            base.Initialize();
            base.ComponentFramework.Terminating += ComponentFramework_Terminating;
            base.ComponentFramework.StartupCompleted +=
              new System.EventHandler(ComponentFramework_StartupCompleted);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Runs when the startup is completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void ComponentFramework_StartupCompleted(object sender, EventArgs e)
        {
        }
        
        
        /// <summary>
        /// Only the plain form list is dropped on shutdown; the other lists and flags keep their
        /// contents.
        /// </summary>
        private void ComponentFramework_Terminating(object sender, CancelEventArgs e)
        {
            ilfList = null;

        }
        #endregion

       
    }
}
