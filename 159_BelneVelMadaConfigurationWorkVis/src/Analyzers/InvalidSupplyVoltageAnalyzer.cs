/*
 * Checks a device controller's supply voltage and, when it is set but not compatible, reports one
 * error whose fix-ups each set the voltage to one of the compatible values. Analyze reads the
 * voltage, asks the base analyzer whether it is compatible, and only then builds the solutions.
 * Each solution carries its controller, transaction service and target voltage as a state object,
 * so the operation needs no captured variables. The operation writes the "SupplyVoltage" property
 * inside a transaction and commits it.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.Analyzers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using Syritia.ObjectStore;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.MadaConfiguration.WorkVisual.Properties;
    using BelneVel.ProjectAnalysis.Contracts;
    using BelneVel.ProjectAnalysis.Ioc;

    /// <summary>
    /// Analyzes a device controller for an invalid supply voltage.
    /// </summary>
    public class InvalidSupplyVoltageAnalyzer : SupplyVoltageAnalyzer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSupplyVoltageAnalyzer"/> class.
        /// </summary>
        /// <param name="machineService">
        /// An object of type <see cref="ICatalogService"/>.
        /// </param>
        /// <param name="transactionService">
        /// An object of type <see cref="ITransactionService"/>.
        /// </param>
        [InjectionConstructor]
        public InvalidSupplyVoltageAnalyzer(ICatalogService machineService, ITransactionService transactionService)
            : base(transactionService, machineService, null)
        {
        }

        /// <inheritdoc />
        public override IEnumerable<AnalyzerResult> Analyze(IDeviceController controller)
        {
            // A controller without a supply voltage maps to -1, which the check below treats as
            // nothing to report.
            var supplyVoltage = controller.GetSupplyVoltage().GetValueOrDefault(-1);

            // Compatible voltages and the -1 placeholder both end the sequence with no result, so
            // an error appears only for a set, incompatible voltage.
            if (IsCompatibleVoltage(controller, supplyVoltage) || (supplyVoltage < 0))
            {
                yield break;
            }

            // Builds one solution for each voltage the base analyzer reports as compatible for
            // this controller.
            var solutions = ChangeSupplyVoltageSolution(controller, this.TransactionService, GetCompatibleVoltages(controller));
            // The result key joins the analyzer name with "#InvalidSupplyVoltage"; the message
            // names the controller.
            yield return AnalyzerResult.Error(this, this.Name + "#InvalidSupplyVoltage", string.Format(Resources.InvalidSupplyVoltage, controller.DisplayName), solutions);
        }

        private static Solution[] ChangeSupplyVoltageSolution(IDeviceController controller, ITransactionService transactionService, IEnumerable<int> compatibleVoltages)
        {
            var solutions = new List<Solution>();
            foreach (var compatibleVoltage in compatibleVoltages)
            {
                solutions.Add(new Solution(
                                  string.Format(Resources.SetSupplyVoltage, compatibleVoltage),
                                  o =>

                                      {
                                          // The state object is cast back to the tuple built
                                          // below: Item1 is the controller, Item2 the transaction
                                          // service, Item3 the target voltage.
                                          var tuple = (Tuple<IDeviceController, ITransactionService, int>)o;
                                          using (var transaction = tuple.Item2.GetTransaction(
                                              string.Format(
                                                  CultureInfo.InvariantCulture,
                                                  "Set supply voltage to {0}V of controller {1}.",
                                                  tuple.Item3,
                                                  tuple.Item1.DisplayName),
                                              true))
                                          {
                                              // The change is made inside the transaction and
                                              // committed right after; the transaction is disposed
                                              // when the using block ends.
                                              tuple.Item1.PropertiesRoot.Properties["SupplyVoltage"].Value = tuple.Item3;
                                              transaction.Commit();
                                          }

                                          // Reports the operation as done once the commit has run.
                                          return true;
                                      },
                                  new Tuple<IDeviceController, ITransactionService, int>(controller, transactionService, compatibleVoltage)));
            }

            return solutions.ToArray();
        }
    }

}
