using System;
using System.ComponentModel;

namespace BelneVel.Common.ControlsModel.SliderModel
{
   /// <summary>
   /// The value of a slider between a minimum and a maximum, moved by the increment and decrement buttons in steps.
   /// </summary>
   public class SliderModel : INotifyPropertyChanged
   {
      private double value;

      public SliderModel(double minimum, double maximum, double stepSize)
      {
         if (maximum < minimum)
         {
            throw new ArgumentException("The maximum is less than the minimum.", nameof(maximum));
         }

         if (stepSize <= 0)
         {
            throw new ArgumentOutOfRangeException(nameof(stepSize), stepSize, "The step size must be positive.");
         }

         this.Minimum = minimum;
         this.Maximum = maximum;
         this.StepSize = stepSize;
         this.value = minimum;
      }

      public event PropertyChangedEventHandler PropertyChanged;

      public double Minimum { get; }

      public double Maximum { get; }

      public double StepSize { get; }

      /// <summary>
      /// Gets or sets the value; a value outside the range is set to the nearest limit.
      /// </summary>
      public double Value
      {
         get { return this.value; }
         set
         {
            double limited = Limit(value);
            if (limited != this.value)
            {
               this.value = limited;
               PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
         }
      }

      /// <summary>
      /// The value one step above the given one, at most the maximum.
      /// </summary>
      public double GetNextValue(double current)
      {
         return Limit(current + this.StepSize);
      }

      /// <summary>
      /// The value one step below the given one, at least the minimum.
      /// </summary>
      public double GetPreviousValue(double current)
      {
         return Limit(current - this.StepSize);
      }

      private double Limit(double candidate)
      {
         return Math.Max(this.Minimum, Math.Min(this.Maximum, candidate));
      }
   }
}
