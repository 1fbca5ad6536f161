namespace BelneVel.CoreUtil.Windows.Input
{
    using System;

    /// <summary>
    /// A relay command whose action and condition take no command parameter.
    /// </summary>
    public class ParameterlessRelayCommand : RelayCommand
    {
        public ParameterlessRelayCommand(Action execute, Func<bool> canExecute = null)
            : base(execute, canExecute)
        {
        }
    }
}
