// Namespaces that the protein and sequence parts (015, 029, 033) import without taking a type from them;
// declared here so that their using directives resolve.
namespace AgControlUIMGR
{
}

namespace Agilent.BioReporter.Algorithms.BioMatch.Types
{
}

namespace Agilent.BioReporter.Algorithms.BioMatch.Types.Clustering
{
}

namespace Agilent.BioReporter.Algorithms.IntactAndSubunitMass.Types
{
}

namespace Agilent.BioReporter.Algorithms.SpectralProcessing
{
}

namespace Agilent.BioReporter.Core.Application
{
}

namespace Agilent.BioReporter.Core.Application.Types
{
}

namespace Agilent.BioReporter.Core.ParameterHandling
{
}

namespace Agilent.BioReporter.Core.ParameterHandling.Types
{
}

namespace Agilent.BioReporter.Core.UI
{
}

namespace Agilent.Companion.CoreTypes.MoleculeStructure
{
}

namespace Agilent.MassSpectrometry.BaseCommon
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.BioConfirm.AccessData
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.BioConfirm.Types
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.BioinformaticsToolKit.Core
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Chemistry
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.ClientUtilities.ParameterUtilities
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Collections
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.DataImport
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.EntityData.Description
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.EntityData.PredefinedConstants
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.HelpSystem
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.LogonLogoffSecurity
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.ParamMetaData
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.ParameterValidation
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Parser.PSQ
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.ProteinSummary
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.QualitativeAnalysis.BioConfirm
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Reporting
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.SequenceEngine
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Shared
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Shared.Container
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.TableUtilities
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.TargetedMassList
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Utility
{
}

namespace Agilent.MassSpectrometry.PSetDataAnalysis
{
}

namespace Agilent.MassSpectrometry.PeptideServer
{
}

namespace Agilent.MassSpectrometry.UI
{
}

namespace Agilent.PCDataAnalysis.BioConfirmUI
{
}

namespace Agilent.ProteinTools.BioConfirmTypes
{
}

namespace Agilent.ProteinTools.BioManager_Sequence
{
}

namespace Agilent.ProteinTools.CoreInterface.Core.DataDictionary
{
}

namespace Agilent.ProteinTools.CoreUI
{
}

namespace Agilent.ProteinTools.DataDictionary_Enzyme
{
}

namespace Agilent.ProteinTools.DataDictionary_Identification
{
}

namespace Agilent.ProteinTools.DataDictionary_Match
{
}

namespace Agilent.ProteinTools.DataDictionary_Peptide
{
}

namespace Agilent.ProteinTools.DataDictionary_SeqMod
{
}

namespace Agilent.ProteinTools.DataStructure
{
}

namespace BaseCommon
{
}

namespace CoreTypes
{
}

namespace CoreUI
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.DataFileManagement
{
}

namespace AutoScreenerR2
{
}

namespace BiomarkerPrefiltersR2
{
}
