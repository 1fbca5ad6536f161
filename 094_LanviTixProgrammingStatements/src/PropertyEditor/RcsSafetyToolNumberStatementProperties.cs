/*
 * Exposes a safety tool-number statement to the property editor as three rows: component name,
 * tool number and motion-related flag. The component name row offers auto-completion built from
 * every component in the application's world. The tool number is restricted to the allowed values
 * 1 to 16. Setters write straight to the statement and raise no change notification. The
 * application is resolved from the IoC container in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LanviTix.Properties;
using LanviTix.Programming.Statements.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.PropertyEditor
{
    internal class RcsSafetyToolNumberStatementProperties : LanviTix.Properties.IPropertyProvider
    {
        private readonly TelveVo.Create3D.IApplication application;
        private readonly RcsSafetyToolNumberStatement statement;

        public RcsSafetyToolNumberStatementProperties(RcsSafetyToolNumberStatement statement)
        {
            this.statement = statement;
            // Resolved eagerly, so the container must already hold an IApplication when this
            // provider is constructed.
            this.application = Caliburn.Micro.IoC.Get<TelveVo.Create3D.IApplication>();
        }

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // The completion task starts when the editor enumerates this row, not at construction.
            yield return PropertyDescriptorMetadata
                         .SetAutoCompletionItems(
                                                 PropertySetup.For(
                                                                   nameof(statement.ComponentName),
                                                                   () => statement.ComponentName,
                                                                   (string newName) => statement.ComponentName =
                                                                                                        newName)
                                                              .WithDisplayName(Resources.ComponentNameDisplayName),
                                                 GetComponentNamesAsync());
            // ToolNumber is limited to the values from GetAllowedToolNumbers; the setter lambda
            // does no range check.
            yield return PropertyDescriptorMetadata
                         .SetAllowedValues(
                                           PropertySetup.For(
                                                             nameof(statement.ToolNumber),
                                                             () => statement.ToolNumber,
                                                             (int newNumber) => statement.ToolNumber = newNumber)
                                                        .WithDisplayName(Resources.ToolNumberDisplayName),
                                           GetAllowedToolNumbers());
            // Offers the same false/true pair as the other statement providers:
            // interpreter-related or motion-related.
            yield return PropertyDescriptorMetadata
                         .SetAllowedValues(
                                           PropertySetup.For(
                                                             nameof(statement.MotionRelated),
                                                             () => statement.MotionRelated,
                                                             (bool newValue) => statement.MotionRelated = newValue)
                                                        .WithDisplayName(Resources.MotionRelatedDisplayName),
                                           GetExecutionTimeValues());
        }

        private static IEnumerable<AllowedValue> GetAllowedToolNumbers()
        {
            // Inclusive bounds give exactly 16 entries; each is labelled with its own number, such
            // as "12".
            for (var i = 1; i <= 16; i++)
            {
                yield return new AllowedValue(i, i.ToString());
            }
        }

        private static IEnumerable<AllowedValue> GetExecutionTimeValues()
        {
            yield return new AllowedValue(
                                          false,
                                          Resources.InterpreterRelated,
                                          Resources.InterpreterRelatedDescription);
            yield return new AllowedValue(true, Resources.MotionRelated, Resources.MotionRelatedDescription);
        }

        private Task<IEnumerable<AutoCompletionItem>> GetComponentNamesAsync()
        {
            // Select is deferred, so the task only builds the query; the component list is read
            // when the caller enumerates it.
            return Task.Run(
                            () => this.application.World.Components
                                      .Select(
                                              (component) => new AutoCompletionItem(component.Name)));
        }
    }
}
