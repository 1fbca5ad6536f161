/*
 * Models the entries of the error-level filter list. Each entry pairs an optional ErrorLevel with
 * the name of its caption resource and keeps the looked-up caption in a change-notifying property.
 * The repo builds a fixed list of four entries, where a null level stands for "all". It can also
 * refresh every caption from another resource accessor when the language changes.
 */
using System.Collections.Generic;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DiagnosisData;
using BelneVel.DiagnosisUi.Properties;

namespace BelneVel.DiagnosisUi.Utils
{
    public class ErrorLevelFilter : ViewModelBase, IErrorLevelFilter
    {
        public ErrorLevelFilter(ErrorLevel? errorLevelEnum, string errorLevelResource)
        {
            this.ErrorLevelEnum = errorLevelEnum;
            this.ErrorLevelResource = errorLevelResource;
            // The caption is resolved once here from the base class's resources. Later language
            // changes must go through UpdateLanguageInErrorLevelFiltersForView.
            this.ErrorLevelValue = this.Resources.GetString(null, errorLevelResource);
        }

        public ErrorLevel? ErrorLevelEnum { get; }

        private string errorLevelValue;
        public string ErrorLevelValue
        {
            get => errorLevelValue;
            set
            {
                errorLevelValue = value;
                // Raising the change lets bound list items show the new caption after a language
                // switch.
                this.FirePropertyChanged(nameof(ErrorLevelValue));
            }
        }

        public string ErrorLevelResource { get; }
    }

    public static class ErrorLevelValueRepo
    {
        /// <summary>
        /// returns Errorlevels for ListBox in View
        /// </summary>
        public static IEnumerable<ErrorLevelFilter> GetErrorLevelFiltersForView()
        {
            return new List<ErrorLevelFilter>()
            {
                new ErrorLevelFilter(null, nameof(Resources.CbAll)),
                new ErrorLevelFilter(ErrorLevel.Info, nameof(Resources.CbInfo)),
                new ErrorLevelFilter(ErrorLevel.Warning, nameof(Resources.CbWarning)),
                new ErrorLevelFilter(ErrorLevel.Error, nameof(Resources.CbError))
            };
        }

        public static void UpdateLanguageInErrorLevelFiltersForView(this IEnumerable<ErrorLevelFilter> errorLevelFilters, IIndexedResourceAccessor resource)
        {
            errorLevelFilters.ForEach(x => x.ErrorLevelValue = resource.GetString(null, x.ErrorLevelResource));
        }
    }
}
