/*
 * Creates a disposable scope object whose constructors and Dispose do nothing; the parameterless
 * constructor passes a fixed string.
 */
using System;

namespace BelneVel.BasisTech.InlineForms
{
	class MiniProfiler : IDisposable
	{
		public MiniProfiler(string messageString)
		{
		}

		public MiniProfiler() : this(GetCurrentMethodName())
		{
		}

		public static string GetCurrentMethodName()
		{
			return "<>";
		}

		#region IDisposable Member

		public void Dispose()
		{
		}

		#endregion
	}
}
