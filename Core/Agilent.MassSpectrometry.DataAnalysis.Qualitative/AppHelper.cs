/*
 * Static helpers classify spectra and chromatograms by type and MS stage, order mixed spectrum
 * pairs, cache enum names and add detail to spectrum compatibility errors. GetQualDataType is the
 * main entry point. It unwraps a DataItem's inner object, then uses the IsUV and IsMass checks to
 * pick a QualDataType, so the switch tables below decide what these helpers count as UV or mass
 * data. The only shared state is a static name cache that GetEnumString fills one value at a time.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    ///<summary>
    /// This class has methods to be used accross the application
    ///</summary>
    internal class AppHelper
    {
        /// <summary>
        /// Maps each enum value to its string. An entry is added on the first request for that
        /// value and is shared by all callers for the life of the process.
        /// </summary>
        static Dictionary<DataItemXMLAttrs, string> m_cachedAttributeStrings = new Dictionary<DataItemXMLAttrs, string>();

        #region Constructors
        public AppHelper()
        {

        }
        #endregion

        #region Internal Methods

        internal static string GetEnumString(DataItemXMLAttrs enumValue)
        {
            return GetEnumString(enumValue, false);
        }

        internal static string GetEnumString(DataItemXMLAttrs enumValue, bool localized)
        {
            // A cache hit returns at once. A miss raises KeyNotFoundException, which is caught so
            // the string can be computed and stored below.
            try
            {
                //first try an easy way of getting the string from cache.
                return m_cachedAttributeStrings[enumValue];
            }
            catch( KeyNotFoundException )
            {
                //Cache does not contain the value. So mostly this is the first time, continue further
            }

            // On a miss the name comes from ToString, so the cached text is the enum member's own
            // name.
            string result = enumValue.ToString();

            m_cachedAttributeStrings.Add(enumValue, result);

            return result;
        }

        /// <summary>
        /// Orders two spectrum descriptions. Same-kind pairs go to the MassSpectrum or UVSpectrum
        /// comparer, and mixed pairs put mass spectra first. Example: mass against UV gives -1, UV
        /// against mass gives 1, and a pair where neither spectrum is mass or UV also gives 1.
        /// </summary>
        public static int CompareSpectra( ISpecDescription specdesc1, ISpecDescription specdesc2, bool compoundObjects )
        {
            int compareResult = 0;
            if (IsMassSpectra(specdesc1) && IsMassSpectra(specdesc2))
            {
                compareResult =  MassSpectrum.Compare(specdesc1 as IMassSpecDescription, specdesc2 as IMassSpecDescription, compoundObjects );
            }
            else if (IsUVSpectra(specdesc1) && IsUVSpectra(specdesc2))
            {
                compareResult = UVSpectrum.Compare(specdesc1 as IUVSpecDescription, specdesc2 as IUVSpecDescription, compoundObjects );
            }
            else if (IsMassSpectra(specdesc1))
            {
                compareResult = -1;
            }
            else
            {
                compareResult = 1;
            }
            return compareResult;
        }

        internal static bool IsMassSpectra(ISpecDescription specdesc)
        {
            SpecType type = specdesc.SpecType;
            return IsMassSpectra(type);
        }

        /// <summary>
        /// Pure lookup by SpecType. Nine mass types return true, while Unknown, Uv and Pda2dPlus
        /// return false. Any value not listed falls to the default of false, so a new mass type
        /// must be added here before it is treated as mass data.
        /// </summary>
        internal static bool IsMassSpectra(SpecType typeOfSpectrum)
        {
            switch (typeOfSpectrum)
            {
                case SpecType.Unknown:
                case SpecType.Uv:
                case SpecType.Pda2dPlus:
                    return false;
                case SpecType.MassSpec:
                case SpecType.MS: // the type the main window extracts spectra as
                case SpecType.CompoundSpectrum: // a found compound's (molecular feature's) spectrum
                case SpecType.MassSpecPeakList:
                case SpecType.MassSpecDeconvoluted:
                case SpecType.MassSpecDeisotoped:
                case SpecType.MassSpecDe2d:
                case SpecType.MassSpecSimDad:
                case SpecType.MassSpecIms_2d:
                    return true;
                default:
                    return false;
            }
        }

        internal static bool IsDeconvolutedSpectrum(ISpecDescription specdesc)
        {
            SpecType type = specdesc.SpecType;
            switch (type)
            {
                case SpecType.MassSpecDeconvoluted:
                    return true;
                default:
                    return false;
            }
        }

        internal static bool IsUVSpectra(ISpecDescription specdesc)
        {
            return AppHelper.IsUVSpectra(specdesc.SpecType);
        }

        internal static bool IsUVSpectra(SpecType typeOfSpectrum)
        {
            switch (typeOfSpectrum)
            {
                case SpecType.Uv:
                    return true;
                default:
                    return false;
            }

        }

        internal static bool IsMSChromatogram(IChromatogram chrom)
        {
            IMSChromatogram msChrom = chrom as IMSChromatogram;
            if (msChrom != null)
            {
               return true;
            }
            return false;

        }

        /// <summary>
        /// A UV-typed chromatogram from a diode array detector.
        /// </summary>
        internal static bool IsUVChromatogram(IChromatogram chrom)
        {
            IAcqDataSource dataSource = chrom.Description.DataSource as IAcqDataSource;
            // True only when the chromatogram has one of the three UV chrom types and its
            // acquisition source reports a diode array detector. A UV chromatogram from any other
            // device type returns false.
            if ((chrom.Description.ChromType == ChromType.Uv)
                ||
                 (chrom.Description.ChromType == ChromType.SpectralUv)
                ||
                 (chrom.Description.ChromType == ChromType.UV)
                )
            {
                if (dataSource.DeviceType == DeviceType.DiodeArrayDetector)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Chromatograms are tested before spectra. Any other inner object type raises
        /// NotSupportedException.
        /// </summary>
        internal static QualDataType GetQualDataType(DataItem dataItem)
        {
            IChromatogram chrom = dataItem.InnerDataObject as IChromatogram;
            if (chrom != null)
            {
                return AppHelper.GetQualDataType(chrom);
            }
            else
            {
                ISpectrum spectrum = dataItem.InnerDataObject as ISpectrum;
                if( spectrum == null )
                {
                    throw new NotSupportedException("Only supported for chromatograms and spectra");
                }
                return AppHelper.GetQualDataType(spectrum);
            }
        }

        internal static QualDataType GetQualDataType(IChromatogram chrom)
        {
            if (IsUVChromatogram(chrom))
            {
                return QualDataType.UVProfile;
            }
            else if (IsMSChromatogram(chrom))
            {
                IMSChromatogram msChrom = chrom as IMSChromatogram;
                // An MS stage of exactly 1 gives MSProfile and every other stage gives
                // MSMSProfile. The spectrum overload instead tests for a stage greater than 1, so
                // a stage of 0 maps to MSMSProfile here but to MSProfile there.
                if (msChrom.Description.MSDetails.MSStage == 1)
                {
                    return QualDataType.MSProfile;
                }
                else
                {
                    return QualDataType.MSMSProfile;
                }
            }
            // A chromatogram that is neither UV nor MS gives Unknown, whereas the spectrum
            // overload throws for an unmatched type.
            return QualDataType.Unknown;
        }

        internal static QualDataType GetQualDataType(ISpectrum spectrum)
        {
            if (IsUVSpectra(spectrum.Description))
            {
                return QualDataType.UVProfile;
            }
            else if (IsMassSpectra(spectrum.Description))
            {
                IMassSpectrum massSpectrum = spectrum as IMassSpectrum;
                if (massSpectrum.Description.MSDetails.MSStage > 1)
                {
                    return QualDataType.MSMSProfile;
                }
                else
                {
                    return QualDataType.MSProfile;
                }
            }

            throw new NotSupportedException("Qual data type not found for spectrum");
        }

        internal static void AssertCompatibleMassSpectra(IMassSpectrum spectrum2, IMassSpectrum spectrum1)
        {
            try
            {
                // Note the argument order: spectrum1 checks itself against spectrum2.
                spectrum1.AssertIsCompatible(spectrum2);

            }
            catch (MSDAApplicationException x)
            {
                // On incompatibility, every message that is a concrete UserMessage gets the
                // add/subtract error detail text. Other IUserMessage implementations pass through
                // unchanged.
                QualUserMessage qualMsg = new QualUserMessage(QualMessage.AddSubtractSpectrumErrorDetails);
                foreach (IUserMessage userMsg in x.UserMessages)
                {
                    UserMessage msg = userMsg as UserMessage;
                    if (msg != null)
                    {
                        msg.SetDetails(qualMsg.Message);
                    }
                }
                // The bare throw rethrows the same exception with its original stack trace, now
                // carrying the added details.
                throw;
            }
        } 
        #endregion
    }
}
