/*
 * Builds the property-grid entries for a spline block statement. GetProperties starts with the
 * statement type selector. It then adds either the inline form parameters (plain spline types) or
 * a fixed set of expert settings, and finally debug entries when the statement's robot is named
 * "DiagnosticsRobot". The list is produced lazily from the statement's current state. A property
 * monitor on the statement therefore raises PropertyCollectionChanged whenever the set of entries
 * may differ, so the grid can call GetProperties again. Dispose detaches and releases that
 * monitor.
 */
using LanviTix.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.TechnologyCore.Properties;
using Landalia.TechnologyCore;
using System;
using System.Collections.Generic;
using Create3D = TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore.Statements
{
    internal class SplineBlockStatementProperties : IPropertyBox
    {
        private readonly SplineBlockStatement statement;
        /// <summary>
        /// Watches the statement for property changes. It is owned by this box and released in
        /// Dispose, after the handler is removed.
        /// </summary>
        private readonly PropertyMonitor propertyMonitor;

        /// <summary>
        /// Set by the first Dispose call, so later calls skip the unsubscribe and the second
        /// monitor dispose.
        /// </summary>
        private bool disposed = false;

        public SplineBlockStatementProperties(SplineBlockStatement statement)
        {
            this.statement = statement;

            propertyMonitor = new PropertyMonitor(statement);
            propertyMonitor.PropertyChanged += OnPropertyChanged;
        }

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // Writing a new type through this setter changes the StatementType property, which
            // OnPropertyChanged turns into a collection refresh.
            yield return PropertySetup
                .For(nameof(statement.StatementType),
                    () => statement.StatementType,
                    (v) => { statement.StatementType = v; })
                .WithDisplayName(Resources.Type)
                .SetAllowedValues(GetAllowedPathTypeValues());

            // Because this is an iterator, the type is read only when the caller enumerates past
            // the selector. Any value outside the four cases throws at that point, after the
            // selector has already been yielded.
            switch (statement.StatementType)
            {
                case SplineBlockStatementType.Spline:
                case SplineBlockStatementType.PtpSpline:
                    {
                        foreach (var item in GetSplineProperties())
                        {
                            yield return item;
                        }
                        break;
                    }
                case SplineBlockStatementType.ExpertSpline:
                case SplineBlockStatementType.ExpertPtpSpline:
                    {
                        foreach (var item in GetExpertSplineProperties())
                        {
                            yield return item;
                        }
                        break;
                    }
                default:
                    {
                        throw new ArgumentOutOfRangeException();
                    }
            }

            // Debug entries come last, after either branch, and add nothing unless the robot name
            // matches.
            foreach (var item in GetDebugProperties())
            {
                yield return item;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The handler is removed before the monitor is disposed, so no refresh event can reach
        /// this box from a disposed monitor.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                propertyMonitor.PropertyChanged -= OnPropertyChanged;
                propertyMonitor.Dispose();
            }
            disposed = true;
        }

        /// <summary>
        /// These four values are exactly the cases GetProperties handles, so any choice offered
        /// here leads to a valid branch.
        /// </summary>
        private static IEnumerable<AllowedValue> GetAllowedPathTypeValues()
        {
            yield return new AllowedValue(SplineBlockStatementType.Spline, Resources.SplineBlock);
            yield return new AllowedValue(SplineBlockStatementType.PtpSpline, Resources.PtpSplineBlock);
            yield return new AllowedValue(SplineBlockStatementType.ExpertSpline, Resources.SplineBlockExpert);
            yield return new AllowedValue(SplineBlockStatementType.ExpertPtpSpline, Resources.PtpSplineBlockExpert);
        }

        /// <summary>
        /// An exact, case-sensitive name comparison on the robot the statement belongs to.
        /// </summary>
        private bool IsDebugEnabled() => statement.GetRobot().Name == "DiagnosticsRobot";
        private IEnumerable<IPropertyDescriptor> GetDebugProperties()
        {
            if (IsDebugEnabled())
            {
                // The cast throws InvalidCastException if the statement does not implement the
                // container interface. Each raw property becomes a visible entry in the "DEBUG"
                // group. A non-persistent property named Speed, for example, is shown as "Speed
                // (Temp)".
                foreach (Create3D.IProperty item in ((Create3D.IPropertyContainer)statement).Properties)
                {
                    yield return new SimPropertyDescriptor(item)
                        .WithGroup("DEBUG")
                        .WithCategory("Statement Properties")
                        .WithDisplayName(item.IsPersistent ? item.Name : item.Name + " (Temp)")
                        .SetVisible(true);
                }
            }
        }

        public event EventHandler PropertyCollectionChanged;

        /// <summary>
        /// Added or Removed always trigger a refresh. Other change kinds trigger one only for the
        /// two names below, because the type picks the branch and the inline form identifier picks
        /// which parameters GetSplineProperties lists. Value edits to other properties leave the
        /// entry set unchanged and are ignored.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyEventArgs e)
        {
            if (e.ChangeType == PropertyChangeType.Added || e.ChangeType == PropertyChangeType.Removed)
            {
                PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                switch (e.Property.Name)
                {
                    case "StatementType":
                    case "InlineFormIdentifier":
                        {
                            PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// With no inline form this yields nothing, leaving only the type selector and any debug
        /// entries.
        /// </summary>
        private IEnumerable<IPropertyDescriptor> GetSplineProperties()
        {
            var inlineForm = statement.GetInlineForm();
            if (inlineForm == null)
            {
                yield break;
            }

            foreach (var parameter in inlineForm.Parameters)
            {
                if (parameter.IsGroupParameter())
                {
                    // A lambda returning null serves as the fallback when the parameter defines no
                    // category or group.
                    string category = parameter.GetCategory(() => null);
                    string group = parameter.GetGroup(() => null);

                    // The group parameter becomes a nested grid whose actions and visibility are
                    // computed from the parameter itself.
                    yield return PropertySetup.For<IPropertyBoxProvider>(parameter.Name)
                        .WithValue(new InlineFormGroupPropertyBoxProvider(parameter))
                        .WithCategory(group)
                        .WithGroup(category)
                        .SetGroupActions(PropertiesResolverLogic.ComputeGroupActions(parameter))
                        .SetCategoryActions(PropertiesResolverLogic.ComputeCategoryActions(parameter))
                        .SetVisibility(PropertiesResolverLogic.IsGroupVisible(parameter))
                        .UseInnerPropertyGrid();
                }

                var property = new InlineFormPropertyDescriptor(parameter);

                switch (parameter.Name)
                {
                    // Tool and base indices get a dropdown of controller entries instead of a raw
                    // number.
                    case "ToolIndex":
                        {
                            yield return property.SetAllowedValues(GetTools());
                            break;
                        }
                    case "BaseIndex":
                        {
                            yield return property.SetAllowedValues(GetBases());
                            break;
                        }
                    // The name parameters get no entry of their own, because the index dropdowns
                    // already show the names.
                    case "ToolName":
                    case "BaseName":
                        {
                            break;
                        }
                    default:
                        {
                            yield return property;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Expert types ignore the inline form and expose fixed statement properties: tool, base,
        /// external TCP, blending and the two comments.
        /// </summary>
        private IEnumerable<IPropertyDescriptor> GetExpertSplineProperties()
        {
            yield return new SimPropertyDescriptor(statement.GetProperty(nameof(statement.ExpertToolIndex)))
                                .WithDisplayName(Resources.Tool)
                                .SetAllowedValues(GetTools());

            yield return new SimPropertyDescriptor(statement.GetProperty(nameof(statement.ExpertBaseIndex)))
                                .WithDisplayName(Resources.Base)
                                .SetAllowedValues(GetBases());

            yield return new SimPropertyDescriptor(statement.GetProperty(nameof(statement.ExpertExternalTcp)))
                                .WithDisplayName(Resources.ExternalTcp);


            // Only None and Standard are offered normally. If the statement already holds another
            // blending value, that value is added as a third choice labelled with its enum name,
            // so the grid can show it. For a value X the list becomes None, Standard, X.
            if (statement.ExpertBlending == BelneVel.Krl2.Contracts.BlendingParameters.None ||
                statement.ExpertBlending == BelneVel.Krl2.Contracts.BlendingParameters.Standard)
            {
                yield return PropertySetup.For<BelneVel.Krl2.Contracts.BlendingParameters>(nameof(statement.ExpertBlending),
                                                                            () => statement.ExpertBlending,
                                                                            (v) => statement.ExpertBlending = v)
                                .WithDisplayName(Resources.Blending)
                                .SetAllowedValues(new[]
                                {
                                    new AllowedValue(BelneVel.Krl2.Contracts.BlendingParameters.None, Resources.BlendingOff),
                                    new AllowedValue(BelneVel.Krl2.Contracts.BlendingParameters.Standard, Resources.BlendingStandard)
                                });
            }
            else
            {
                yield return PropertySetup.For<BelneVel.Krl2.Contracts.BlendingParameters>(nameof(statement.ExpertBlending),
                                                                            () => statement.ExpertBlending,
                                                                            (v) => statement.ExpertBlending = v)
                                .WithDisplayName(Resources.Blending)
                                .SetAllowedValues(new[]
                                {
                                    new AllowedValue(BelneVel.Krl2.Contracts.BlendingParameters.None, Resources.BlendingOff),
                                    new AllowedValue(BelneVel.Krl2.Contracts.BlendingParameters.Standard, Resources.BlendingStandard),
                                    new AllowedValue(statement.ExpertBlending, Enum.GetName(typeof(BelneVel.Krl2.Contracts.BlendingParameters), statement.ExpertBlending))
                                });
            }

            yield return new SimPropertyDescriptor(statement.GetProperty(nameof(statement.ExpertComment)))
                                .WithDisplayName(Resources.Comment);

            yield return new SimPropertyDescriptor(statement.GetProperty(nameof(statement.ExpertEndComment)))
                                .WithDisplayName(Resources.EndComment);
        }

        /// <summary>
        /// Index 0 is an empty entry, and controller list position i maps to value i + 1. With two
        /// bases the choices are 0 "", 1 first base, 2 second base. The controller list is read
        /// again on each enumeration, so the choices reflect its current contents.
        /// </summary>
        private IEnumerable<AllowedValue> GetBases()
        {
            yield return new AllowedValue(0, string.Empty);

            var bases = statement.GetRobotController().Bases;
            for (int i = 0; i < bases.Count; i++)
            {
                yield return new AllowedValue(i + 1, bases[i].Name);
            }
        }

        /// <summary>
        /// Same numbering as GetBases, applied to the controller's tool list: 0 is empty and
        /// position i maps to value i + 1.
        /// </summary>
        private IEnumerable<AllowedValue> GetTools()
        {
            yield return new AllowedValue(0, string.Empty);

            var tools = statement.GetRobotController().Tools;
            for (int i = 0; i < tools.Count; i++)
            {
                yield return new AllowedValue(i + 1, tools[i].Name);
            }
        }
    }
}
