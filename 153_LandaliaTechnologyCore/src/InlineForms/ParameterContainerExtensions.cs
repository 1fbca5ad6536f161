using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms
{
  /// <summary>
  /// Helpers that copy parameter values between containers, matching them by name.
  /// </summary>
  public static class ParameterContainerExtensions
  {
    public static T InitializeWith<T>([NotNull] this T targetContainer,
                                      IEnumerable<ICommandParameter> parameters)
        where T : IParameterContainer
    {
      return targetContainer.InitializeWith(parameters, InitOptions.None);
    }

    /// <summary>
    /// Unmatched source parameters are ignored unless InitOptions.ThrowOnMissingParameter is set. A
    /// null parameters sequence throws from the foreach.
    /// </summary>
    public static T InitializeWith<T>([NotNull] this T targetContainer,
                                      IEnumerable<ICommandParameter> parameters, InitOptions options)
        where T : IParameterContainer
    {
      if (targetContainer == null)
      {
        throw new ArgumentNullException(nameof(targetContainer));
      }

      foreach (var sourceParameter in parameters)
      {
        InitializeParameter(targetContainer, sourceParameter, options);
      }
      return targetContainer;
    }

    /// <summary>
    /// Initializes a parameter container with the parameters of another parameter container.
    /// Parameters in the target container with the same name as in the other container are initialized,
    /// except those with a null value in the other container.
    /// Lists in the target container are filled or extended with the values of the source container's lists.
    /// </summary>
    /// <typeparam name="T">The target parameter container's type.</typeparam>
    /// <param name="targetContainer">The target parameter container.</param>
    /// <param name="otherContainer">The source parameter container.</param>
    /// <returns>The target parameter container so that calls to this method can be chained.</returns>
    public static T InitializeWith<T>([NotNull] this T targetContainer, IParameterContainer otherContainer)
        where T : IParameterContainer
    {
      if (otherContainer == null)
      {
        throw new ArgumentNullException(nameof(otherContainer));
      }

      return targetContainer.InitializeWith(otherContainer.Parameters);
    }

    /// <summary>
    /// Initializes a parameter container with the parameters of another parameter container.
    /// Parameters in the target container with the same name as in the other container are initialized,
    /// except those with a null value in the other container.
    /// Lists in the target container are filled or extended with the values of the source container's lists.
    /// </summary>
    /// <typeparam name="T">The target parameter container's type.</typeparam>
    /// <param name="targetContainer">The target parameter container.</param>
    /// <param name="otherContainer">The source parameter container.</param>
    /// <param name="options">Controls the process of initialization.</param>
    /// <returns>The target parameter container so that calls to this method can be chained.</returns>
    public static T InitializeWith<T>([NotNull] this T targetContainer, IParameterContainer otherContainer, InitOptions options)
        where T : IParameterContainer
    {
      if (otherContainer == null)
      {
        throw new ArgumentNullException(nameof(otherContainer));
      }

      return targetContainer.InitializeWith(otherContainer.Parameters, options);
    }

    /// <summary>
    /// Elements are appended, not replaced, so repeated initialization grows the target list.
    /// ICloneable elements are cloned so the two lists do not share instances.
    /// </summary>
    private static void CopyListElements(IParameterList sourceList, IParameterList targetList)
    {
      foreach (object sourceElement in sourceList.GetElements())
      {
        object targetValue = sourceElement is ICloneable cloneableSourceElement ? cloneableSourceElement.Clone() : sourceElement;
        targetList.AddElement(targetValue);
      }
    }

    private static void InitializeParameter<T>(T targetContainer, ICommandParameter sourceParameter, InitOptions options)
        where T : IParameterContainer
    {
      // A null source value never overwrites the target value.
      if (sourceParameter.Value == null)
      {
        return;
      }

      var targetParameter = targetContainer.GetParameter(sourceParameter.Name);
      if (targetParameter != null)
      {
        if (sourceParameter.Value is IParameterList listValue)
        {
          // Assumes the matching target parameter also holds an IParameterList. Any other type
          // throws InvalidCastException here.
          var targetElements = ((IParameterList) targetParameter.Value);
          CopyListElements(listValue, targetElements);
        }
        else
        {
          // ICloneable values are cloned so source and target do not share mutable state. Other
          // values are assigned as they are.
          object targetValue = sourceParameter.Value is ICloneable cloneableSourceValue
                                   ? cloneableSourceValue.Clone() : sourceParameter.Value;
          targetParameter.Value = targetValue;
        }
      }
      else if (options.HasFlag(InitOptions.ThrowOnMissingParameter))
      {
        throw new ParameterNotFoundException(sourceParameter.Name);
      }
    }
  }
}
