/*
 * Compares and merges the resource data attached to KRC signals between a source and a target
 * project: language texts, calibration factor and data type. The caller supplies lookups from a
 * signal to its source or target resource element, a language-text transfer step, and switches for
 * comparing and showing language texts. HasSameInformation yields flags that
 * FieldBusConnectionsComparer folds into its result, and GeneratePropertiesInformation turns those
 * flags back into text. MergeResources copies values from source elements to target elements with
 * the same key, and requests for signal information mergers go to the supplied provider.
 */
using Syritia.Atom;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using System;
using System.Collections.Generic;
using System.Text;

namespace BelneVel.FieldbusMerge.ModelConnections
{
    public class SignalResourcesMerger<T> : ISignalResourcesMerger<T>, ISignalInformationMergerProvider
        where T : ISignal
    {
        private const string CalibrationFactorPropertyName = "CalibrationFactor";
        private const string DataTypePropertyName = "DataType";

        /// <summary>
        /// A null result from either lookup is handled as a resource without descriptions or
        /// properties.
        /// </summary>
        private readonly Func<T, IResourceListElement> getSourceSignalResource;
        private readonly Func<T, IResourceListElement> getTargetSignalResource;
        private readonly Func<bool> useLangTextInCompare;
        private readonly ISignalInformationMergerProvider signalInformationMergerProvider;
        /// <summary>
        /// Called with the target element first and the source element second; MergeResources
        /// ignores its bool result.
        /// </summary>
        private readonly Func<IResourceListElement, IResourceListElement, bool> transferLangText;
        private readonly Func<bool> showLangText;

        public SignalResourcesMerger(Func<T, IResourceListElement> getTargetSignalResource,
        Func<T, IResourceListElement> getSourceSignalResource,
        Func<IResourceListElement, IResourceListElement, bool> transferLangText,
        Func<bool> useLangTextInCompare,
        Func<bool> showLangText,
        ISignalInformationMergerProvider signalInformationMergerProvider)
        {
            this.getTargetSignalResource = getTargetSignalResource;
            this.getSourceSignalResource = getSourceSignalResource;
            this.transferLangText = transferLangText;
            this.showLangText = showLangText;
            this.useLangTextInCompare = useLangTextInCompare;
            this.signalInformationMergerProvider = signalInformationMergerProvider;
        }

        /// <summary>
        /// Evaluated at each use, so the switch can change between calls; a null delegate counts as
        /// false.
        /// </summary>
        public bool UseLangTextInCompare => this.useLangTextInCompare != null && this.useLangTextInCompare();

        public bool ShowLangText => this.showLangText != null && this.showLangText();

        /// <summary>
        /// Only the CalibrationFactor and DataType flags affect the text; the values come from the
        /// signal's source resource.
        /// </summary>
        public string GenerateSourcePropertiesInformation(T signal, FieldBusConnectionsComparerResult comparerResult)
        {
            return this.GeneratePropertiesInformation(this.getSourceSignalResource(signal), comparerResult);
        }

        public string GenerateTargetPropertiesInformation(T signal, FieldBusConnectionsComparerResult comparerResult)
        {
            return this.GeneratePropertiesInformation(this.getTargetSignalResource(signal), comparerResult);
        }

        /// <summary>
        /// Language texts are used only when ShowLangText is on and the signal is a KRC signal;
        /// otherwise the result has no language list, so GetText returns MergeDisplayedText.
        /// </summary>
        public SignalLanguageText GetSourceDisplayName(T signal)
        {
            if (this.ShowLangText && signal.IsKrcSignal)
            {
                return this.GetSignalDisplayName(signal, this.getSourceSignalResource);
            }

            return new SignalLanguageText(null, signal.MergeDisplayedText());
        }

        public SignalLanguageText GetTargetDisplayName(T signal)
        {
            if (this.ShowLangText && signal.IsKrcSignal)
            {
                return this.GetSignalDisplayName(signal, this.getTargetSignalResource);
            }

            return new SignalLanguageText(null, signal.MergeDisplayedText());
        }

        public FieldBusConnectionsComparerResult HasSameInformation(T target, T source)
        {
            // Resources are compared only when both signals are KRC signals; any other pair is
            // Equal.
            if (!target.IsKrcSignal || !source.IsKrcSignal)
            {
                return FieldBusConnectionsComparerResult.Equal;
            }

            // Differences are collected as flags with |=, so one result can carry LangText,
            // CalibrationFactor and DataType together. For example, a source factor of 10 against
            // a target without that property adds CalibrationFactor.
            var retVal = FieldBusConnectionsComparerResult.Equal;
            var sourceResource = this.getSourceSignalResource(source);
            var targetResource = this.getTargetSignalResource(target);

            if (this.UseLangTextInCompare)
            {
                // DisplayName serves as the fallback text and decides equality only when neither
                // resource has descriptions; a null resource gives null descriptions.
                var target2 = new SignalLanguageText(targetResource?.Descriptions, target.DisplayName);
                var source2 = new SignalLanguageText(sourceResource?.Descriptions, source.DisplayName);

                if (!SignalLanguageText.IsEqual(target2, source2))
                {
                    retVal |= FieldBusConnectionsComparerResult.LangText;
                }
            }

            if (!this.HasSameCalibrationFactor(sourceResource, targetResource))
            {
                retVal |= FieldBusConnectionsComparerResult.CalibrationFactor;
            }

            if (!this.HasSameDateType(sourceResource, targetResource))
            {
                retVal |= FieldBusConnectionsComparerResult.DataType;
            }

            return retVal;
        }

        public bool MergeResources(Dictionary<string, IResourceListElement> sourceInfo, Dictionary<string, IResourceListElement> targetInfo)
        {
            // Language texts are transferred before the property copies, and only when language
            // texts are part of the comparison.
            if (this.UseLangTextInCompare)
            {
                foreach (var info in targetInfo)
                {
                    // Looks up sourceInfo by each target key; target keys missing from sourceInfo
                    // are skipped.
                    if (sourceInfo.TryGetValue(info.Key, out var sourceResource))
                    {
                        this.transferLangText(info.Value, sourceResource);
                    }
                }
            }

            // Both merge steps return true, so MergeDataType always runs and the method returns
            // true.
            return this.MergeCalibrationFactor(sourceInfo, targetInfo) && this.MergeDataType(sourceInfo, targetInfo);
        }

        public IResourceListElement GetSourceResourceElement(T signal)
        {
            return this.getSourceSignalResource(signal);
        }

        public IResourceListElement GetTargetResourceElement(T signal)
        {
            return this.getTargetSignalResource(signal);
        }

        public ISignalInformationMerger GetSignalInformationMerger(string mergerType)
        {
            return this.signalInformationMergerProvider.GetSignalInformationMerger(mergerType);
        }

        /// <summary>
        /// Receives either side's resource despite the parameter name. With both flags set and both
        /// properties present, the result is the two formatted values joined by ", " inside "[ "
        /// and " ]". With neither flag set, or no value found, the result is an empty string.
        /// </summary>
        private string GeneratePropertiesInformation(IResourceListElement sourceResource, FieldBusConnectionsComparerResult comparerResult)
        {
            var retVal = new StringBuilder();

            if (comparerResult.HasFlag(FieldBusConnectionsComparerResult.CalibrationFactor) && this.TryGetPropertyValue(sourceResource, CalibrationFactorPropertyName, out ulong calibrationFactor))
            {
                retVal.AppendFormat(Resources.CalibrationFactorFormat, calibrationFactor);
            }

            if (comparerResult.HasFlag(FieldBusConnectionsComparerResult.DataType))
            {
                // Adds the separator only when a calibration factor was already written.
                if (!string.IsNullOrEmpty(retVal.ToString()))
                {
                    retVal.AppendFormat(", ");
                }

                if (this.TryGetPropertyValue(sourceResource, DataTypePropertyName, out IecType dataType))
                {
                    retVal.AppendFormat(Resources.DataTypeFormat, dataType);
                }
            }

            if (string.IsNullOrEmpty(retVal.ToString()))
            {
                return string.Empty;
            }

            return $"[ {retVal} ]";
        }

        private SignalLanguageText GetSignalDisplayName(T signal, Func<T, IResourceListElement> getResourceElement)
        {
            // A null resource yields a null language list, so the text falls back to
            // MergeDisplayedText.
            var resource = getResourceElement(signal);
            return new SignalLanguageText(resource?.Descriptions, signal.MergeDisplayedText());
        }

        private bool HasSameCalibrationFactor(IResourceListElement source, IResourceListElement target)
        {
            return this.HasSamevalue<ulong>(source, target, CalibrationFactorPropertyName);
        }

        private bool HasSameDateType(IResourceListElement source, IResourceListElement target)
        {
            return this.HasSamevalue<IecType>(source, target, DataTypePropertyName);
        }

        /// <summary>
        /// A property absent on both sides counts as the same, and one present on only one side as
        /// different. When present on both, the values are compared with Equals, so a data type
        /// that differs between the two returns false.
        /// </summary>
        private bool HasSamevalue<V>(IResourceListElement source, IResourceListElement target, string property)
        {
            var containsPropertySource = this.TryGetPropertyValue<V>(source, property, out var propertySource);
            var containsPropertyTarget = this.TryGetPropertyValue<V>(target, property, out var propertyTarget);

            if (!containsPropertySource && !containsPropertyTarget)
            {
                return true;
            }

            if (!(containsPropertySource && containsPropertyTarget))
            {
                return false;
            }

            return propertySource.Equals(propertyTarget);
        }

        /// <summary>
        /// Like MergeDataType, this checks that the target has the key, so a source key missing
        /// from targetInfo is skipped.
        /// </summary>
        private bool MergeCalibrationFactor(Dictionary<string, IResourceListElement> sourceInfo, Dictionary<string, IResourceListElement> targetInfo)
        {
            // Overwrites the target value with the source value; source entries without the
            // property leave the target's value unchanged.
            foreach (var info in sourceInfo)
            {
                if (info.Value.ContainsProperty(CalibrationFactorPropertyName) && targetInfo.ContainsKey(info.Key))
                {
                    var calibrationFactor = info.Value.GetPropertyValue<ulong>(CalibrationFactorPropertyName);
                    targetInfo[info.Key].SetProperty(CalibrationFactorPropertyName, calibrationFactor);
                }
            }

            return true;
        }

        private bool MergeDataType(Dictionary<string, IResourceListElement> sourceInfo, Dictionary<string, IResourceListElement> targetInfo)
        {
            // Runs after MergeCalibrationFactor within MergeResources and repeats its pass for the
            // DataType property.
            foreach (var info in sourceInfo)
            {
                if (info.Value.ContainsProperty(DataTypePropertyName) && targetInfo.ContainsKey(info.Key))
                {
                    var dataType = info.Value.GetPropertyValue<IecType>(DataTypePropertyName);
                    targetInfo[info.Key].SetProperty(DataTypePropertyName, dataType);
                }
            }

            return true;
        }

        /// <summary>
        /// A null resource is treated as having none of the properties.
        /// </summary>
        private bool TryGetPropertyValue<V>(IResourceListElement resource, string property, out V value)
        {
            if (resource == null || !resource.ContainsProperty(property))
            {
                value = default(V);
                return false;
            }

            value = resource.GetPropertyValue<V>(property);
            return true;
        }
    }
}
