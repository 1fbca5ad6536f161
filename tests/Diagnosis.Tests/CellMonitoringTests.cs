using System;
using System.Collections.Generic;
using BelneVel.Diagnostics;
using BelneVel.Diagnostics.DiagnosticsMonitor;
using Xunit;

namespace Diagnosis.Tests
{
    /// <summary>
    /// Cell monitoring (148's DiagnosticsMonitor): the rule by which the monitor hangs the controller's data
    /// sources into its tree. The tree and module view models hold WPF colours, so they do not load under Mono.
    /// </summary>
    public class CellMonitoringTests
    {
        [Fact]
        public void DataSourcesFindTheirParentByGroup()
        {
            Assert.True(Source("W_NGCtrl1_NAT_NG", "").IsParentOf(Source("W_NG_STOP_01", "W_NGCtrl1_NAT_NG_01")));
            Assert.True(Source("CFDiag", "").IsParentOf(Source("KssDev01_Chanal01_Task01", "CF")));
            Assert.True(Source("KagaAgent", "").IsParentOf(Source("MIL_Agent01_HostAppl", "MIL_ApplGateAgent01")));
            Assert.False(Source("W_NGCtrl2", "").IsParentOf(Source("W_NG_STOP_01", "W_NGCtrl1_NAT_NG_01")));
            Assert.False(Source("W_NGCtrl1_NAT_NG_01_Long", "").IsParentOf(Source("W_NG_STOP_01", "W_NGCtrl1_NAT_NG_01")));
            Assert.Throws<ArgumentException>(() => Source("CFDiag", "").IsParentOf(null));
        }

        private static IDataSourceDescription Source(string name, string group) => new DataSource { Name = name, Group = group };

        private sealed class DataSource : IDataSourceDescription
        {
            public string Name { get; set; }
            public string Group { get; set; }
            public string Description => Name;
            public string DisplayName => Name;
            public int MinUpdateRate => 100;
            public string Path => Name;
            public IEnumerable<VariableDiagnosticsViewModel> Variables => new VariableDiagnosticsViewModel[0];
        }
    }
}
