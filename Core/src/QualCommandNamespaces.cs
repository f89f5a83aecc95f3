// Namespaces that files of 026 import but take no type from (they name libraries and parts that
// are not in the first commit); declared here so that their using directives resolve.
namespace Agilent.BioconfirmDefinitions
{
}

namespace Agilent.Common.UserFeedback
{
}

namespace Agilent.CommonUtilities
{
}

namespace Agilent.Dac.OdaReader
{
}

namespace Agilent.MassSpectrometry.ADAU
{
}

namespace Agilent.MassSpectrometry.AgilentCommands
{
}

namespace Agilent.MassSpectrometry.Analytics.QualDataAnalysisMethod
{
}

namespace Agilent.MassSpectrometry.AppBLSG
{
}

namespace Agilent.MassSpectrometry.AppMediator
{
}

namespace Agilent.MassSpectrometry.BaseDataAccess
{
}

namespace Agilent.MassSpectrometry.BioConfirmUtility
{
}

namespace Agilent.MassSpectrometry.BioconfirmDefinitions
{
}

namespace Agilent.MassSpectrometry.BusinessManager.PeakIntegration
{
}

namespace Agilent.MassSpectrometry.BusinessObject
{
}

namespace Agilent.MassSpectrometry.CDB
{
}

namespace Agilent.MassSpectrometry.CPDSearch
{
}

namespace Agilent.MassSpectrometry.CombinedIdentificationPlus
{
}

namespace Agilent.MassSpectrometry.CombinedIdentificationPlusDefinitions
{
}

namespace Agilent.MassSpectrometry.CombinedIdentificationPlusUI
{
}

namespace Agilent.MassSpectrometry.Common.Globalization
{
}

namespace Agilent.MassSpectrometry.CompoundCorrelation
{
}

namespace Agilent.MassSpectrometry.ConfirmUtility
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.AMDIS
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Actions
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Algorithm
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Algorithms
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Amdis
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.ApplicationLogic
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.BaseCommon
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Commanding
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Common
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.CompoundCorrelationEngine
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.CoreDataAccess
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.CoreDataAccess.ReportGeneration
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.CoreTypes
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Curve
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.DAOs
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Dashboard
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.DataBusiness
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.DataExchange.AgileIntegrator
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.DataObjectPropertyAccess
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.DataTypeLookup
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Database
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Database.PCDL
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Database.Qualitative
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Database.Qualitative.PCDL
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Deconvolution
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Discovery
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Discovery.CompoundCorrelationEngine
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Display
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Ezcoollogger
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.FXD
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.FileOperation
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.FindCompounds
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Frx
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Globalization
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Greylab
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.IMS
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.IO
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Iida
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Interfaces
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Ions
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.MFE
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Macro
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.MassHunter.CEF
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.MessagePane
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Objects
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Particles
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Pcdl
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Peptide
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.PeptideAndProteinSequencing
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Plot
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Preferences
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Prot
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.QualMethod
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.Algorithm
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.BioConfirm2
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.Business
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.CombinedIdentificationPlus
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompoundScreening.Internal
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompoundScreening.Util
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.DataModel
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.DefCompound
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.Definitions
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.MSDAApplication
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.ProcessUtil
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.ReportGeneration
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.ReportGenerator
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.ReportGenerator.CompoundReportGenerator
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.Reporting
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.Reporting.LayoutEngine
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.Reports
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.ScdaMetSummary
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.Schedulable
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.SelectionModes
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.UI
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.Utility
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.ReviewUi
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Schedulable
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Sequencing
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.TofSpectra
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.UI
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Workflows
{
}

namespace Agilent.MassSpectrometry.DataAnalysisCore
{
}

namespace Agilent.MassSpectrometry.DataSource.Definitions
{
}

namespace Agilent.MassSpectrometry.Deconvolute
{
}

namespace Agilent.MassSpectrometry.Discovery.SpecLibrarySearch
{
}

namespace Agilent.MassSpectrometry.FindCompounds
{
}

namespace Agilent.MassSpectrometry.FormatIO.AgilentMassHunter.BDA
{
}

namespace Agilent.MassSpectrometry.Framework.Component
{
}

namespace Agilent.MassSpectrometry.Generic.CommandModel
{
}

namespace Agilent.MassSpectrometry.Generic.Runtime.Messaging
{
}

namespace Agilent.MassSpectrometry.GenieInformatics
{
}

namespace Agilent.MassSpectrometry.Globalization
{
}

namespace Agilent.MassSpectrometry.IMS
{
}

namespace Agilent.MassSpectrometry.Ims
{
}

namespace Agilent.MassSpectrometry.MIDAC
{
}

namespace Agilent.MassSpectrometry.MSD.Table
{
}

namespace Agilent.MassSpectrometry.MSDASystem
{
}

namespace Agilent.MassSpectrometry.MSTools.Controls
{
}

namespace Agilent.MassSpectrometry.MassHunter.CollaborativeService
{
}

namespace Agilent.MassSpectrometry.MassHunter.Quantitative
{
}

namespace Agilent.MassSpectrometry.MassHunter.Quantitative.Peptide
{
}

namespace Agilent.MassSpectrometry.MassHunter.Quantitative.UI
{
}

namespace Agilent.MassSpectrometry.MsIdBiocAddin
{
}

namespace Agilent.MassSpectrometry.MsMsPexApp
{
}

namespace Agilent.MassSpectrometry.MsUtilityPackage.CxNet
{
}

namespace Agilent.MassSpectrometry.PeptideServer
{
}

namespace Agilent.MassSpectrometry.ReportGenerator
{
}

namespace Agilent.MassSpectrometry.Reporting
{
}

namespace Agilent.MassSpectrometry.Requests
{
}

namespace Agilent.MassSpectrometry.Runtime.Configuration
{
}

namespace Agilent.MassSpectrometry.Scda
{
}

namespace Agilent.MassSpectrometry.ScriptingRecording
{
}

namespace Agilent.MassSpectrometry.SequenceAndModProfileSelection
{
}

namespace Agilent.MassSpectrometry.UI.Enzyme
{
}

namespace Agilent.MassSpectrometry.UI.Graphs
{
}

namespace Agilent.MassSpectrometry.UI.Model
{
}

namespace Agilent.MassSpectrometry.UI.Qualitative
{
}

namespace Agilent.MassSpectrometry.UI.Qualitative.CIMService
{
}

namespace Agilent.MassSpectrometry.UI.Qualitative.Definitions
{
}

namespace Agilent.MassSpectrometry.UI.Qualitative.DetailedView
{
}

namespace Agilent.MassSpectrometry.UI.Qualitative.Graphs
{
}

namespace Agilent.MassSpectrometry.UnitManagement
{
}

namespace Agilent.MassSpectrometry.Utility
{
}

namespace Agilent.MassSpectrometry.Utility.Collections
{
}

namespace Agilent.MassSpectrometry.Utility.Collections.Generic
{
}

namespace Agilent.MassSpectrometry.Utils.Conditions
{
}

namespace Agilent.MassSpectrometry.Utils.Matching
{
}

namespace Agilent.MassSpectrometry.WinUI.Plots
{
}

namespace Agilent.Msd.Bio.Workflows
{
}

namespace Agilent.PeptideSequenceTools
{
}

namespace Commanding
{
}

namespace CommonDataFileAccessLib
{
}

namespace CommonFilterControl
{
}

namespace GenieFindPeaks
{
}

namespace POServer
{
}

namespace QualAppLogic
{
}

namespace QualAppLogic.BusinessObjects.UI
{
}

namespace QualComponentsWrapper
{
}

namespace QualDefinitions
{
}

namespace SequenceAndModProfileSelection
{
}
