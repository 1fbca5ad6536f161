/*
 * Reports motor expression data for the kinematic machines in a catalog to the output window. Each
 * path walks a catalog's machines and keeps the nodes that have a master drive. For each such
 * drive it asks the parameters factory for the motor parameters of the drive's motor, using a
 * fresh CatalogEditorEnvironmentContext. Trace is the one public method: it hands DoTheTracing off
 * to run asynchronously, and DoTheTracing lists the machines of one fixed catalog through
 * TraceMachines. The other helpers filter expressions or print them in two layouts.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.RuntimeTools
{
    internal class MotorExtpressionTracer
    {
        #region Public Methods

        /// <summary>
        /// Both services are stored as given and are read by every tracing path.
        /// </summary>
        public MotorExtpressionTracer(ICatalogService catalogService, IParametersFactory parametersFactory)
        {
            CatalogService = catalogService;
            ParametersFactory = parametersFactory;
        }

        public ICatalogService CatalogService { get; private set; }

        public IParametersFactory ParametersFactory { get; private set; }

        /// <summary>
        /// Yields a machine once for every expression on its master-driven nodes whose
        /// SpecialCaseKey equals key. A machine with two matching expressions therefore appears
        /// twice, and a machine with none is left out. The query is lazy, so catalog and parameter
        /// lookups run only when the result is enumerated.
        /// </summary>
        private IEnumerable<IKinematicMachine> WithSpecialKey(string catalogName, string key)
        {
            var context = new CatalogEditorEnvironmentContext();
            return CatalogService.GetElements<IKinematicMachine>(catalogName).
                Select(machine => new { machine, usedDrives = machine.KinematicNodes.Where(n => n.MasterDrive != null).Select(n => n.MasterDrive) }).
                SelectMany(a => a.usedDrives.Select(usedDrive => ParametersFactory.GetParameters<IMotorParameters>(usedDrive.Motor, context)).
                    SelectMany(motorParameters => motorParameters.Expressions.Where(expression => (expression.SpecialCaseKey.Value == key)), (motorParameters, expression) => motorParameters), (a, motorParameters) => a.machine);
        }

        /// <summary>
        /// Prints a tree: the machine name, then, indented, the identifier of each node with a
        /// master drive, then, indented further, that node's motor expressions numbered with file
        /// name and special key. Each Indent is matched by an Unindent in the same loop, so the
        /// next machine starts back at the outer level.
        /// </summary>
        private void TraceMachines(IEnumerable<IKinematicMachine> machines)
        {
            var context = new CatalogEditorEnvironmentContext();
            foreach (var machine in machines)
            {
                OutputWindow.Info("{0}", machine.DisplayName);
                OutputWindow.Indent();
                foreach (var node in machine.KinematicNodes.Where(node => node.MasterDrive != null))
                {
                    OutputWindow.Info("{0}", node.GetIdentifier());
                    OutputWindow.Indent();
                    var motorPars =
                        ParametersFactory.GetParameters<IMotorParameters>(node.MasterDrive.Motor, context);
                    // Numbering restarts at 1 for each node.
                    int i = 1;
                    foreach (var expression in motorPars.Expressions)
                    {
                        OutputWindow.Info("{0}. {1} ({2})", i, expression.OriginalFileName.Value, expression.SpecialCaseKey.Value);
                        i++;
                    }
                    OutputWindow.Unindent();
                }
                OutputWindow.Unindent();
            }
        }

        /// <summary>
        /// Prints one expression as a block framed by dashed lines; TraceAsync uses it for each
        /// expression it reports.
        /// </summary>
        private static void TraceExpression(IMotorExpression expression)
        {
            OutputWindow.Info("-----------------------------------------------------------------------------------------");
            OutputWindow.Info("Filename    : {0}", expression.OriginalFileName.Value);
            OutputWindow.Info("Curent      : {0}", expression.Current.Value);
            OutputWindow.Info("Voltage     : {0}", expression.Voltage.Value);
            OutputWindow.Info("SpecialKey  : {0}", expression.SpecialCaseKey.Value);
            OutputWindow.Info("-----------------------------------------------------------------------------------------");
        }

        /// <summary>
        /// Starts DoTheTracing through the delegate's BeginInvoke, so the caller returns at once.
        /// No callback is passed and nothing waits for the work, so the output appears later,
        /// written from another thread.
        /// </summary>
        public void Trace()
        {
            new System.Action(DoTheTracing).BeginInvoke(null, null);
        }

        private void DoTheTracing()
        {
            // Only this fixed catalog is traced.
            var machines = CatalogService.GetElements<IKinematicMachine>("LandaliaRobots400V");
            TraceMachines(machines);
        }

        /// <summary>
        /// Prints each distinct expression, keyed by OriginalFileName, from motors whose parameters
        /// hold more than one expression; sets with zero or one expression are skipped. The Where
        /// check on traced runs lazily as the foreach pulls items, so an entry added on an earlier
        /// pass already filters later ones. If two drives use motors that share a file a.xml, that
        /// file is printed once.
        /// </summary>
        private void TraceAsync(string catalogName)
        {
            var traced = new Dictionary<string, IMotorExpression>();
            var context = new CatalogEditorEnvironmentContext();
            foreach (var expression in CatalogService.GetElements<IKinematicMachine>(catalogName).
                Select(machine => machine.KinematicNodes.Where(n => n.MasterDrive != null).Select(n => n.MasterDrive)).
                Select(usedDrives => usedDrives.Select((usedDrive) => ParametersFactory.GetParameters<IMotorParameters>(usedDrive.Motor, context)).
                    Where(motorParameters => (motorParameters.Expressions.Count > 1)).
                    SelectMany(motorParameters => motorParameters.Expressions.Where(expression => !traced.ContainsKey(expression.OriginalFileName.Value)))).
                SelectMany(usedDriveExpressions => usedDriveExpressions))
            {
                // Add would throw on a repeated key, which the lazy ContainsKey filter above keeps
                // from happening.
                traced.Add(expression.OriginalFileName.Value, expression);
                TraceExpression(expression);
            }
        }

        /// <summary>
        /// Prints a machine header, then each given expression between star markers, then a closing
        /// dashed line; an empty sequence prints only the header and the line.
        /// </summary>
        private void TraceMachine(INamedDomainModule machine, IEnumerable<IMotorExpression> expressions)
        {
            OutputWindow.Info("Machine     : {0}", machine.DisplayName);
            foreach (var expression in expressions)
            {
                OutputWindow.Info("*----");
                OutputWindow.Info("Filename    : {0}", expression.OriginalFileName.Value);
                OutputWindow.Info("Curent      : {0}", expression.Current.Value);
                OutputWindow.Info("Voltage     : {0}", expression.Voltage.Value);
                OutputWindow.Info("SpecialKey  : {0}", expression.SpecialCaseKey.Value);
                OutputWindow.Info("*----");
            }
            OutputWindow.Info("-----------------------------------------------------------------------------------------");
        }

        #endregion
    }
}
