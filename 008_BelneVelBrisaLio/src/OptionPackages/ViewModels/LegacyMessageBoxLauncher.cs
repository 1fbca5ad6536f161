/*
 * Adapts the Landalia message box interface to an IDialogManager. Each Show overload fills in
 * defaults and ends up in the four-argument overload. That overload maps the button set to Answer
 * arrays and the message type to a MessageType. It calls AskQuestion for questions and ShowMessage
 * otherwise, then maps the returned Answer back to a LandaliaMessageBoxResult.
 */
using System;
using System.Windows;
using BelneVel.Common.WorkVisual;
using BelneVel.Controls.MessageBox;
using MessageType = BelneVel.Common.WorkVisual.MessageType;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
  /// <summary>
  /// This class uses the <see cref="IDialogManager"/> for showing message boxes.
  /// </summary>
  public class LegacyMessageBoxLauncher : ILandaliaMessageBoxLauncher
  {
    private const string DefaultTitle = "WorkVisual";
    private readonly IDialogManager dialogManager;

    public LegacyMessageBoxLauncher(IDialogManager dialogManager)
    {
      this.dialogManager = dialogManager;
    }

    /// <summary>
    /// Passed as the owner of every dialog this launcher opens, so callers set it before calling
    /// Show.
    /// </summary>
    public Window OwnerWindow { get; set; }

    /// <summary>
    /// Questions get Yes/No buttons and every other type a single Ok button, both under the fixed
    /// "WorkVisual" title.
    /// </summary>
    public LandaliaMessageBoxResult Show(string message, LandaliaMessageBoxMessageType type)
    {
      if (type == LandaliaMessageBoxMessageType.Question)
        return Show(message, DefaultTitle, type, LandaliaMessageBoxButton.YesNo);

      return Show(message, DefaultTitle, type, LandaliaMessageBoxButton.Ok);
    }

    public LandaliaMessageBoxResult Show(string message, string title, LandaliaMessageBoxMessageType type)
    {
      if (type == LandaliaMessageBoxMessageType.Question)
        return Show(message, title, type, LandaliaMessageBoxButton.YesNo);

      return Show(message, title, type, LandaliaMessageBoxButton.Ok);
    }

    public LandaliaMessageBoxResult Show(string message, string title, LandaliaMessageBoxMessageType type, string automationId)
    {
      return Show(message, title, type);
    }

    /// <summary>
    /// Question dialogs go through AskQuestion, which takes no message type. Every other type is
    /// mapped and passed to ShowMessage together with the mapped buttons.
    /// </summary>
    public LandaliaMessageBoxResult Show(string message, string title, LandaliaMessageBoxMessageType type, LandaliaMessageBoxButton button)
    {
      if (type == LandaliaMessageBoxMessageType.Question)
      {
        return
          MapAnswerToLandaliaMessageBoxResult(dialogManager.AskQuestion(OwnerWindow, message, title,
            MapLandaliaMessageBoxButtonToAnswers(button)));
      }

      return MapAnswerToLandaliaMessageBoxResult(dialogManager.ShowMessage(OwnerWindow, message, title,
          MapLandaliaMessageBoxMessageTypeToMessageType(type), MapLandaliaMessageBoxButtonToAnswers(button)));
    }

    public LandaliaMessageBoxResult Show(string message, string title, LandaliaMessageBoxMessageType type, string yesButtonText, string noButtonText, string cancelButtonText)
    {
      return Show(message, title, type, LandaliaMessageBoxButton.YesNoCancel);
    }

    /// <summary>
    /// Compares by reference, so only the shared Answer instances are recognised; any other answer,
    /// including null, yields None.
    /// </summary>
    private LandaliaMessageBoxResult MapAnswerToLandaliaMessageBoxResult(Answer answer)
    {
      if (ReferenceEquals(answer, Answer.No))
        return LandaliaMessageBoxResult.No;

      if (ReferenceEquals(answer, Answer.Yes))
        return LandaliaMessageBoxResult.Yes;

      if (ReferenceEquals(answer, Answer.Ok))
        return LandaliaMessageBoxResult.Ok;

      if (ReferenceEquals(answer, Answer.Cancel))
        return LandaliaMessageBoxResult.Cancel;

      return LandaliaMessageBoxResult.None;
    }

    private Answer[] MapLandaliaMessageBoxButtonToAnswers(LandaliaMessageBoxButton button)
    {
      switch (button)
      {
        case LandaliaMessageBoxButton.Ok:
          // Ok gets a new one-element array, while the other three sets reuse the arrays exposed
          // by Answer.
          return new[]{Answer.Ok};
        case LandaliaMessageBoxButton.OkCancel:
          return Answer.OkCancel;
        case LandaliaMessageBoxButton.YesNoCancel:
          return Answer.YesNoCancel;
        case LandaliaMessageBoxButton.YesNo:
          return Answer.YesNo;
        default:
          // Button values outside these four sets throw rather than falling back to a default.
          throw new ArgumentOutOfRangeException("button", button, null);
      }
    }

    private MessageType MapLandaliaMessageBoxMessageTypeToMessageType(LandaliaMessageBoxMessageType type)
    {
      switch (type)
      {
        case LandaliaMessageBoxMessageType.None:
          return MessageType.None;
        case LandaliaMessageBoxMessageType.Information:
          return MessageType.Information;
        case LandaliaMessageBoxMessageType.Alert:
          // Alert is shown as a warning and Exclamation as an error; values outside the five
          // listed throw.
          return MessageType.Warning;
        case LandaliaMessageBoxMessageType.Question:
          return MessageType.Question;
        case LandaliaMessageBoxMessageType.Exclamation:
          return MessageType.Error;
        default:
          throw new ArgumentOutOfRangeException("type", type, null);
      }
    }
  }
}
