namespace LanviTix.ProgrammingCore.Transformation.KrlToModel
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using LanviTix.ProgrammingCore.Statements;
	using BelneVel.Krl2.Contracts;
	using TelveVo.Create3D;

	/// <summary>
	/// Transforms a KRL function into a routine.
	/// </summary>
	[Export(typeof(IKrlFunctionToRoutineTransformer))]
	public class KrlFunctionToRoutineTransformer : IKrlFunctionToRoutineTransformer
	{
		private readonly IEnumerable<IKrlToLanviTixStatementTransformer> transformers;

		/// <summary>
		/// Initializes a new instance of the <see cref="KrlFunctionToRoutineTransformer"/> class.
		/// </summary>
		/// <param name="transformers">The transformers.</param>
		/// <exception cref="System.ArgumentNullException">transformers.</exception>
		[ImportingConstructor]
		public KrlFunctionToRoutineTransformer(
			[ImportMany] IEnumerable<IKrlToLanviTixStatementTransformer> transformers)
		{
			this.transformers = transformers ?? throw new ArgumentNullException(nameof(transformers));
		}

		/// <summary>
		/// Transforms the specified function and adds the transformed value to the program.
		/// </summary>
		/// <param name="function">The function.</param>
		/// <param name="routine">The routine.</param>
		/// <param name="dataAccess">An access to referenced variables, data lists, etc.</param>
		/// <exception cref="System.ArgumentNullException">
		/// function or routine.
		/// </exception>
		public void Transform(IKrlFunction function, IRoutine routine, IKrlDataAccess dataAccess)
		{
			if (function == null)
			{
				throw new ArgumentNullException(nameof(function));
			}

			if (routine == null)
			{
				throw new ArgumentNullException(nameof(routine));
			}

			// The routine is emptied first, so repeated transforms replace its content instead of
			// appending to it.
			routine.Clear();

			// A function without a return type passes null.
			routine.SetReturnType(function.ReturnType?.ToKrl());
			routine.SetIsGlobal(function.Global);
			routine.SetLineSpan(new LineSpan(function.Line, function.ParsedToLine));

			// dataAccess is not checked and may be null. How null is handled is left to the
			// transformation.
			var transformation = new KrlToLanviTixStatementTransformation(this.transformers, dataAccess, routine);
			transformation.Process(function.Statements, routine);
		}
	}
}
