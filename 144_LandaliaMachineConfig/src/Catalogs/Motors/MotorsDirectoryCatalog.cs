/*
 * Motor catalog built from folders of motor and servo files. Loading starts on a background task
 * as soon as the object is constructed. Each query blocks on that task's result, so the first call
 * may wait, and a loading error surfaces there rather than in the constructor. Each group of files
 * becomes one motor whose id is the group id, and each file item in the group becomes one variant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Landalia.MachineConfig.Model;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Catalogs.Motors
{
    public class MotorsDirectoryCatalog : IMotorsCatalog, IDisposable
    {
        private readonly Task<IEnumerable<Motor>> loadingTask;

        private bool disposed = false;

        public MotorsDirectoryCatalog(string motorDir, string servoDir)
        {
            // The task is started here, so the directories are scanned without waiting for the
            // first query.
            this.loadingTask = new Task<IEnumerable<Motor>>(() => LoadAllMotors(motorDir, servoDir));
            this.loadingTask.Start();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// No version or metadata is read from the directories, so merging this catalog never
        /// changes a builder's version.
        /// </summary>
        public ICatalogInformation CatalogInformation => new CatalogInformation(CatalogType.Motors, null);

        public IEnumerable<MotorInformation> GetAllMotors()
        {
            return GetMotors().Select(m => m.ToMotorInformation());
        }

        public Motor GetMotor(string motorId)
        {
            return GetMotors().GetMotor(motorId);
        }

        public MotorVariant GetMotorVariant(string motorId, string motorDataName, string servoDataName)
        {
            var motor = GetMotor(motorId);
            return motor?.GetVariant(motorDataName, servoDataName);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                this.loadingTask.Dispose();
            }
            disposed = true;
        }

        /// <summary>
        /// Motor and servo files are paired by MotorServoFileGrouping. The result is a materialized
        /// list, so repeated queries do not reload it.
        /// </summary>
        private static IEnumerable<Motor> LoadAllMotors(string motorDir, string servoDir)
        {
            var motors = new List<Motor>();
            var grouping = MotorServoFileGrouping.Group(motorDir, servoDir);
            foreach (var group in grouping.Groups)
            {
                var motor = new Motor
                {
                    MotorId = group.Id,
                };

                // Variants are added in order of motor file name, which makes the variant order
                // stable between runs.
                foreach (var fileItem in group.Files.OrderBy(p => p.Motor.Name))
                {
                    MotorVariant variant = fileItem.ToMotorVariant();
                    motor.Variants.Add(variant);
                }

                motors.Add(motor);
            }

            return motors;
        }

        /// <summary>
        /// Task.Result blocks until loading ends, and rethrows a loading failure wrapped in an
        /// AggregateException.
        /// </summary>
        private IEnumerable<Motor> GetMotors()
        {
            return loadingTask.Result;
        }
    }
}
