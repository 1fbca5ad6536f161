/*
 * Extends a global parameter item with CP and PTP string values read from its ParameterSets
 * sub-node. Each value is compared with its loaded copy to drive its own dirty flag, and both
 * flags feed the overall IsDirty. Save runs the base save first, then writes back only the values
 * that changed.
 */
using System.Linq.Expressions;
using BelneVel.Atoms;

namespace BelneVel.MadaConfiguration.ViewModel
{
	public class ControllerParameterItem : GlobalParameterItem
	{
		private readonly IPropertiesNode setNode;
		private string cpvalue;
		private string originalCpValue;
		private string originalPtpValue;
		private string ptpValue;

		public ControllerParameterItem(IPropertiesNode node, string initialName = null) : base(node, initialName)
		{
			setNode = Node.GetNode("ParameterSets");
			if (setNode == null)
				throw new System.InvalidOperationException("Node must have a sub node with name ParameterSets");

			// If a property is absent, both copies stay null and the value is clean until set;
			// setting it then creates the write on save.
			if (setNode.ContainsProperty("PTP"))
				originalPtpValue = ptpValue = setNode.GetValue<string>("PTP");

			if (setNode.ContainsProperty("CP"))
				originalCpValue = cpvalue = setNode.GetValue<string>("CP");
		}

		public string CpValue
		{
			get { return cpvalue; }

			set
			{
				if (cpvalue == value) return;
				cpvalue = value;

				FirePropertyChanged(() => CpValue);
				FirePropertyChanged(() => CpValueIsDirty);
				RaiseIsDirtyChanged();
			}
		}

		public bool CpValueIsDirty
		{
			get { return (cpvalue != originalCpValue); }
		}

		public override bool IsDirty
		{
		  // Dirty when the base item or either set value differs from what was loaded or last
		  // saved.
		  get { return base.IsDirty || CpValueIsDirty || PtpValueIsDirty; }
		}

		public string PtpValue
		{
			get { return ptpValue; }

			set
			{
				if (ptpValue == value) return;

				ptpValue = value;

				FirePropertyChanged(() => PtpValue);
				FirePropertyChanged(() => PtpValueIsDirty);
				RaiseIsDirtyChanged();
			}
		}

		public bool PtpValueIsDirty
		{
			get { return (ptpValue != originalPtpValue); }
		}

		public override void Save()
		{
			base.Save();

			if (CpValueIsDirty)
			{
				setNode.SetValue("CP", CpValue);
				originalCpValue = CpValue;
				// Raised again because the flag just went from true to false.
				FirePropertyChanged(() => CpValueIsDirty);
			}

			if (PtpValueIsDirty)
			{
				setNode.SetValue("PTP", PtpValue);
				originalPtpValue = PtpValue;
				FirePropertyChanged(() => PtpValueIsDirty);
			}
		}
	}
}
