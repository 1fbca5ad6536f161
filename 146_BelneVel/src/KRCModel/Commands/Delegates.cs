/*
 * Declares the handler delegates that the command interface and its clients use. Each takes a
 * sender and its own event-args type, such as one for a command about to run or for a change to
 * the menu or soft key bar.
 */
namespace BelneVel.KRCModel.Commands
{
    public delegate void CheckModulProcEventHandler(object sender, CheckModulProcEventArgs e);
    public delegate void CommandCalledEventHandler(object sender, CommandCalledEventArgs e);
    public delegate void CommandCallingEventHandler(object sender, CommandCallingEventArgs e);
    public delegate void EnableModulProcEventHandler(object sender, EnableModulProcEventArgs e);
    public delegate void IncrementEventHandler(object sender, IncrementEventArgs ea);
    public delegate void MenuKeyBarChangedEventHandler(object sender, MenuBarEventArgs ea);
    public delegate void SoftKeyBarChangedEventHandler(object sender, SoftKeyBarEventArgs ea);
    public delegate void StateKeyEventHandler(object sender, StateKeyEventArgs ea);

}
