namespace BelneVel.Diagnostics.CellDiagnosticsControl
{
    using Microsoft.Research.DynamicDataDisplay.DataSources;

    /// <summary> This class represents a one to one relationship from variable to display graph </summary>
    internal class VariableGraphRelation
    {
        /// <summary>
        /// Ties a variable to the data source of its line. UpdateGraph reads the variable's history
        /// and appends to this source.
        /// </summary>
        public VariableGraphRelation(VariableDiagnosticsViewModel variableViewModel, ObservableDataSource<GraphValue> graph)
        {
            this.VariableViewModel = variableViewModel;
            this.Graph = graph;
        }

        public VariableDiagnosticsViewModel VariableViewModel { get; private set; }

        public ObservableDataSource<GraphValue> Graph { get; private set; }
    }
}
