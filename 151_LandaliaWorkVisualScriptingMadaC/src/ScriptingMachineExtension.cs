using System;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting.Extensions;
using Landalia.WorkVisual.Scripting.MadaConfiguration;
using Landalia.WorkVisual.ScriptingComponent.ScriptingObjects;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration
{
    /// <summary>
    /// Provides extension for scripting machine configuration, includes methods like <see cref="AttachToFlange"/> or <see cref="Follow"/>.
    /// </summary>
    public static class ScriptingMachineExtension
    {
        /// <summary>
        /// Attaches this <paramref name="slave"/> to the flange of the specified <paramref name="master"/>.
        /// </summary>
        /// <param name="slave">The device which should be attached to the <paramref name="master"/>.</param>
        /// <param name="master">The final machine of the device chain to which the device should be attached. The flange of the master is extended by the device.</param>
        /// <exception cref="ArgumentNullException">Occurs when <paramref name="slave"/> or <paramref name="master"/> is <see langword="null" />.</exception>
        public static void AttachToFlange([NotNull]this IScriptingDevice slave, [NotNull]IScriptingMachine master)
        {
            if (slave == null) throw new ArgumentNullException("slave");
            if (master == null) throw new ArgumentNullException("master");

            var cell = GetScriptingCell(slave);
            IScriptingCellConfiguration cellConfiguration = cell.GetCellConfiguration();
            // Passes the master first, the reverse of this method's parameter order.
            cellConfiguration.AttachToFlange(master, slave);
        }

        /// <summary>
        /// Marks this <paramref name="slave"/> as a slave of the specified <paramref name="master"/> among the constructed mechanical linkage.
        /// This makes a master/slave coupling according to the Cartesian before axis specific coupling a physical reality.
        /// </summary>
        /// <param name="slave">The machine that coupled to its master.</param>
        /// <param name="master">The machine that is the master of the <paramref name="slave"/>.</param>
        /// <exception cref="ArgumentNullException">Occurs when <paramref name="slave"/> or <paramref name="master"/> is <see langword="null" />.</exception>
        public static void Follow([NotNull]this IScriptingMachine slave, [NotNull]IScriptingMachine master)
        {
            if (slave == null) throw new ArgumentNullException("slave");
            if (master == null) throw new ArgumentNullException("master");

            var cell = GetScriptingCell(slave);
            IScriptingCellConfiguration cellConfiguration = cell.GetCellConfiguration();
            // Passes the master first; the follower is coupled to it mathematically.
            cellConfiguration.CoupleMathematically(master, slave);
        }

        /// <summary>
        /// Builds a cell wrapper on each call, so the configuration built from it is not cached
        /// between calls.
        /// </summary>
        private static IScriptingCell GetScriptingCell(IScriptingDevice slave)
        {
            IContainer container = slave.GetContainer();
            IDomainObjectService dos = container.Resolve<IDomainObjectService>();
            var cell = new ScriptingCell(container, dos);
            return cell;
        }
    }
}
