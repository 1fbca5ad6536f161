using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using Syritia.Components;

namespace BelneVel.Common.KfdXml.ParameterLists
{
    /// <summary>
    /// The parameter list service of the parameter list view: holds the one list (KFD-XML) shown, identified by its
    /// handle, reports the user's changes (<see cref="ParametersChanging"/>) and the closing of the list
    /// (<see cref="ParameterListClosed"/>). The view is connected while it is open. A component, so a host without the
    /// component framework can site and initialize it itself.
    /// </summary>
    public class ParamListViewModel : SyritiaComponent, IParameterList, INotifyPropertyChanged
    {
        private readonly List<string> errors = new List<string>();

        public event EventHandler<ParametersChangingEventArgs> ParametersChanging;

        public event EventHandler<ParameterListClosedEventArgs> ParameterListClosed;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc />
        public string Handle { get; private set; }

        /// <inheritdoc />
        public string SelectedGroupId { get; private set; }

        /// <summary>
        /// The root element of the list shown (null when no list is shown); the data context of the view.
        /// </summary>
        public XElement ParamList { get; private set; }

        /// <summary>
        /// Gets whether the parameter list view is open.
        /// </summary>
        public bool IsConnected { get; private set; }

        /// <summary>
        /// The view opened.
        /// </summary>
        public void Connect()
        {
            IsConnected = true;
            OnPropertyChanged(nameof(IsConnected));
        }

        /// <summary>
        /// The view closed.
        /// </summary>
        public void Disconnect()
        {
            IsConnected = false;
            OnPropertyChanged(nameof(IsConnected));
        }

        /// <inheritdoc />
        public void Show(string handle, string xml)
        {
            if (string.IsNullOrEmpty(handle))
            {
                throw new ArgumentException("A parameter list needs a handle.", nameof(handle));
            }

            ParamList = string.IsNullOrEmpty(xml) ? null : XElement.Parse(xml);
            Handle = handle;
            errors.Clear();
            if (SelectedGroupId == null || ParamList == null || !GetGroupIds().Contains(SelectedGroupId))
            {
                SelectedGroupId = GetGroupIds().FirstOrDefault();
            }

            OnPropertyChanged(nameof(ParamList));
            OnPropertyChanged(nameof(Handle));
        }

        /// <inheritdoc />
        public bool Hide(bool closeOnlyIfValuesAreValid = false)
        {
            if (string.IsNullOrEmpty(Handle))
            {
                return true;
            }

            if (closeOnlyIfValuesAreValid && errors.Count > 0)
            {
                return false;
            }

            var handle = Handle;
            Handle = null;
            ParamList = null;
            errors.Clear();
            OnPropertyChanged(nameof(ParamList));
            OnPropertyChanged(nameof(Handle));
            ParameterListClosed?.Invoke(this, new ParameterListClosedEventArgs(handle));
            return true;
        }

        /// <inheritdoc />
        public IEnumerable<string> GetErrors()
        {
            return errors.ToArray();
        }

        /// <summary>
        /// The user selected a group of the list.
        /// </summary>
        public void SelectGroup(string groupId)
        {
            SelectedGroupId = groupId;
            OnPropertyChanged(nameof(SelectedGroupId));
        }

        /// <summary>
        /// The user changed values of the list: the technology gets them as a parameter string. The errors are the
        /// invalid values of the list as it is now (none when all values are valid).
        /// </summary>
        public void ChangeParameters(string changedParameterString, IEnumerable<string> validationErrors)
        {
            if (string.IsNullOrEmpty(Handle))
            {
                throw new InvalidOperationException("No parameter list is shown.");
            }

            errors.Clear();
            if (validationErrors != null)
            {
                errors.AddRange(validationErrors);
            }

            ParametersChanging?.Invoke(this, new ParametersChangingEventArgs(Handle, changedParameterString));
        }

        private IEnumerable<string> GetGroupIds()
        {
            return ParamList?.Descendants()
                       .Select(e => (string)e.Attribute("GroupId") ?? (string)e.Attribute("Group"))
                       .Where(id => !string.IsNullOrEmpty(id))
                       .Distinct()
                   ?? Enumerable.Empty<string>();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
