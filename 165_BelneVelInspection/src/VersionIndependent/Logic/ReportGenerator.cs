/*
 * Turns inspection plan run results into report files: an XML document with the data and an HTML
 * page for reading, both on one base name, plus an XPS robot info sheet. Base names come from the
 * injected name generator, or from the plan identifier for a run report, and the extensions are
 * added here. ToXml builds the same run element for the single and the batch report, so both XML
 * files share one shape. After the argument checks, failures are wrapped in
 * ReportGenerationException, and all text that goes into the HTML passes through Encode.
 */
namespace BelneVel.Inspection.VersionIndependent.Logic
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Xml.Linq;
    using BelneVel.Inspection.PrintDocuments;
    using BelneVel.Inspection.RobotInfo.Contracts.Data;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data;
    using BelneVel.Inspection.VersionIndependent.Contracts.Operation;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Exceptions;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
    using JetBrains.Annotations;

    /// <summary>
    /// Writes the reports of inspection plan runs: each report as its data (.xml) and as a page to
    /// read (.html) under the name the <see cref="IReportFileNameGenerator"/> gives; the robot info
    /// sheet as an .xps document.
    /// </summary>
    public class ReportGenerator : IReportGenerator
    {
        /// <summary>
        /// Supplies base names without extension; each caller here appends ".xml", ".html" or
        /// ".xps" to the same name.
        /// </summary>
        private readonly IReportFileNameGenerator reportFileNameGenerator;
        /// <summary>
        /// Used only by GenerateRobotSheet to write the XPS document.
        /// </summary>
        private readonly IXpsFileCreator xpsFileCreator;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportGenerator"/> class.
        /// </summary>
        public ReportGenerator([NotNull] IReportFileNameGenerator reportFileNameGenerator, [NotNull] IXpsFileCreator xpsFileCreator)
        {
            // Null checks happen at construction, so the report methods use both fields without
            // checking again.
            this.reportFileNameGenerator = reportFileNameGenerator ?? throw new ArgumentNullException(nameof(reportFileNameGenerator));
            this.xpsFileCreator = xpsFileCreator ?? throw new ArgumentNullException(nameof(xpsFileCreator));
        }

        /// <summary>
        /// Writes the batch report into the report folder of the run; returns its path (.html).
        /// </summary>
        public string GenerateBatchReport(BatchInspectionPlanRunResults results, string inspectionPlanName, DateTime timestamp)
        {
            // Checked before the try so the caller gets the plain ArgumentNullException; the
            // exception filter below also lets any ArgumentNullException raised inside the try
            // pass through unwrapped.
            if (results == null)
            {
                throw new ArgumentNullException(nameof(results));
            }

            try
            {
                // A null RunnerParameters fails here with a NullReferenceException, which the
                // catch wraps in ReportGenerationException.
                string reportName = this.reportFileNameGenerator.GenerateBatchReportName(results.RunnerParameters.ReportFolderPath, inspectionPlanName, timestamp);
                // A null list is treated as empty, giving a report with its header and an empty
                // table.
                var runResults = results.InspectionPlanRunResults ?? new List<InspectionPlanRunResult>();
                // The "s" format with the invariant culture gives a sortable date and time without
                // time zone, the same on every machine culture.
                var data = new XElement(
                    "BatchInspectionPlanRunResults",
                    new XAttribute("InspectionPlan", inspectionPlanName ?? string.Empty),
                    new XAttribute("Timestamp", timestamp.ToString("s", CultureInfo.InvariantCulture)),
                    new XAttribute("NoGlobalInspectionPlan", results.NoGlobalInspectionPlan),
                    new XAttribute("ProjectFolder", results.RunnerParameters.ProjectFolderPath ?? string.Empty),
                    runResults.Select(ToXml));
                // The XML is saved before the HTML is built, so if writing the HTML fails the XML
                // file is already on disk.
                new XDocument(data).Save(reportName + ".xml");

                var html = new StringBuilder();
                // Encode turns a null plan name into an empty heading rather than failing.
                html.Append("<h1>").Append(Encode(inspectionPlanName)).Append("</h1>");
                html.Append("<table><tr><th>Project</th><th>Inspection plan</th><th>Result</th></tr>");
                foreach (var runResult in runResults)
                {
                    html.Append("<tr><td>").Append(Encode(runResult.ProjectName))
                        .Append("</td><td>").Append(Encode(runResult.InspectionPlanConfiguration?.Name))
                        .Append("</td><td>").Append(runResult.Result).Append("</td></tr>");
                }

                html.Append("</table>");
                string htmlPath = reportName + ".html";
                // WriteHtml wraps the body in a full page whose title is the encoded plan name.
                WriteHtml(htmlPath, inspectionPlanName, html.ToString());
                // Only the HTML path is returned; the XML file has the same path with ".xml"
                // instead of ".html".
                return htmlPath;
            }
            catch (Exception exception) when (!(exception is ArgumentNullException))
            {
                throw new ReportGenerationException(exception);
            }
        }

        /// <summary>
        /// Writes one robot info sheet per controller of the project.
        /// </summary>
        public void GenerateRobotSheet(RobotInfoData robotInfoData, string reportFolderPath, DateTime timestamp)
        {
            if (robotInfoData == null)
            {
                throw new ArgumentNullException(nameof(robotInfoData));
            }

            try
            {
                string reportName = this.reportFileNameGenerator.GenerateRobotInfoSheetName(
                    reportFolderPath,
                    robotInfoData.Header?.ProjectName ?? "Project",
                    robotInfoData.Header?.RobotName ?? "Controller",
                    timestamp);
                this.xpsFileCreator.CreateXpsFile(reportName + ".xps", robotInfoData, true);
            }
            catch (Exception exception)
            {
                throw new ReportGenerationException(exception);
            }
        }

        /// <summary>
        /// Writes the report of one plan run on one project. With the flag set the file is named
        /// after the plan identifier (one report per plan, replaced by the next run).
        /// </summary>
        public void GenerateRunReport(InspectionPlanRunResult runResult, string reportFolderPath, bool usePlanIdentifierAsFileName, DateTime timestamp)
        {
            if (runResult == null)
            {
                throw new ArgumentNullException(nameof(runResult));
            }

            try
            {
                // The fallback name is used both for the heading and the page title, and for the
                // generated file name.
                string planName = runResult.InspectionPlanConfiguration?.Name ?? "InspectionPlan";
                // With the flag set and a configuration present, the name is the folder plus the
                // plan identifier, so every run of the same plan writes to the same path and
                // replaces the last report; with the flag set but no configuration, the generated
                // name is used instead.
                string reportName = usePlanIdentifierAsFileName && runResult.InspectionPlanConfiguration != null
                    ? Path.Combine(reportFolderPath, runResult.InspectionPlanConfiguration.Identifier.ToString())
                    : this.reportFileNameGenerator.GenerateRunReportName(reportFolderPath, runResult.ProjectName ?? "Project", planName, timestamp);
                // Creates the folder and any missing parents; an existing folder is left as it is.
                Directory.CreateDirectory(reportFolderPath);
                // The run element becomes the document root, the same element the batch report
                // nests under its own root.
                new XDocument(ToXml(runResult)).Save(reportName + ".xml");

                var html = new StringBuilder();
                html.Append("<h1>").Append(Encode(runResult.ProjectName)).Append(" - ").Append(Encode(planName)).Append("</h1>");
                html.Append("<p>Result: ").Append(runResult.Result).Append("</p>");
                html.Append("<table><tr><th>Inspection function</th><th>Succeeded</th><th>Messages</th></tr>");
                foreach (var step in runResult.StepResults)
                {
                    html.Append("<tr><td>").Append(Encode(step.InspectionFunctionName))
                        .Append("</td><td>").Append(step.Succeeded)
                        .Append("</td><td>").Append(Encode(string.Join(" ", step.LocalizedMessages))).Append("</td></tr>");
                }

                html.Append("</table>");
                WriteHtml(reportName + ".html", planName, html.ToString());
            }
            catch (Exception exception) when (!(exception is ArgumentNullException))
            {
                throw new ReportGenerationException(exception);
            }
        }

        /// <summary>
        /// Builds the element for one run with one child per step; each null string becomes an
        /// empty attribute, since an XAttribute given a null value throws ArgumentNullException,
        /// which would then pass through the callers' filters unwrapped.
        /// </summary>
        private static XElement ToXml(InspectionPlanRunResult runResult)
        {
            return new XElement(
                "InspectionPlanRunResult",
                new XAttribute("Project", runResult.ProjectName ?? string.Empty),
                new XAttribute("InspectionPlan", runResult.InspectionPlanConfiguration?.Name ?? string.Empty),
                new XAttribute("Checksum", runResult.InspectionPlanConfiguration?.Checksum ?? string.Empty),
                new XAttribute("ExecutedOn", runResult.InspectionExecutedOn ?? string.Empty),
                new XAttribute("Result", runResult.Result),
                runResult.StepResults.Select(
                    step => new XElement(
                        "InspectionStepRunResult",
                        new XAttribute("InspectionFunction", step.InspectionFunctionName ?? string.Empty),
                        new XAttribute("Succeeded", step.Succeeded),
                        step.LocalizedMessages.Select(message => new XElement("Message", message)),
                        string.IsNullOrEmpty(step.AdditionalInformation) ? null : new XElement("AdditionalInformation", step.AdditionalInformation))));
        }

        /// <summary>
        /// Overwrites any file at the path; Encoding.UTF8 writes a byte order mark ahead of the
        /// text, matching the utf-8 meta tag.
        /// </summary>
        private static void WriteHtml(string path, string title, string body)
        {
            File.WriteAllText(
                path,
                "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + Encode(title) + "</title></head><body>" + body + "</body></html>",
                Encoding.UTF8);
        }

        /// <summary>
        /// A null text becomes empty; HtmlEncode escapes characters such as &lt;, &gt; and &amp; so
        /// names show as text in the page.
        /// </summary>
        private static string Encode(string text) => WebUtility.HtmlEncode(text ?? string.Empty);
    }
}
