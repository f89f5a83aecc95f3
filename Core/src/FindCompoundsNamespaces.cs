// Namespaces that the files of 031 (find compounds) and 018 (combined identification) import but
// take no type from (libraries of the instrument software and other versions of the program);
// declared here so that their using directives resolve.
namespace Agilent.CommonMS.Service
{
}

namespace Agilent.MSD.Hardware.MassSpecPrimarySrv.Data.BPMDL.MassSpec
{
}

namespace Agilent.MassSpectrometry.Algorithms
{
}

namespace Agilent.MassSpectrometry.BMA.Scoring
{
}

namespace Agilent.MassSpectrometry.BinaryXmlSerializer
{
}

namespace Agilent.MassSpectrometry.BioMatch
{
}

namespace Agilent.MassSpectrometry.BioMatch.Scoring
{
}

namespace Agilent.MassSpectrometry.BiomolIdBTFramework
{
}

namespace Agilent.MassSpectrometry.BiotransformationMiner
{
}

namespace Agilent.MassSpectrometry.BiotransformationMiner.Classes
{
}

namespace Agilent.MassSpectrometry.COMCLIENTLib
{
}

namespace Agilent.MassSpectrometry.CompoundIdentiTof
{
}

namespace Agilent.MassSpectrometry.Compounds
{
}

namespace Agilent.MassSpectrometry.CoreUtils.TMSFileReadWrite
{
}

namespace Agilent.MassSpectrometry.CpdNetwork.Classes
{
}

namespace Agilent.MassSpectrometry.DataAccess.Acquisition
{
}

namespace Agilent.MassSpectrometry.DataAccess.BdaTof
{
}

namespace Agilent.MassSpectrometry.DataAccess.Common
{
}

namespace Agilent.MassSpectrometry.DataAccess.Definitions
{
}

namespace Agilent.MassSpectrometry.DataAccess.ExternalLibrary
{
}

namespace Agilent.MassSpectrometry.DataAccess.FragProcessing
{
}

namespace Agilent.MassSpectrometry.DataAccess.TOFCompoundDetailedProcessing
{
}

namespace Agilent.MassSpectrometry.DataAccess.TOFCompoundSummaryProcessing
{
}

namespace Agilent.MassSpectrometry.DataAccess.TofCompoundDb
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Agile.Envoy.Sourcing
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.AgileIntegratorWrapper
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Algorithms
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.BaseCommon.BusinessObjects
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.BaseCommon.CommResultInterfaces
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Binary
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.BinaryDataAccess
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.CombinedIDNameSpace
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Comparer
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Csv
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Definitions
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.DialogServices
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Exceptions
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.FindCpds.FindCpdsByFormula.Performance
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.FormulaToolsLib
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.GenieFindPeaksLib
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Helpers
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.IdentificationImpl
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Implementation
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.LwWrappers
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.MSForScripting
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.MolecularFormulaUtilities
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Pcdl
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Proteomics
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.QuantAnalysis
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Scientific
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Targeted
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Utils
{
}

namespace Agilent.MassSpectrometry.DataClasses
{
}

namespace Agilent.MassSpectrometry.DataProcessing
{
}

namespace Agilent.MassSpectrometry.DataProcessing.AgileIntegratorLibrary
{
}

namespace Agilent.MassSpectrometry.DataProcessing.Integration
{
}

namespace Agilent.MassSpectrometry.DataTools
{
}

namespace Agilent.MassSpectrometry.Databases
{
}

namespace Agilent.MassSpectrometry.ExIm
{
}

namespace Agilent.MassSpectrometry.FileIO.MSMassHunterFile
{
}

namespace Agilent.MassSpectrometry.FileIdentification
{
}

namespace Agilent.MassSpectrometry.FindCompounds
{
}

namespace Agilent.MassSpectrometry.FormulaCalculator
{
}

namespace Agilent.MassSpectrometry.FormulaGenLib
{
}

namespace Agilent.MassSpectrometry.GIFindPeaks
{
}

namespace Agilent.MassSpectrometry.GenericFileReader
{
}

namespace Agilent.MassSpectrometry.GeniePeakDetect
{
}

namespace Agilent.MassSpectrometry.Informatics.LwDbToIcd
{
}

namespace Agilent.MassSpectrometry.Integration
{
}

namespace Agilent.MassSpectrometry.IonConfirmation
{
}

namespace Agilent.MassSpectrometry.IonConfirmation.IonSpeciesFilter
{
}

namespace Agilent.MassSpectrometry.Library.LibCompoundBlob
{
}

namespace Agilent.MassSpectrometry.MFDataAccess
{
}

namespace Agilent.MassSpectrometry.MSScan
{
}

namespace Agilent.MassSpectrometry.MassPeak
{
}

namespace Agilent.MassSpectrometry.Msms.ChemStationIntegration
{
}

namespace Agilent.MassSpectrometry.PeakGroupRefiner
{
}

namespace Agilent.MassSpectrometry.PeptideServer.PeptideLibDataEntity
{
}

namespace Agilent.MassSpectrometry.RTOptimizationToolBox
{
}

namespace Agilent.MassSpectrometry.Reporting
{
}

namespace Agilent.MassSpectrometry.ServiceInterfaces.DataStructures
{
}

namespace Agilent.MassSpectrometry.SpectralComparisons
{
}

namespace Agilent.MassSpectrometry.Threading
{
}

namespace Agilent.MassSpectrometry.Tof
{
}

namespace Agilent.MassSpectrometry.Translators.Cef
{
}

namespace Agilent.PCDL.Scda
{
}

namespace Agilent.TofMIDAC
{
}

namespace Agilent.UnitsConversion
{
}

namespace BaseCommon
{
}

namespace BaseDataAccess
{
}

namespace BioMatchNamespace
{
}

namespace CommonDataStructures
{
}

namespace CoreDataAccess
{
}

namespace DataStructure
{
}

namespace MassSpecDataReader
{
}

namespace TellaNix
{
}
