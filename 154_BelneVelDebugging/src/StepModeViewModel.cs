/*
 * Wraps each step mode in one shared instance, so a mode can be shown with a localized name and
 * compared by reference.
 */
using System.Linq.Expressions;
using BelneVel.CoreUtil.Windows;


namespace BelneVel.Debugging
{
public class StepModeViewModel
{
    private static readonly StepModeViewModel GoField = new StepModeViewModel(StepModes.Go);


    private static readonly StepModeViewModel IStepField = new StepModeViewModel(StepModes.IStep);


    private static readonly StepModeViewModel MStepField = new StepModeViewModel(StepModes.MStep);


    /// <summary>
    /// The constructor is private, so only the three static instances exist, and ByMode maps each
    /// mode to one of them.
    /// </summary>
    private StepModeViewModel(StepModes step)
    {
        this.Value = step;
    }


    public static StepModeViewModel Go => GoField;


    public static StepModeViewModel IStep => IStepField;


    public static StepModeViewModel MStep => MStepField;


    /// <summary>
    /// Looked up in the resources on each read, using the enum member's name as the key.
    /// </summary>
    public string Name => Properties.Resources.ResourceManager.GetString(this.Value.ToString());


    public StepModes Value { get; private set; }


    public static StepModeViewModel ByMode(StepModes mode)
    {
        switch (mode)
        {
            case StepModes.MStep:
                return MStep;
            case StepModes.IStep:
                return IStep;
            case StepModes.Go:
                return Go;
            // Any mode other than these three maps to null.
            default:
                return null;
        }
    }
}
}
