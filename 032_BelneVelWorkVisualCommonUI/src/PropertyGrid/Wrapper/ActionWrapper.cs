/*
 * Exposes an action in the property grid: Delay as an editable reflected property, plus the
 * descriptors of the action's execute-command statement and a Distance entry on the action node.
 */
using System.ComponentModel;
using BelneVel.Atoms.Actions;


namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    public class ActionWrapper : NamedDomainObjectTypeDescriptorWrapper<IAction>
    {
        public ActionWrapper( IAction originalObject ) : base(originalObject)
        {
        }
        
        [Category("Details")]
        public double Delay
        {
            get { return OriginalObject.Delay; }
            set
            {
                // Changes is set on every assignment, even when the value is unchanged.
                WVPropertyGridStatics.Changes = true;
                OriginalObject.Delay = value;
            }
        }

        public override void FillProperties( PropertyDescriptorCollection pdc )
        {
            ExecuteCommandStatementWrapper statement = 
                new ExecuteCommandStatementWrapper(OriginalObject.Statement as IExecuteCommandStatement);

            foreach (PropertyDescriptor descriptor in statement.GetProperties())
            {
                // Only the statement's Name row is dropped; all its other rows are added.
                if( descriptor.Name == "Name")
                    continue;

                pdc.Add( descriptor );
            }

            pdc.Add(new PropertyDescriptorEntryDouble(OriginalObject.ActionNode, "Distance", "Distance", "Details", "Distance to motion node."));
        }
    }
}
