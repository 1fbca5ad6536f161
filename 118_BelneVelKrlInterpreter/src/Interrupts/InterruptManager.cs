/*
 * Keeps an interpreter's interrupts keyed by priority, with at most one per priority. It applies
 * activate, deactivate, enable and disable either to one priority or to all of them. Registering
 * at an occupied priority replaces the old interrupt and disposes it. Removal and Reset also
 * dispose what they drop, and disposing the manager calls Reset. Single-priority calls throw
 * UndefinedInterruptException when nothing is registered at that priority, except Deactivate,
 * which then does nothing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Interrupts
{
    internal class InterruptManager : IMutableInterruptManager
    {
        private readonly KrlInterpreter krlInterpreter;
        private readonly ConcurrentDictionary<int, IInterrupt> interrupts;
        private bool disposed;

        public InterruptManager(KrlInterpreter krlInterpreter)
        {
            this.krlInterpreter = krlInterpreter;
            this.interrupts = new ConcurrentDictionary<int, IInterrupt>();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IReadOnlyDictionary<int, IInterrupt> Interrupts => this.interrupts;
        
        /// <inheritdoc />
        public void RegisterInterrupt(IKrlInterruptDeclaration interruptDeclaration, IFunctionStack functionStack, int priority, object[] callParameters)
        {
            // A fresh interrupt is neither activated nor enabled and has no condition monitor
            // until Activate is called.
            var interrupt = new Interrupt(this.krlInterpreter, interruptDeclaration, functionStack, priority, callParameters);
            // The replaced interrupt is disposed so its condition monitor is released.
            IInterrupt replaced = null;
            // AddOrUpdate may run its delegates more than once under contention, so the add branch
            // resets replaced and only the final attempt's outcome counts. Example: registering
            // priority 3 twice takes the update branch the second time, and the first interrupt is
            // disposed.
            this.interrupts.AddOrUpdate(
                priority,
                i =>
                {
                    replaced = null;
                    return interrupt;
                },
                (i, existing) =>
                {
                    replaced = existing;
                    return interrupt;
                });
            (replaced as IDisposable)?.Dispose();
        }

        /// <inheritdoc />
        public void RemoveInterrupt(int priority)
        {
            if (this.interrupts.TryRemove(priority, out var interrupt))
            {
                ((IDisposable)interrupt).Dispose();
            }
        }

        /// <inheritdoc />
        public void Reset()
        {
            // Values is a snapshot; every interrupt is disposed before the map is emptied.
            foreach (var interrupt in this.interrupts.Values.OfType<IDisposable>())
            {
                interrupt.Dispose();
            }

            this.interrupts.Clear();
        }

        /// <inheritdoc />
        public void ActivateAll()
        {
            // Activate also sets IsEnabled, so skipping interrupts that are already activated
            // keeps a disabled one disabled.
            foreach (var interrupt in this.interrupts.Values.OfType<Interrupt>().Where(i => !i.IsActivated))
            {
                interrupt.Activate();
            }
        }

        /// <inheritdoc />
        public void DeactivateAll()
        {
            foreach (var interrupt in this.interrupts.Values.OfType<Interrupt>().Where(i => i.IsActivated))
            {
                interrupt.Deactivate();
            }
        }

        /// <inheritdoc />
        public void EnableAll()
        {
            // Only activated interrupts are touched, because Enable and Disable throw
            // InvalidInterruptOperationException otherwise.
            foreach (var interrupt in this.interrupts.Values.OfType<Interrupt>().Where(i => i.IsActivated))
            {
                interrupt.Enable();
            }
        }

        /// <inheritdoc />
        public void DisableAll()
        {
            foreach (var interrupt in this.interrupts.Values.OfType<Interrupt>().Where(i => i.IsActivated))
            {
                interrupt.Disable();
            }
        }

        /// <inheritdoc />
        public void Activate(int priority)
        {
            this.GetInterrupt(priority, true).Activate();
        }

        /// <inheritdoc />
        public void Deactivate(int priority)
        {
            // Deactivating an unregistered priority is allowed and does nothing.
            this.GetInterrupt(priority, false)?.Deactivate();
        }

        /// <inheritdoc />
        public void Enable(int priority)
        {
            this.GetInterrupt(priority, true).Enable();
        }

        /// <inheritdoc />
        public void Disable(int priority)
        {
            this.GetInterrupt(priority, true).Disable();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed && disposing)
            {
                this.Reset();
            }

            this.disposed = true;
        }

        /// <summary>
        /// A missing priority returns null when mustExist is false and throws otherwise. The cast
        /// holds because RegisterInterrupt only ever stores Interrupt instances.
        /// </summary>
        private Interrupt GetInterrupt(int priority, bool mustExist)
        {
            if (!this.interrupts.TryGetValue(priority, out var interrupt))
            {
                if (!mustExist)
                {
                    return null;
                }

                throw new UndefinedInterruptException(priority);
            }

            return (Interrupt)interrupt;
        }
    }
}
