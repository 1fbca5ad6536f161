using System.Collections.Generic;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.WorkVisualImpl.Print.Model;
using System;

namespace BelneVel.SafetyConfig.WorkVisualImpl.Print
{
    /// <summary>
    /// The Interface IPrintListFactoryStrategy.
    /// </summary>
    public interface IPrintListFactoryStrategy
    {
        /// <summary>
        /// Adds the General Infos of the Project and to place it in the Print Document.
        /// </summary>
        /// <param name="objectStoreProvider">objectStore<see cref="IServiceProvider"/>.</param>
        /// <param name="productData">safetydata<see cref="ISafetyConfigBaseVM"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/>MonitoringSpaceData.</param>
        void AddGeneralProjectInformation(IServiceProvider objectStoreProvider, ISafetyConfigBaseVM productData, ref List<PrintItem> printList);

        /// <summary>
        /// Adds the Hardware Options and to place it in the Print Document.
        /// </summary>
        /// <param name="commonData">commonData<see cref="ICommonSafetyData"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/>HardwareDerivatedSensitivityData.</param>
        void AddHardwareOptions(ICommonSafetyData commonData, ref List<PrintItem> printList);

        /// <summary>
        /// Adds the Mastering Parameter and to place it in the Print Document.
        /// </summary>
        /// <param name="commonData">commonData<see cref="ICommonSafetyData"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/>MasteringParameterData.</param>
        void AddMasteringParameter(ICommonSafetyData commonData, ref List<PrintItem> printList);

        /// <summary>
        /// Adds the Global Parameter and to place it in the Print Document.
        /// </summary>
        /// 
        /// <param name="commonData">commonData<see cref="ICommonSafetyData"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/>GlobalParameterData.</param>
        void AddGlobalParameters(ICommonSafetyData commonData, ref List<PrintItem> printList);
        
        /// <summary>
        /// Adds the Monitoring Spaces and to place it in the Print Document.
        /// </summary>
        /// <param name="spaceData">spaceData<see cref="ISafetySpaceData"/></param>
        /// <param name="rangeMonitoringParameter">rangeMonitoringParameter<see cref="RangeMonitoringParameter"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/>MonitoringSpaceData.</param>
        void AddMonitoringSpaces(ISafetySpaceData spaceData, RangeMonitoringParameter rangeMonitoringParameter, ref List<PrintItem> printList);

        /// <summary>
        /// Adds the Cartesian Space Data and to place it in the Print Document.
        /// </summary>
        /// <param name="space">SingleSpaceData<see cref="ISafetyMonitoringSpace"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/>CartesianSpaceData.</param>
        void AddCartesianSpaceData(ISafetyMonitoringSpace space, ref List<PrintItem> printList);

        /// <summary>
        /// Adds the Tools and to place it in the Print Document.
        /// </summary>
        /// <param name="toolData">ToolData<see cref="ISafetyToolData"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/>ToolData.</param>
        void AddTools(ISafetyToolData toolData, ref List<PrintItem> printList);

        /// <summary>
        /// Adds the Machine Data and to place it in the Print Document.
        /// </summary>
        /// <param name="machineData">MachineData<see cref="ISafetyMachineData"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/>MachineData.</param>
        void AddMachineData(ISafetyMachineData machineData, ref List<PrintItem> printList);

        /// <summary>
        /// Adds the Cell Configuration and to place it in the Print Document.
        /// </summary>
        /// <param name="spaceData">SpaceData<see cref="ISafetySpaceData"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/>CellConfiguration.</param>
        void AddCellConfiguration(ISafetySpaceData spaceData, ref List<PrintItem> printList);

        /// <summary>
        /// Adds the Cell Space Polygon and to place it in the Print Document.
        /// </summary>
        /// <param name="spaceData">CellSpacePolygon<see cref="ISafetySpaceData"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/>CellSpacePolygon.</param>
        void AddCellSpacePolygon(ISafetySpaceData spaceData, ref List<PrintItem> printList);



        /// <summary>
        /// Adds all Safety Config Information and to place it in the Print Document.
        /// </summary>
        /// <param name="projectData">SafetyConfig<see cref="ISafetyConfigData"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/></param>
        void AddSafetyConfigData(ISafetyConfigData projectData, ref List<PrintItem> printList);

        /// <summary>
        /// Adds the Document Finals and to place it in the Print Document.
        /// </summary>
        /// <param name="projectData">SafetyConfig<see cref="ISafetyConfigData"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/>DocumentFinals.</param>
        void AddDocumentFinals(ISafetyConfigData projectData, ref List<PrintItem> printList);

        /// <summary>
        /// Adds the Safety Stop and to place it in the Print Document.
        /// </summary>
        /// <param name="axisData">AxisData<see cref="ISafetyAxisData"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/>SafetyStop.</param>
        void AddSafetyStop(ISafetyAxisData axisData, ref List<PrintItem> printList);

        /// <summary>
        /// Adds the Reference Position and to place it in the Print Document.
        /// </summary>
        /// <param name="axisData">AxisData<see cref="ISafetyAxisData"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/></param>
        void AddReferencePosition(ISafetyAxisData axisData, ref List<PrintItem> printList);

        /// <summary>
        /// Adds the Axis Monitoring and to place it in the Print Document.
        /// </summary>
        /// <param name="axisData">AxisData<see cref="ISafetyAxisData"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/>AxisMonitoring.</param>
        void AddAxisMonitoring(ISafetyAxisData axisData, ref List<PrintItem> printList);

        /// <summary>
        /// Adds the Axis Monitoring Information and to place it in the Print Document.
        /// </summary>
        /// <param name="axisData">AxisData<see cref="ISafetyAxisData"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/>AxisMonitoringData.</param>
        void AddAxisMonitoringData(ISafetyAxisData axisData, ref List<PrintItem> printList);

        /// <summary>
        /// Adds the Cartesian Velocity Monitoring and to place it in the Print Document.
        /// </summary>
        /// <param name="commonData">CommonData<see cref="ICommonSafetyData"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/>CartesianVelocityMonitoring.</param>
        void AddCartesianVelocityMonitoring(ICommonSafetyData commonData, ref List<PrintItem> printList);
    }
}
