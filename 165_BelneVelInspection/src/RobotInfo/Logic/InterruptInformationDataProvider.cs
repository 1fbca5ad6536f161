/*
 * Builds the interrupt list for a controller's KRL program. GetData waits until the controller's
 * model is loaded, then scans the statements of every function in every module. Each interrupt
 * declaration becomes one InterruptInformation entry, with repeated declarations of the same
 * interrupt merged into that entry. Interrupt switching statements are then matched to those
 * entries by number or identifier. Declarations are gathered before statements because
 * AssignInterruptStatements only fills entries that already exist, and each call rebuilds its
 * results from the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using BelneVel.Atoms.Device;
using BelneVel.Inspection.RobotInfo.Contracts.Data;
using BelneVel.Inspection.RobotInfo.Contracts.Operation;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;
using Syritia.ObjectStore;

namespace BelneVel.Inspection.RobotInfo.Logic
{
    public class InterruptInformationDataProvider : IDataProvider<IEnumerable<InterruptInformation>>
    {
        #region Fields

        private readonly IDeviceController deviceController;
        private readonly IKrlModelManager krlModelManager;

        #endregion Fields

        #region Constructors

        public InterruptInformationDataProvider(IDeviceController deviceController, IKrlModelManager krlModelManager)
        {
            this.deviceController = deviceController;
            this.krlModelManager = krlModelManager;
        }

        #endregion Constructors

        #region Methods

        public IEnumerable<InterruptInformation> GetData()
        {
            // The polling loop checks IsLoaded every 100 ms and has no timeout, so the calling
            // thread stays blocked until the model reports it is loaded.
            var krlModelWrapper = krlModelManager.GetModel(deviceController.AbsolutePath());
            while (!krlModelWrapper.IsLoaded) Thread.Sleep(100);

            // Materialized once so that both scans below walk the same module list.
            var modules = krlModelWrapper.Model.Modules.ToList();
            // Entries resolved only from operand text carry Number -1, so they sort first: numbers
            // 3, -1, 12 come out as -1, 3, 12. OrderBy is stable, so entries with equal numbers
            // keep the order in which they were found.
            var interruptDeclarations = GetAllInterruptDeclarations(modules).OrderBy(x => x.Number).ToList();
            var allInterruptStatements = GetAllInterruptStatements(modules);
            // Fills ActivatedIn and DeactivatedIn on the sorted entries in place, and that same
            // list is returned.
            AssignInterruptStatements(interruptDeclarations, allInterruptStatements);
            return interruptDeclarations;
        }

        /// <summary>
        /// Records the module that holds the declaration's call in DeclaredIn. Names are compared
        /// case-insensitively with the invariant culture, so "Main" and "MAIN" count as one module.
        /// </summary>
        private static void AddDeclaration(InterruptInformation existingInterrupt, IKrlInterruptDeclaration krlInterruptDeclaration)
        {
            if (!existingInterrupt.DeclaredIn.Any(x => x.Equals(krlInterruptDeclaration.Call.Module.Name, StringComparison.InvariantCultureIgnoreCase)))
            {
                existingInterrupt.DeclaredIn.Add(krlInterruptDeclaration.Call.Module.Name);
            }
        }

        /// <summary>
        /// On and Enable add the statement's module to ActivatedIn, while Off and Disable add it to
        /// DeactivatedIn, and any other type is ignored. The duplicate checks here use the default
        /// string Equals, which is case-sensitive, unlike AddDeclaration.
        /// </summary>
        private static void AddInterruptStatementToInterruptDeclaration(IKrlInterrupt interruptStatement, InterruptInformation interruptDeclaration)
        {
            switch (interruptStatement.StatementType)
            {
                case InterruptStatementType.On:
                case InterruptStatementType.Enable:
                    if (interruptDeclaration.ActivatedIn.Any(x => x.Equals(interruptStatement.Module.Name)))
                        return;
                    interruptDeclaration.ActivatedIn.Add(interruptStatement.Module.Name);
                    break;

                case InterruptStatementType.Off:
                case InterruptStatementType.Disable:
                    if (interruptDeclaration.DeactivatedIn.Any(x => x.Equals(interruptStatement.Module.Name)))
                        return;
                    interruptDeclaration.DeactivatedIn.Add(interruptStatement.Module.Name);
                    break;

                default:
                    break;
            }
        }
        
        /// <summary>
        /// Compares every entry with every statement. A statement whose number is a constant
        /// integer matches on Number. Otherwise, a statement that references an identifier matches
        /// on Identifier, and a statement that is neither matches nothing.
        /// </summary>
        private static void AssignInterruptStatements(IEnumerable<InterruptInformation> interruptDeclarations, IReadOnlyCollection<IKrlInterrupt> allInterruptStatements)
        {
            foreach (var myInterrupt in interruptDeclarations)
            {
                foreach (var interruptSignal in allInterruptStatements)
                {
                    if (interruptSignal.Number.TryGetConstantInteger(out var interruptNumber))
                    {
                        if (myInterrupt.Number == interruptNumber)
                        {
                            AddInterruptStatementToInterruptDeclaration(interruptSignal, myInterrupt);
                        }
                    }
                    else
                    {
                        if (interruptSignal.Number.TryGetIdentifierReference(out var identifierReference))
                        {
                            // Entries created from a constant have the number's text as
                            // Identifier, so an identifier reference can match only entries whose
                            // Identifier was taken from a name.
                            if (myInterrupt.Identifier.Equals(identifierReference.Name))
                            {
                                AddInterruptStatementToInterruptDeclaration(interruptSignal, myInterrupt);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns each function's top-level statements, preceded by the statements that any
        /// IStatementHolder among them returns. Holders found in that inner result are not expanded
        /// again, so only one level of nesting is flattened here.
        /// </summary>
        private static IEnumerable<IKrlStatement> GetAllStatements(IKrlModule module)
        {
            var allStatements = new List<IKrlStatement>();
            foreach (var function in module.SourceFile.GetFunctions())
            {
                // Materialized because the list is walked once for holders and then added as a
                // whole.
                var innerStatements = function.GetStatements().ToList();
                foreach (var innerStatement in innerStatements)
                {
                    if (innerStatement is IStatementHolder innerHolder)
                    {
                        allStatements.AddRange(innerHolder.GetStatements());
                    }
                }
                allStatements.AddRange(innerStatements);
            }

            return allStatements;
        }

        /// <summary>
        /// Each declaration's Priority expression is resolved to a key in one of three ways. A
        /// constant integer gives Number and its text as Identifier. An identifier whose variable
        /// declaration has a constant gives that value and the variable's name. Otherwise the
        /// innermost single operand's KRL text is used, with Number -1. A key already seen only
        /// adds the module to DeclaredIn.
        /// </summary>
        private IEnumerable<InterruptInformation> GetAllInterruptDeclarations(IEnumerable<IKrlModule> modules)
        {
            var allInterruptInformations = new List<InterruptInformation>();
            foreach (var module in modules)
            {
                var interruptDeclarations = GetAllStatements(module).OfType<IKrlInterruptDeclaration>().ToList();
                if (interruptDeclarations.Any())
                {
                    foreach (var interruptDeclaration in interruptDeclarations)
                    {
                        var priorityExpression = interruptDeclaration.Priority;

                        if (priorityExpression.TryGetConstantInteger(out var priorityValue))
                        {
                            // For example, constant 5 in module A creates {Number 5, Identifier
                            // "5", DeclaredIn [A]}, and constant 5 later in module B adds B to
                            // that same entry.
                            var interruptInformation = allInterruptInformations.FirstOrDefault(x => x.Number == priorityValue);
                            if (interruptInformation != null)
                            {
                                AddDeclaration(interruptInformation, interruptDeclaration);
                            }
                            else
                            {
                                var interruptInformationNew = new InterruptInformation
                                {
                                    Number = priorityValue,
                                    Identifier = priorityValue.ToString()
                                };
                                // A new entry starts with its own module, so no duplicate check is
                                // needed.
                                interruptInformationNew.DeclaredIn.Add(interruptDeclaration.Call.Module.Name);

                                allInterruptInformations.Add(interruptInformationNew);
                            }
                        }
                        else
                        {
                            if (priorityExpression.TryGetIdentifierReference(out var identifierReference))
                            {
                                if (identifierReference.GetDeclaration() is IVariableDeclaration variableDeclaration && variableDeclaration.Constant != null)
                                {
                                    var number = ((IKrlConstantInteger)variableDeclaration.Constant).Value;
                                    // The lookup is by Number, so two differently named constants
                                    // with the same value share one entry, which keeps the first
                                    // name as its Identifier.
                                    var interruptInformation = allInterruptInformations.FirstOrDefault(x => x.Number == number);
                                    if (interruptInformation != null)
                                    {
                                        AddDeclaration(interruptInformation, interruptDeclaration);
                                        continue;
                                    }

                                    var interruptInformationNew = new InterruptInformation
                                    {
                                        Number = number,
                                        Identifier = identifierReference.Name
                                    };
                                    interruptInformationNew.DeclaredIn.Add(interruptDeclaration.Call.Module.Name);

                                    allInterruptInformations.Add(interruptInformationNew);
                                    continue;
                                }
                            }

                            // An identifier without a constant declaration also ends up here.
                            // SingleOrDefault throws when there is more than one operand at either
                            // level, and the empty catch then skips that declaration without any
                            // message.
                            try
                            {
                                var operandName = priorityExpression.Operands.SingleOrDefault()?.Operands.SingleOrDefault()
                                    ?.ToKrl();
                                if (operandName == null) continue;
                                // The exact, case-sensitive text match can also join an entry
                                // named by a variable in the second branch.
                                var interruptInformation = allInterruptInformations.FirstOrDefault(x => x.Identifier == operandName);

                                if (interruptInformation != null)
                                {
                                    AddDeclaration(interruptInformation, interruptDeclaration);
                                    continue;
                                }

                                // Number -1 marks an interrupt with no resolved numeric value.
                                var interruptInformationNew = new InterruptInformation
                                {
                                    Number = -1,
                                    Identifier = operandName
                                };
                                interruptInformationNew.DeclaredIn.Add(interruptDeclaration.Call.Module.Name);

                                allInterruptInformations.Add(interruptInformationNew);
                            }
                            catch
                            {
                            }
                        }

                    }
                }
            }
            return allInterruptInformations;
        }

        /// <summary>
        /// Gathers every interrupt statement from all modules, using the same one-level flattening
        /// as the declarations.
        /// </summary>
        private List<IKrlInterrupt> GetAllInterruptStatements(IEnumerable<IKrlModule> modules)
        {
            var interruptStatements = new List<IKrlInterrupt>();

            foreach (var module in modules)
            {
                interruptStatements.AddRange(GetAllStatements(module).OfType<IKrlInterrupt>());
            }
            return interruptStatements;
        }
        #endregion Methods
    }
}
