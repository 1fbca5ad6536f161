/*
 * Exposes a drive's motion-driver simulation mode to scripts as an extension getter and setter.
 * Both fetch the drive's parameter set through GetParameters. That helper unwraps the script drive
 * to its kinematic machine, gets the services for the machine's controller from the script
 * container, and asks their parameters factory for the typed set. Converter translates between the
 * script enum and the stored mode in each direction.
 */
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.Atoms.KinematicMachine;
using Landalia.WorkVisual.Scripting.Extensions;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration
{
    public static class ScriptingDrivePropertiesExtension
    {
        public static ScriptingDriveSimulationMode GetMotionDriverSimulation(this IScriptingDrive drive)
        {
            return Converter.ToScriptingDriveSimulationMode(GetParameters<IDriveParameters>(drive).MotionDriverSimulation.Value);
        }

        public static void SetMotionDriverSimulation(this IScriptingDrive drive, ScriptingDriveSimulationMode value)
        {
            var property = GetParameters<IDriveParameters>(drive).MotionDriverSimulation;
            // The check comes before conversion and assignment, so a read-only property raises
            // ScriptException and keeps its old value.
            EnsureWritable(property);
            property.Value = Converter.ToDriveSimulationMode(value);
        }

        #region private methods

        private static void EnsureWritable<T>(IProperty<T> property)
        {
            if (!property.IsWriteable)
                throw new ScriptException("Property " + property.Name + " is not writable.");
        }

        private static T GetParameters<T>(IScriptingDrive drive) where T : class, IParameters
        {
            var originalObject = drive.GetOriginalObject<IKinematicMachine>();
            var services = drive.GetContainer().Resolve<IMadaServicesFactory>().GetMadaServices(originalObject.Controller);
            return services.ParametersFactory.GetParameters<T>(originalObject, services.EnvironmentContext);
        }

        #endregion
    }
}
