// Types the adapter's files name without the using of the namespace they live in here.
global using ISignalViewControlService = Syritia.SignalConnection.Controls.ISignalViewControlService;
global using IKrlModelVariable = BelneVel.SignalConnection.Common.KrcSpecific.IKrlModelVariable;
