/*
 * Exposes a settable callback that receives a command parameter; it stays null until something
 * assigns it.
 */
using System;
using System.ComponentModel;
using BelneVel.Krl2.Annotations;
namespace Landalia.TechnologyCore.ParameterAttributes
{
    public class ActionDescriptionAttribute : ParameterAttribute, IActionDescription, IParameterAttribute, INotifyPropertyChanged
    {
        public Action<ICommandParameter> Callback { get; set; }
    }
}
