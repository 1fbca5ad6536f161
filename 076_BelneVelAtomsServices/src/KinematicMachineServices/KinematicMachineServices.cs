using System;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServicesInterfaces.KinematicMachineServices;

namespace BelneVel.AtomsServices.KinematicMachineServices
{
    /// <summary>
    /// Provides services for a kinematic machine
    /// </summary>
    internal class KinematicMachineServices : IKinematicMachineServices
    {
        #region constans
        /// <summary>
        /// Exceptionmessage if kinematicMachine is null
        /// </summary>
        private const string notNullMessage = "Must not be null.";

        /// <summary>
        /// nameof(kinematicMachine)
        /// </summary>
        private const string kinematicMachineString = "kinematicMachine";
        #endregion

        #region Fields

        /// <summary>
        ///	<see cref="KinematicMachine"/>.
        /// </summary>
        private readonly IKinematicMachine kinematicMachine;
        #endregion
        #region Initializationen

        ///<summary>
        /// Creates a new instance of the <see cref="KinematicMachineServices"/> class.
        ///</summary>
        ///<param name="kinematicMachine">The kinematic machine that is attched to the device controller. Must not be <c>null</c>.</param>
        /// <param name="objectStore">The object store.</param>
        ///<exception cref="T:System.ArgumentNullException">
        /// <paramref name="kinematicMachine"/> is <c>null</c>.</exception>
        public KinematicMachineServices(IKinematicMachine kinematicMachine, IObjectStore objectStore)
        {
            if (kinematicMachine == null)
            {
                throw new ArgumentNullException(kinematicMachineString, notNullMessage);
            }

            this.kinematicMachine = kinematicMachine;
        }
        #endregion
        #region public Properties

        /// <summary>
        /// Gets the kinematic machine.
        /// </summary>		
        public IKinematicMachine KinematicMachine
        {
            get
            {
                return this.kinematicMachine;
            }
        }

        /// <summary>
        ///  Returns the <see cref="KinematicType"/> stored in the <see cref="KinematicMachine" />.
        /// </summary>
        /// <returns>The kinematic type, <see cref="KinematicType.Undefined"/> if the stored value is unknown.</returns>
        public KinematicType GetTypeOfKinematic()
        {
            KinematicType result;

            string kinematicType;

            if (this.kinematicMachine.ContainsProperty("KinematicType"))
            {
                kinematicType = this.kinematicMachine.GetPropertyValue<string>("KinematicType");
            }
            else
            {
                // A machine without the property counts as SixAxisRobot.
                kinematicType = "SixAxisRobot";
            }

            // Enum.IsDefined compares names case-sensitively, so a stored value that differs in
            // case becomes Undefined instead of making Enum.Parse throw.
            if (Enum.IsDefined(typeof(KinematicType), kinematicType))
            {
                result = (KinematicType)Enum.Parse(typeof(KinematicType), kinematicType);
            }
            else
            {
                result = KinematicType.Undefined;
            }

            return result;
        }
        #endregion
    }
}
