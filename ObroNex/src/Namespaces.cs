// Namespaces that files of 021 import but take no type from (libraries and parts that are not in the
// first commit, and aliases nothing uses); declared here so that their using directives resolve.
namespace Agilent.Acquisition.AuditTrails
{
}

namespace Agilent.Acquisition.UI
{
}

namespace Agilent.AgilentEula
{
}

namespace Agilent.MSD.UI.BioConfirm
{
}

namespace Agilent.MassSpectrometry.BioAppLogic.BioConfirmUI
{
}

namespace Agilent.MassSpectrometry.CoreCommand
{
}

namespace Agilent.MassSpectrometry.DataAccess.Utilities
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Annotation
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.BackgroundMassSpectralSearch
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.BaseCommon
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.BioConfirm
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.BioConfirm.UI
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.BioInformatics
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.BioconfirmUI
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.CefReprocessor
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.CmpdReporting
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.CombineIdentification
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.CombineIdentificationUI
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Common
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Common.StdCmd
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Common.WizardEngine
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.CommonControls
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.CommonUtilities.Controls.CustomProgressBarSupport.ProgressInformation
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Controls
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Core
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Core.Filters
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Core.Spectrometry
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.CurveFitting
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.DAUI
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.DatabaseSearchUI
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.DbSearchUI
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Definitions
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Dialog
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.FileSelection
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.FileSelectionDialog
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.FindByFormula.UI
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.FindCompounds
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Framework.Interface
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Integration
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.JobPool
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Layouts
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Peaklists
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Plot
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Plots
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Plots.Topology
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Plotting
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Presentation
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Processing
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.QualWizardEngine
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.QualWizards
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.QualWorkflow
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.DefaultWorkflows
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.Definitions.PLToolManagers
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.INotification
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.Navigation.QualNavUtil
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.Plotter
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualAppLogic
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualUI
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.Results
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.Tools
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.UI
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.UIPlugIns
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.UIPlugIns.PeakListLib
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Reporting
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Search
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Service
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.SettingsEditorCommon
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.SpectralLibrarySearchEngine
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Spectroscopy
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.SpectrumSearch
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.StyleManagers
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.TargetLibraryUI
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.TimeAlignment
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.UI
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Validation
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.ValidationTable
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Wizards
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Workflow
{
}

namespace Agilent.MassSpectrometry.DataExchange
{
}

namespace Agilent.MassSpectrometry.Enterprise.Interfaces
{
}

namespace Agilent.MassSpectrometry.ExportWizard
{
}

namespace Agilent.MassSpectrometry.Framework.AppLogic
{
}

namespace Agilent.MassSpectrometry.Framework.AppLogic.Workflow
{
}

namespace Agilent.MassSpectrometry.GUI.BMF
{
}

namespace Agilent.MassSpectrometry.GUI.Combine
{
}

namespace Agilent.MassSpectrometry.GUI.Constants
{
}

namespace Agilent.MassSpectrometry.GUI.Datasets
{
}

namespace Agilent.MassSpectrometry.GUI.DbBrowser
{
}

namespace Agilent.MassSpectrometry.GUI.DbBrowser.Qualitative
{
}

namespace Agilent.MassSpectrometry.GUI.DbSearch
{
}

namespace Agilent.MassSpectrometry.GUI.DbSearch.Qualitative
{
}

namespace Agilent.MassSpectrometry.GUI.Display
{
}

namespace Agilent.MassSpectrometry.GUI.ExportTable
{
}

namespace Agilent.MassSpectrometry.GUI.FileSelectionDialog
{
}

namespace Agilent.MassSpectrometry.GUI.Graphics
{
}

namespace Agilent.MassSpectrometry.GUI.ImportTable
{
}

namespace Agilent.MassSpectrometry.GUI.NewProjectWizard
{
}

namespace Agilent.MassSpectrometry.GUI.Plotting
{
}

namespace Agilent.MassSpectrometry.GUI.ReportEngine
{
}

namespace Agilent.MassSpectrometry.GUI.ReportEngine.Qualitative
{
}

namespace Agilent.MassSpectrometry.GUI.SpectralLibrarySearch
{
}

namespace Agilent.MassSpectrometry.GUI.SpectralLibrarySearch.Qualitative
{
}

namespace Agilent.MassSpectrometry.GUI.Utility
{
}

namespace Agilent.MassSpectrometry.GUI.Wizards
{
}

namespace Agilent.MassSpectrometry.HardwareMovement
{
}

namespace Agilent.MassSpectrometry.MolFormulaClient
{
}

namespace Agilent.MassSpectrometry.MsDataAccess
{
}

namespace Agilent.MassSpectrometry.PeerSpectralChecking
{
}

namespace Agilent.MassSpectrometry.PersistedObject
{
}

namespace Agilent.MassSpectrometry.PhysChemCalc
{
}

namespace Agilent.MassSpectrometry.ProgressMonitology
{
}

namespace Agilent.MassSpectrometry.QualAppLogic
{
}

namespace Agilent.MassSpectrometry.QualAppLogic.Display
{
}

namespace Agilent.MassSpectrometry.QualLib
{
}

namespace Agilent.MassSpectrometry.QualWizardEngine
{
}

namespace Agilent.MassSpectrometry.QualitativeAnalysis
{
}

namespace Agilent.MassSpectrometry.Reporting
{
}

namespace Agilent.MassSpectrometry.Reporting.UI
{
}

namespace Agilent.MassSpectrometry.ResourceConstants
{
}

namespace Agilent.MassSpectrometry.ServiceLocator
{
}

namespace Agilent.MassSpectrometry.TaskProcessing
{
}

namespace Agilent.MassSpectrometry.TraceListener
{
}

namespace Agilent.MassSpectrometry.UI
{
}

namespace Agilent.MassSpectrometry.UI.PSetViews
{
}

namespace Agilent.MassSpectrometry.Workflow.Engine
{
}

namespace Agilent.MassSpectrometry.Workflow.UI
{
}

namespace Agilent.OpenLab.Framework.Common
{
}

namespace Agilent.OpenLab.Framework.Common.Config.Utilities
{
}

namespace Agilent.OpenLab.Framework.Curve
{
}

namespace Agilent.OpenLab.Framework.UI
{
}

namespace Agilent.Quantitative.AppLogic
{
}

namespace Agilent.TestMethodServices
{
}

namespace ServiceProcess
{
}

namespace Tallalor.PeakList
{
}

