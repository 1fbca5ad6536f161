/*
 * Exposes a safety-space input statement to the property editor as four rows: component name,
 * space number, input value and motion-related flag. The component name row offers auto-completion
 * from all components in the application's world. The space number is limited to the allowed
 * values 1 to 16. The motion-related flag is limited to two labelled choices. Each setter writes
 * straight to the statement and raises no change event. The application is resolved from the IoC
 * container in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LanviTix.Properties;
using LanviTix.Programming.Statements.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.PropertyEditor
{
    internal class RcsSafetySpaceInputStatementProperties : LanviTix.Properties.IPropertyProvider
    {
        private readonly TelveVo.Create3D.IApplication application;
        private readonly RcsSafetySpaceInputStatement statement;

        public RcsSafetySpaceInputStatementProperties(RcsSafetySpaceInputStatement statement)
        {
            this.statement = statement;
            // Resolved once, eagerly, so the container must be able to supply IApplication before
            // this provider is built.
            this.application = Caliburn.Micro.IoC.Get<TelveVo.Create3D.IApplication>();
        }

        /// <summary>
        /// Rows are yielded lazily in a fixed order, so the editor shows them in this sequence each
        /// time it enumerates.
        /// </summary>
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // The completion task is started while this row is being produced, not when the
            // provider is constructed.
            yield return PropertyDescriptorMetadata
                         .SetAutoCompletionItems(
                                                 PropertySetup.For(
                                                                   nameof(statement.ComponentName),
                                                                   () => statement.ComponentName,
                                                                   (string newName) => statement.ComponentName =
                                                                                                        newName)
                                                              .WithDisplayName(Resources.ComponentNameDisplayName),
                                                 GetComponentNamesAsync());
            // SpaceNumber can only be chosen from the list below; the setter itself does not check
            // its range.
            yield return PropertyDescriptorMetadata
                         .SetAllowedValues(
                                           PropertySetup.For(
                                                             nameof(statement.SpaceNumber),
                                                             () => statement.SpaceNumber,
                                                             (int newNumber) => statement.SpaceNumber = newNumber)
                                                        .WithDisplayName(Resources.SpaceNumberDisplayName),
                                           GetAllowedSpaceNumbers());
            // A plain bool row with no allowed-value list or completion metadata.
            yield return PropertySetup.For(
                                           nameof(statement.InputValue),
                                           () => statement.InputValue,
                                           (bool newValue) => statement.InputValue = newValue)
                                      .WithDisplayName(Resources.InputValueDisplayName);
            // Uses the same false/true pair as the other statement providers: interpreter-related
            // or motion-related.
            yield return PropertyDescriptorMetadata
                         .SetAllowedValues(
                                           PropertySetup.For(
                                                             nameof(statement.MotionRelated),
                                                             () => statement.MotionRelated,
                                                             (bool newValue) => statement.MotionRelated = newValue)
                                                        .WithDisplayName(Resources.MotionRelatedDisplayName),
                                           GetExecutionTimeValues());
        }

        private static IEnumerable<AllowedValue> GetAllowedSpaceNumbers()
        {
            // Inclusive bounds give exactly 16 values; each uses the int as its value and its
            // string form, such as "7", as its label.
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
            // Select is deferred, so the task only builds the query; Components is read when the
            // caller enumerates the result.
            return Task.Run(
                            () => this.application.World.Components
                                      .Select(
                                              (component) => new AutoCompletionItem(component.Name)));
        }
    }
}
