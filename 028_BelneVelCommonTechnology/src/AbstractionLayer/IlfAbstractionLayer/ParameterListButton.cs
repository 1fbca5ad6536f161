/*
 * Wraps an inline form parameter list button and adds access to its parameter list on top of
 * ValueHolder<string>. The ParameterList getter builds a fresh wrapper on each read and fills its
 * groups from the internal list's non-public Children property through reflection. AddGroup
 * creates a group on the internal list, gives it a label and a new Guid, and adds it to a wrapper.
 */
using System.Collections.Generic;
using System.Reflection;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.InlineFormGeneration;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class ParameterListButton : ValueHolder<string>, IInlineFormParameterListButton
    {
        private readonly InlineFormParameterListButton paramsListButton;
        private readonly IInlineForm inlineForm;

        public ParameterListButton(InlineFormParameterListButton paramsListButton, IInlineForm generator) : base(paramsListButton)
        {
            this.paramsListButton = paramsListButton;
            this.inlineForm = generator;
        }

        public IInlineFormParameterList ParameterList
        {
            get
            {
                // Every read builds new wrapper objects, so groups added to one returned list are
                // absent from the next read's Groups until they appear in Children.
                var parameterList = new InlineFormParameterListWrapper(paramsListButton.ParameterList, inlineForm);

                foreach (var group in paramsListButton.ParameterList.GetType().GetProperty("Children", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(paramsListButton.ParameterList) as List<InlineFormGeneration.InlineFormGroup>)
                {
                    parameterList.Groups.Add(new InlineFormGroup(group, parameterList));
                }
                return parameterList;
            }
        }

        public IInlineFormGroup AddGroup(string label)
        {
            // The wrapper passed as parent here and the one the group is then added to come from
            // two separate reads of ParameterList.
            InlineFormGroup result = new InlineFormGroup(paramsListButton.ParameterList.AddGroup(), this.ParameterList)
            {
                Label = label,
                Guid = System.Guid.NewGuid()
            };

            this.ParameterList.Groups.Add(result);
            return result;
        }
    }
}
