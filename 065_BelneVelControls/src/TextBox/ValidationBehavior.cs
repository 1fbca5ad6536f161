/*
 * Validates an element by calling a named method on its DataContext through reflection. The
 * returned string becomes a validation error, or clears one when null or empty. The method may
 * take no parameters, the value to check, or the value and its binding path. Error text is
 * mirrored into the element's automation help text.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using BelneVel.CoreUtil.Windows.Interactivity.Behavior;
using System;
using System.Collections.Generic;

namespace BelneVel.Controls.TextBox
{
  public class ValidationBehavior : ValidationBehaviorBase
  {
    public string Method { get; set; }
    public string ValidationProperty { get; set; }

    protected void ClearInvalid(BindingExpressionBase bindingExpression)
    {
      System.Windows.Controls.Validation.ClearInvalid(bindingExpression);
      AutomationProperties.SetHelpText(AssociatedObject, string.Empty);
    }

    protected void MarkInvalid(BindingExpressionBase bindingExpression, string errorText)
    {
      System.Windows.Controls.Validation.MarkInvalid(bindingExpression, new ValidationError(darule, bindingExpression, errorText, null));
      AutomationProperties.SetHelpText(AssociatedObject, errorText);
    }

    protected override void OnValidate()
    {
      if (AssociatedObject == null)
        return;

      if (!string.IsNullOrEmpty(Method) && AssociatedObject.DataContext != null)
        InvokeAction(AssociatedObject.DataContext);
    }

    private DependencyProperty GetBoundProperty()
    {
      // Reads the public static dependency-property field with that name on the element's runtime
      // type, inherited ones included.
      var dependencyProperty = AssociatedObject.GetType().GetField(GetPropertyName(), System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.FlattenHierarchy);
      if (dependencyProperty != null)
        return dependencyProperty.GetValue(AssociatedObject) as DependencyProperty;

      return null;
    }

    private string GetPropertyName()
    {
      // ValidationProperty "Value" maps to "ValueProperty"; an empty one maps to "TextProperty".
      return string.IsNullOrEmpty(ValidationProperty) ? "TextProperty" : ValidationProperty + "Property";
    }

    /// <summary>
    /// Arguments follow the parameter count: none, then the value, then also the binding path for
    /// two or more.
    /// </summary>
    private object[] GetValidationArgument(int parameterCount)
    {
      var result = new List<object>();

      if (parameterCount == 0)
        return result.ToArray();

      result.Add(GetValidationValue());

      if (parameterCount == 1)
        return result.ToArray();

      result.Add(GetValidationPropertyName());

      return result.ToArray();
    }

    private string GetValidationPropertyName()
    {
      var boundDependencyProperty = GetBoundProperty();
      if (boundDependencyProperty == null)
        return string.Format("Dependency property {0} was not found", GetPropertyName());

      var expression = AssociatedObject.GetBindingExpression(boundDependencyProperty);
      if (expression == null)
        return string.Format("No binding expression for {0} was not found", GetPropertyName());

      return expression.ParentBinding.Path.Path;
    }

    private string GetValidationValue()
    {
      // The match ignores case, so ValidationProperty "text" also reads Text directly. Other
      // properties are read by CLR name and give null unless they hold a string.
      if (GetPropertyName().Equals("TextProperty", StringComparison.InvariantCultureIgnoreCase))
        return AssociatedObject.Text;

      var propertyInfo = AssociatedObject.GetType().GetProperty(ValidationProperty);
      if (propertyInfo != null)
        return propertyInfo.GetValue(AssociatedObject, null) as string;

      return string.Format("Property {0} was not found in object{1}", GetPropertyName(), AssociatedObject.GetType());
    }

    private void InvokeAction(object dataContext)
    {
      // Finds an instance method by name, public or not; without one nothing is validated. A void
      // method returns null, which counts as valid.
      var methodInfo = dataContext.GetType().GetMethod(Method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
      if (methodInfo != null)
      {
        var result = (string)methodInfo.Invoke(dataContext, GetValidationArgument(methodInfo.GetParameters().Length));

        var bindingExpression = GetBindingExpression();
        if(string.IsNullOrEmpty(result))
          ClearInvalid(bindingExpression);
        else
          MarkInvalid(bindingExpression, result);
      }
    }
  }
}
