/*
 * Changes the application's simulation speed factor from a KRL comment. The speed text is
 * formatted through the interpreter context and parsed as an invariant-culture number, and the
 * factor is then set immediately or as a motion action. Each change is announced in the message
 * service together with this processor's component name.
 */
using System.Globalization;
using Caliburn.Micro;
using BelneVel.KrlInterpreter.CommentProcessing;
using LanviTix.Programming.Statements;
using TelveVo.Create3D;

namespace LanviTix.Programming.Simulation
{
    internal class SetSimulationSpeedProcessor : ConfigurableCommentProcessor
    {
        private readonly IApplication application;
        private readonly ISimComponent component;
        private readonly IMessageService messageService;

        public SetSimulationSpeedProcessor(IApplication application, ISimComponent component, IMessageService messageService)
        {
            this.application = application;
            this.component = component;
            this.messageService = messageService;
        }

        public override string Name => "SetSimulationSpeed";

        public override bool Process(string comment, ICommentProcessorContext context)
        {
            if (!this.IsEnabled)
                return false;

            if (!SetSimulationSpeedStatement.TryParse(comment, out var speedSpec, out var registerCallback))
                return false;

            // The spec is formatted and parsed here, at processing time, so a deferred change uses
            // the value as it was when the comment was read.
            var formattedSpeedSpec = context.FormatString(speedSpec);

            // Invariant culture with NumberStyles.Any: "2.5" gives 2.5 and "1,000.5" gives 1000.5.
            // Text that does not parse returns false, so the comment counts as unhandled.
            if (!double.TryParse(formattedSpeedSpec, NumberStyles.Any, CultureInfo.InvariantCulture, out double speed))
                return false;

            if (registerCallback)
            {
                context.RegisterMotionAction(() =>
                {
                    SetSimulationSpeed(speed);
                });
            }
            else
            {
                SetSimulationSpeed(speed);
            }

            return true;
        }

        private void SetSimulationSpeed(double speed)
        {
            this.application.Simulation.SpeedFactor = speed;
            // The format "0.0######" shows at least one and at most seven decimals: 2 prints as
            // "2.0" and 0.125 as "0.125".
            this.messageService.AppendMessage(string.Format(Properties.Resources.SimulationSpeedAdjustedByProgram, speed.ToString("0.0######"), this.component.Name));
        }
    }
}
