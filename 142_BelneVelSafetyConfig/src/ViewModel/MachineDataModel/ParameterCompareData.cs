using System;

using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel
{/// <summary>
 /// Compare data class.
 /// </summary>
 public class ParameterCompareData
 {
   /// <summary>
   /// Initializes a new instance of the <see cref="ParameterCompareData"/> class.
   /// </summary>
   /// <param name="parameterValueData">Parameter Value Data.</param>
   /// <param name="currentValue">Current value in the MADs.</param>
   /// <param name="expectedValue">Expected value in the RBT File.</param>
   [UseAsMockUp]
   public ParameterCompareData(IValueData parameterValueData, [CanBeEmpty] string currentValue, [CanBeEmpty] string expectedValue)
   {
     // All three arguments are required. The two value strings may be empty but never null, so
     // each diff entry always carries two comparable strings.
     if(parameterValueData == null)
     {
       throw new ArgumentNullException(nameof(parameterValueData));
     }

     if(currentValue == null)
     {
       throw new ArgumentNullException(nameof(currentValue));
     }

     if(expectedValue == null)
     {
       throw new ArgumentNullException(nameof(expectedValue));
     }

     // The values are fixed after construction, because the private setters are used only in this
     // constructor.
     this.ParameterValueData = parameterValueData;
     this.CurrentValue = currentValue;
     this.ExpectedValue = expectedValue;
   }
 
   /// <summary>
   /// Gets the current value.
   /// </summary>
   /// <value>Current value.</value>
   public string CurrentValue { get; private set; }

   /// <summary>
   /// Gets the expected value.
   /// </summary>
   /// <value>expected value.</value>
   public string ExpectedValue { get; private set; }

   /// <summary>
   /// Gets the parameter value data.
   /// </summary>
   /// <value>Parameter value data.</value>
   public IValueData ParameterValueData { get; private set; }
 }
}
