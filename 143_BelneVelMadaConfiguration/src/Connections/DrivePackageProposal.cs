/*
 * Holds one drive package proposal: a supply component, the minimum ballast resistor power it
 * needs, and its servos. The constructor builds AllComponents once, as the supply followed by the
 * servos.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfiguration.Connections
{
    public class DrivePackageProposal
    {
        public DrivePackageProposal(IControllerComponent supply, Int32 minRequiredBallastResistorPower, IList<IControllerComponent> servos)
        {
            Supply = supply;
            MinRequiredBallastResistorPower = minRequiredBallastResistorPower;
            Servos = servos;
            // servos must be non-null because its Count is read. AllComponents is a separate new
            // list, so later changes to the Servos list do not reach it.
            AllComponents = new List<IControllerComponent>(servos.Count + 1);
            AllComponents.Add(supply);
            foreach (IControllerComponent servo in Servos)
            {
                AllComponents.Add(servo);
            }
        }

        public IControllerComponent Supply { get; private set; }

        public Int32 MinRequiredBallastResistorPower { get; private set; }

        public IList<IControllerComponent> Servos { get; private set; }

        public IList<IControllerComponent> AllComponents { get; private set; }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override String ToString()
        {
            StringBuilder builder = new StringBuilder();
            // With supply S, power 500 and servos A and B this yields "S (MinBallastResistor=500),
            // A, B".
            builder.AppendFormat("{0} (MinBallastResistor={1})", Supply.DisplayName, MinRequiredBallastResistorPower);

            foreach (IControllerComponent servo in Servos)
            {
                builder.Append(", ");
                builder.Append(servo.DisplayName);
            }

            return builder.ToString();
        }
    }
}
