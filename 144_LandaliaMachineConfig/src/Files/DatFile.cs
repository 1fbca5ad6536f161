/*
 * Reads values from a KRL data file by variable name, or by variable name and axis number. The
 * file is parsed into a module only on first access and then wrapped in a data model. Both are
 * cached for the instance's lifetime. Parse errors surface as InvalidMachineConfigException, with
 * each error's line and column listed. The GetValueOrDefault overloads validate their arguments
 * and return the caller's default only when the variable is absent.
 */
using Landalia.MachineConfig.Io;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Parsing;
using System;
using System.Text;

namespace Landalia.MachineConfig.Files {
    public class DatFile : IDatFile {
        IKrlDatModel datModel;
        IKrlModule module;

        public DatFile(IFileInfo fileInfo) {
            // A null file info is rejected at construction, so the lazy properties can rely on it
            // later.
            FileInfo = fileInfo ?? throw new ArgumentNullException(nameof(fileInfo));
        }

        public virtual bool Contains(string variableName) {
            return DatModel.Contains(variableName);
        }

        public bool Contains(string variableName, int axisNumber) {
            return DatModel.Contains(variableName, axisNumber);
        }

        public T GetValue<T>(string variableName) {
            return DatModel.GetValue<T>(variableName);
        }

        public T GetValue<T>(string variableName, int axisNumber) {
            return DatModel.GetValue<T>(variableName, axisNumber);
        }

        /// <summary>
        /// Whitespace names are rejected rather than looked up. A missing variable returns
        /// defaultValue, and the data model is never asked for it.
        /// </summary>
        public T GetValueOrDefault<T>(string variableName, T defaultValue) {
            if (string.IsNullOrWhiteSpace(variableName)) {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(variableName));
            }
            return !DatModel.Contains(variableName)
                ? defaultValue
                : DatModel.GetValue<T>(variableName);
        }

        public T GetValueOrDefault<T>(string variableName, int axisNumber, T defaultValue) {
            // Wraps the constant in a lambda so this overload shares the argument checks of the
            // Func-based one.
            return GetValueOrDefault(variableName, axisNumber, () => defaultValue);
        }

        /// <summary>
        /// Passes no default and calls GetValue directly, so unless a subclass overrides it, this
        /// behaves exactly like GetValue.
        /// </summary>
        public virtual T GetValueOrDefault<T>(string variableName, int axisNumber) {
            return this.GetValue<T>(variableName, axisNumber);
        }

        /// <summary>
        /// Axis numbers start at 1, so 0 or negatives throw. getDefaultValue runs only when the
        /// variable is absent for that axis.
        /// </summary>
        public T GetValueOrDefault<T>(string variableName, int axisNumber, Func<T> getDefaultValue) {
            if (string.IsNullOrWhiteSpace(variableName)) {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(variableName));
            }
            if (axisNumber < 1) {
                throw new ArgumentOutOfRangeException(nameof(axisNumber), "The axis number must be greater that zero.");
            }
            if (getDefaultValue == null) {
                throw new ArgumentNullException(nameof(getDefaultValue));
            }
            return this.Contains(variableName, axisNumber)
                ? DatModel.GetValue<T>(variableName, axisNumber)
                : getDefaultValue();
        }

        /// <summary>
        /// Created on first use from Module, which forces the file to be parsed if it has not been
        /// already.
        /// </summary>
        protected IKrlDatModel DatModel {
            get {
                if (datModel == null) {
                    datModel = new KrlDatModel(Module, true);
                }
                return datModel;
            }
        }

        protected IFileInfo FileInfo { get; }

        /// <summary>
        /// Loaded once. If LoadModule throws, the field stays null and the next access parses the
        /// file again.
        /// </summary>
        protected IKrlModule Module {
            get {
                if (module == null) {
                    module = LoadModule();
                }
                return module;
            }
        }

        protected string GetErrors(ErrorStrategy strategy) {
            var builder = new StringBuilder();
            foreach (var err in strategy.Errors) {
                builder.AppendLine($" - [line {err.Line}, column {err.Column}] {err.Text}");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Parsing runs to completion before the error strategy is checked. Any recorded error
        /// discards the module and throws instead.
        /// </summary>
        protected virtual IKrlModule LoadModule() {
            var strategy = new DefaultErrorStrategy();
            IKrlModule module = new KrlModel(strategy, new DefaultSystemModulesProvider())
                .Parse(FileInfo.FullName, FileInfo.OpenRead());
            if (strategy.HasErrors) {
                throw new InvalidMachineConfigException($"Syntax error in file {FileInfo.FullName}." + Environment.NewLine + GetErrors(strategy));
            }
            return module;
        }
    }
}
