namespace BelneVel.DraraNor.InlineForms.Interfaces
{
    using BelneVel.Common.KfdXml;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Common.Technology.TechHandler2.FileWork;
    using BelneVel.VWCodeGenerator.Interfaces;
    using BelneVel.DraraNor.InlineForms.Configuration.Logic;
    using BelneVel.DraraNor.InlineForms.Helper;
    using BelneVel.DraraNor.InlineForms.Logic;
    using BelneVel.DraraNor.InlineForms.Services;

    /// <summary>
    /// The interface for the logic classes.
    /// </summary>
    public interface ILogicBase
    {
		#region Properties

		/// <summary>
		/// Gets the ilfgenerator.
		/// </summary>
		ILogicIlfGenerator IlfGenerator { get; }

		/// <summary>
		/// Gets the messages.
		/// </summary>
		Messages Messages { get; }

		/// <summary>
		/// Gets the module.
		/// </summary>
		Module Module { get; }

		/// <summary>
		/// Gets the techaccess object.
		/// </summary>
		ITechAccess TechAccess { get; }

		/// <summary>
		/// Gets the current open reason.
		/// </summary>
		InlineFormOpenReasons OpenReason { get; }

		/// <summary>
		/// Gets the maximum number of outputs.
		/// </summary>
		int MaxOutput { get; }

		/// <summary>
		/// Gets the maximum number of inputs.
		/// </summary>
		int MaxInput { get; }

		/// <summary>
		/// Gets or sets the expression.
		/// </summary>
		string Expression { get; set; }

		/// <summary>
		/// Gets the message helper.
		/// </summary>
		MessageHelper MessageHelper { get; }

		/// <summary>
		/// Gets the service for inlineform logic operations
		/// </summary>
		IIlfService IlfService { get; }

		/// <summary>
		/// Gets the variable provider.
		/// </summary>
		VariableProvider Variables { get; }
	    #endregion
    }
}
