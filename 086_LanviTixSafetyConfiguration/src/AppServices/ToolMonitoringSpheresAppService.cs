/*
 * Manages the safety spheres of tools on a controller, reading tool and sphere-pool data from the
 * injected provider on every call rather than caching it. A sphere has two identifiers: a
 * controller-wide pool number, used as the sphere id, and a local number within its tool; the
 * lookup methods translate between the two. Adding a tool's first sphere registers the tool with
 * the tool monitoring service, and deleting its only sphere deletes the tool there instead. The
 * setters find the tool, then the sphere, and throw ArgumentException when either is missing. They
 * then change the model and raise the matching event.
 */
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using LanviTix.SafetyConfiguration.DTOs;
using LanviTix.SafetyConfiguration.Validation;
using BelneVel.Interfaces.Safety;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;

namespace LanviTix.SafetyConfiguration.AppServices {
    /// <summary>
    /// Exported through MEF under its interface; the option proxy in this document imports it as
    /// its core service.
    /// </summary>
    [Export(typeof(IToolMonitoringSpheresAppService))]
    public class ToolMonitoringSpheresAppService
        : IToolMonitoringSpheresAppService {

        /// <summary>
        /// The only source of tool data; every public method goes back to it, so each call sees the
        /// provider's current state.
        /// </summary>
        private readonly ISafetyToolDataProvider toolModelProvider;

        [ImportingConstructor]
        public ToolMonitoringSpheresAppService([Import(typeof(ISafetyToolDataProvider))]
                                               ISafetyToolDataProvider toolModelProvider) {
            this.toolModelProvider = toolModelProvider;
        }

        /// <summary>
        /// These events fire only after the model has changed. The sender is a DTO of the affected
        /// sphere, except for SphereDeleted, which passes null because the sphere may already be
        /// gone.
        /// </summary>
        public event EventHandler<SphereEventArgs> SphereAdded;
        public event EventHandler<SphereEventArgs> SphereCenterPositionChanged;
        public event EventHandler<SphereEventArgs> SphereDeleted;
        public event EventHandler<SphereEventArgs> SphereMonitoringChanged;
        public event EventHandler<SphereEventArgs> SphereRadiusChanged;

        public void AddSphere(uint toolNumber,
                              string controllerId) {

            // The `as` cast gives null both for an unknown tool number and for a tool that is not
            // an IDynamicSafetyTool, so both cases end in the same exception.
            var tool = this.GetToolModel(toolNumber, controllerId) as IDynamicSafetyTool;

            if (tool is null) {
                throw new ArgumentException($"Required tool doesn't exist.");
            }

            var sphere = tool.AddSphere();

            // A count of 1 after adding means the tool had no spheres before (0 → 1). That first
            // sphere is what registers the tool with the tool monitoring service, which is fetched
            // from the Caliburn IoC container rather than injected.
            if (tool.Spheres.Count == 1) {
                IoC.Get<IToolMonitoringAppService>()
                   .AddTool(toolNumber, controllerId);
            }

            // Raised after any tool registration, so handlers can already find the tool in the
            // tool monitoring service.
            SphereAdded?.Invoke(sphere.AsDto(),
                                new SphereEventArgs(sphere.PoolNumber,
                                                    sphere.ToolNumber,
                                                    controllerId));
        }

        /// <summary>
        /// Returns the pool's remaining capacity for the whole controller, cast to uint. Compare it
        /// with MaxSphereCountPerController, which gives the pool's total size.
        /// </summary>
        public uint CountFreeSphereSlots(string controllerId) {
            var pool = this.toolModelProvider.GetToolData(controllerId).SpherePool;

            // A controller whose tool data has no sphere pool is reported as an ArgumentException
            // rather than as zero free slots.
            if (pool != null) {
                return (uint)pool.RemainingSpheresCount;
            } else {
                throw new ArgumentException("Sphere pool for required controller not found.");
            }
        }

        public void DeleteSphere(uint spherePoolNumber,
                                 uint toolNumber,
                                 string controllerId) {

            var tool = this.GetToolModel(toolNumber, controllerId) as IDynamicSafetyTool;

            if (tool is null) {
                throw new ArgumentException($"Required tool doesn't exist.");
            }

            // This early return comes before the event, so no SphereDeleted is raised for pool
            // number 1.
            if (spherePoolNumber.Equals(1u)) {
                // The first sphere is only a dummy which can't be removed
                return;
            }

            // When this is the tool's only sphere, RemoveSphere is not called; the whole tool is
            // deleted through the tool monitoring service instead. The event below still reports
            // the requested sphere either way.
            if (tool.Spheres.Count == 1) {
                IoC.Get<IToolMonitoringAppService>()
                   .DeleteTool(toolNumber, controllerId);
            } else {
                tool.RemoveSphere(spherePoolNumber);
            }

            SphereDeleted?.Invoke(null,
                                  new SphereEventArgs(spherePoolNumber,
                                                      toolNumber,
                                                      controllerId));
        }

        /// <summary>
        /// Searches the controller-wide pool rather than a single tool, which is why no tool number
        /// is needed; the sphere id is matched against the pool number.
        /// </summary>
        public ISafetyToolSphereDtoWithValueObjects GetSphereDto(uint sphereId,
                                                                 string controllerId) {

            return this.toolModelProvider
                       .GetToolData(controllerId)
                       .SpherePool
                       .Spheres
                       .FirstOrDefault(s => s.PoolNumber.Equals(sphereId))
                       .AsDto();
        }

        /// <summary>
        /// Translates a tool-local sphere number into the controller-wide pool number.
        /// GetSphereNumberBySphereId does the reverse.
        /// </summary>
        public uint GetSphereIdBySphereNumber(uint sphereNumber,
                                              uint toolNumber,
                                              string controllerId) {

            var tool = this.GetToolModel(toolNumber, controllerId);

            if (tool is null) {
                throw new ArgumentException($"Required tool doesn't exist.");
            }

            // LINQ Cast throws InvalidCastException if any of the tool's spheres is not an
            // IDynamicSafetyToolSphere, before a match is even found.
            var sphere = tool.Spheres.Cast<IDynamicSafetyToolSphere>()
                                     .FirstOrDefault(s => s.LocalSphereNumber.Equals(sphereNumber));

            if (sphere is null) {
                throw new ArgumentException($"Required sphere doesn't exist.");
            }

            return sphere.PoolNumber;
        }

        public IEnumerable<uint> GetSphereIds(uint toolNumber,
                                              string controllerId) {

            var tool = this.GetToolModel(toolNumber, controllerId);

            if (tool is null) {
                throw new ArgumentException($"Required tool doesn't exist.");
            }

            // Deferred LINQ query: it is evaluated when the caller enumerates it. A later
            // AddSphere or DeleteSphere on this tool therefore changes what an unenumerated result
            // yields.
            return tool.Spheres.Cast<IDynamicSafetyToolSphere>()
                               .Select(s => s.PoolNumber);
        }

        /// <summary>
        /// Looks the sphere up in the whole pool, not within a tool, and returns its local number
        /// within its own tool.
        /// </summary>
        public uint GetSphereNumberBySphereId(uint poolNumber, string controllerId) {
            var sphere = this.toolModelProvider
                             .GetToolData(controllerId)
                             .SpherePool
                             .Spheres
                             .FirstOrDefault(s => s.PoolNumber.Equals(poolNumber));

            if (sphere is null) {
                throw new ArgumentException($"Required sphere doesn't exist.");
            }

            return sphere.LocalSphereNumber;
        }

        /// <summary>
        /// Returns the pool's total size across all tools of the controller, unlike
        /// CountFreeSphereSlots, which returns what is still unused.
        /// </summary>
        public uint MaxSphereCountPerController(string controllerId) {
            return (uint)toolModelProvider.GetToolData(controllerId).SpherePool.Size;
        }

        public uint MaxSpheresPerTool(string controllerId) {
            return (uint)toolModelProvider.GetToolData(controllerId).SpherePool.MaxSpheresPerTool;
        }

        public void SetSphereMonitoring(bool monitoringEnabled,
                                        uint sphereId,
                                        uint toolNumber,
                                        string controllerId) {

            var tool = this.GetToolModel(toolNumber, controllerId);

            if (tool is null) {
                throw new ArgumentException($"Required tool doesn't exist.");
            }

            var sphere = tool.Spheres.Cast<IDynamicSafetyToolSphere>()
                                     .FirstOrDefault(s => s.PoolNumber.Equals(sphereId));

            if (sphere is null) {
                throw new ArgumentException($"Required sphere doesn't exist.");
            }

            // Writes through the sphere's value object. Unlike the position and radius setters, no
            // validation result is passed with the event.
            sphere.MonitoringEnabled.CurrentBoolValue = monitoringEnabled;

            SphereMonitoringChanged?.Invoke(sphere.AsDto(),
                                            new SphereEventArgs(sphereId,
                                                                toolNumber,
                                                                controllerId));
        }

        public void SetSpherePosition(double x,
                                      double y,
                                      double z,
                                      uint sphereId,
                                      uint toolNumber,
                                      string controllerId) {

            var tool = this.GetToolModel(toolNumber, controllerId);

            if (tool is null) {
                throw new ArgumentException($"Required tool doesn't exist.");
            }

            var sphere = tool.Spheres.Cast<IDynamicSafetyToolSphere>()
                                     .FirstOrDefault(s => s.PoolNumber.Equals(sphereId));

            if (sphere is null) {
                throw new ArgumentException($"Required sphere doesn't exist.");
            }

            // Values are stored as invariant-culture strings, so 1.5 becomes "1.5" and never "1,5"
            // under a comma-decimal UI culture.
            sphere.CenterX.CurrentValue = x.ToString(CultureInfo.InvariantCulture);
            sphere.CenterY.CurrentValue = y.ToString(CultureInfo.InvariantCulture);
            sphere.CenterZ.CurrentValue = z.ToString(CultureInfo.InvariantCulture);

            // Validate runs after all three coordinates are written, so its result judges the
            // complete new center and not a half-updated one.
            SphereCenterPositionChanged?.Invoke(sphere.AsDto(),
                                                new SphereEventArgs(sphereId,
                                                                    toolNumber,
                                                                    controllerId,
                                                                    sphere.Validate()));
        }

        public void SetSphereRadius(double radius,
                                    uint sphereId,
                                    uint toolNumber,
                                    string controllerId) {

            var tool = this.GetToolModel(toolNumber, controllerId);

            if (tool is null) {
                throw new ArgumentException($"Required tool doesn't exist.");
            }

            var sphere = tool.Spheres.Cast<IDynamicSafetyToolSphere>()
                                     .FirstOrDefault(s => s.PoolNumber.Equals(sphereId));

            if (sphere is null) {
                throw new ArgumentException($"Required sphere doesn't exist.");
            }

            // Stored with the same invariant-culture formatting as the center coordinates.
            sphere.Radius.CurrentValue = radius.ToString(CultureInfo.InvariantCulture);

            // The validation result is taken after the radius is written, so subscribers receive
            // the verdict on the new value.
            SphereRadiusChanged?.Invoke(sphere.AsDto(),
                                        new SphereEventArgs(sphereId,
                                                            toolNumber,
                                                            controllerId,
                                                            sphere.Validate()));
        }

        /// <summary>
        /// Returns null when no tool has this number; each public caller turns that null into an
        /// ArgumentException.
        /// </summary>
        private ISafetyTool GetToolModel(uint toolNumber, string controllerId) {
            return this.GetToolModels(controllerId)
                       .FirstOrDefault(tm => tm.ToolNumber.Equals(toolNumber));
        }

        private IEnumerable<ISafetyTool> GetToolModels(string controllerId) {
            return this.toolModelProvider.GetToolData(controllerId)?.Tools;
        }
    }
}
