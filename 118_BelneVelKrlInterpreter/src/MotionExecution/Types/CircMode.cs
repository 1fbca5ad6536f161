/*
 * KRL structure with two components, AUX_PT and TARGET_PT, holding the typed modes for a circular
 * motion's auxiliary point and target point. The loading constructor wraps each sub-structure
 * found in the source in its typed mode class.
 */
using System;
using System.Collections.Generic;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
    public class CircMode : Structure, ICircMode
    {
        private static readonly HashSet<string> ComponentNames =
            new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) { "AUX_PT", "TARGET_PT" };
        
        public CircMode()
        {
            // Both components start as null before the component set is frozen, so the properties
            // return null until assigned.
            foreach (var componentName in ComponentNames)
                Add(componentName, null);

            Freeze();
        }

        public CircMode(IStructure load) : 
            this()
        {
            if (load == null)
                throw new ArgumentNullException(nameof(load));

            // A missing or null AUX_PT leaves the component null; TARGET_PT below is handled the
            // same way.
            var circAuxPoint = load.GetValue<IStructure>("AUX_PT", () => null);
            if (circAuxPoint != null)
                AuxiliaryPoint = new CircAuxiliaryPointMode(circAuxPoint);

            var circTargetPoint = load.GetValue<IStructure>("TARGET_PT", () => null);
            if (circTargetPoint != null)
                TargetPoint = new CircTargetPointMode(circTargetPoint);
        }

        public ICircAuxiliaryPointMode AuxiliaryPoint 
        { 
            get => GetComponentValue<ICircAuxiliaryPointMode>("AUX_PT", () => null);
            set => SetComponentValue("AUX_PT", value);
        }
        public ICircTargetPointMode TargetPoint
        { 
            get => GetComponentValue<ICircTargetPointMode>("TARGET_PT", () => null);
            set => SetComponentValue("TARGET_PT", value);
        }

        /// <summary>
        /// Creates a fresh CircMode through the parameterless constructor, with both components
        /// present and null.
        /// </summary>
        protected override Structure CreateNew() => new CircMode();
    }
}
