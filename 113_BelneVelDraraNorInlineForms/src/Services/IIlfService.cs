/*
 * Declares a service contract that exposes inline form, fold and PLC trigger lists, settable block
 * copy and paste state (flags, line numbers, a delete answer), and methods to add folds, close a
 * block, fill the inline form list and add info messages.
 */
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using System.Collections.Generic;
using BelneVel.DraraNor.InlineForms.Helper;

namespace BelneVel.DraraNor.InlineForms.Services
{
  public interface IIlfService
  {
    bool CanPasteBlock { get; set; }

    List<string> InlineFormList { get; }

    List<BlockStringItem> BlockStringList { get; set; }

    List<FoldModelFold> FoldList { get; }

    List<List<string>> MovementInlineformList { get; }

    List<string> PlcTriggerList { get; }

    /// <summary>
    /// Has only a getter, so callers can read whether a block is finished but cannot set it through
    /// this interface.
    /// </summary>
    bool IsBlockFinished { get; }

    bool CopyBegin { get; set; }

    int LineToPasteBlockAfter { get; set; }

    bool IsVeSetToZeroRequested { get; set; }

    int BlockCopyLineNumber { get; set; }

    int BlockCopySpsLineNumber { get; set; }

    EditAnswers CanDeleteAnswer { get; set; }

    void AddFold(string fold);

    void CloseCurrentBlock();

    void InitializeInlineFormList();

    void AddInfoMessage(string messageKey, int messageNumber, params string[] param);
  }
}
