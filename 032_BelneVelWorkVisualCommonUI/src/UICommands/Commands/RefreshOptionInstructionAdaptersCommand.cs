using System;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisualCommonUI.Dialogs.Options;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels;
using JetBrains.Annotations;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
  /// <summary>
  /// Command to refresh the option instruction adapters
  /// </summary>
  public class RefreshOptionInstructionAdaptersCommand : ParameterlessCommandBase
  {
    #region Constructors
    
    /// <summary>
    /// Initializes a new instance of the <see cref="RefreshOptionInstructionAdaptersCommand"/> class.
    /// </summary>
    /// <param name="optionMessageDialogViewModel">The option message dialog.</param>
    /// <exception cref="System.ArgumentNullException">optionMessageDialogViewModel</exception>
    public RefreshOptionInstructionAdaptersCommand([NotNull] OptionMessageDialogViewModel optionMessageDialogViewModel)
    {
      // The view model is read on every Execute, so it is rejected here, at construction, rather
      // than later.
      if (optionMessageDialogViewModel == null)
      {
        throw new ArgumentNullException("optionMessageDialogViewModel");
      }

      this.optionMessageDialogViewModel = optionMessageDialogViewModel;
    }
    
    #endregion Constructors

    #region Fields

    private readonly OptionMessageDialogViewModel optionMessageDialogViewModel;
    
    #endregion Fields    

    /// <summary>
    /// Executes this command.
    /// </summary>
    public override void Execute()
    {
      // The UseHistory flag and the adapters are read at each execution, so changes made to the
      // view model after construction are honoured.
      OptionDialogViewModelHelper.RefreshOptionInstructionAdapters(optionMessageDialogViewModel.UseHistory,
        optionMessageDialogViewModel.OptionInstructionAdapters);
    }
  }
}
