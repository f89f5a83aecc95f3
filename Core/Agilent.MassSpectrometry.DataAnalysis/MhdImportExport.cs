using System;
using System.Collections.Generic;
using System.Xml;

using Agilent.MassSpectrometry.DataAccess;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Imports and exports compounds in the .mhd form of the compound exchange file: the elements
    /// of a CEF file (see <see cref="CefImportExport"/>), whose spectra hold their points as they
    /// were stored (the MSDetails storage attribute) rather than found peaks. On import the peaks
    /// of every spectrum stored as profile points are found by the peak finder given; spectra
    /// stored as peaks keep them.
    /// </summary>
    public class MhdImportExport : IImportExport
    {
        #region Member Data
        private IFindPeaks m_peakFinder;
        private CefImportExport m_cef = new CefImportExport();
        #endregion

        #region Constructors
        /// <param name="peakFinder">Finds the peaks of the profile spectra read.</param>
        public MhdImportExport(IFindPeaks peakFinder)
        {
            m_peakFinder = peakFinder;
        }
        #endregion

        #region Public Members
        /// <summary>
        /// The compounds read, each with the data objects of the kinds asked for: the compound
        /// (CpdDataObjectType.Compound) and its spectra (CpdDataObjectType.FxData); a kind not
        /// asked for is left empty.
        /// </summary>
        public ICoreList<ICpdResult> CpdResultList(CpdDataObjectType types)
        {
            bool withCompound = (types & CpdDataObjectType.Compound) != 0;
            bool withFxData = (types & CpdDataObjectType.FxData) != 0;
            ICoreList<ICpdResult> list = new CoreList<ICpdResult>();
            foreach (ICpdResult result in m_cef.CpdResultList)
            {
                ICpdResult r = new CpdResult();
                r.Compound = withCompound ? result.Compound : null;
                r.FxDataList = withFxData ? result.FxDataList : new CoreList<IFXData>();
                list.Add(r);
            }
            return list;
        }

        void IImportExport.Import(string filePath)
        {
            m_cef.Import(filePath);

            // The compound exchange reader takes every spectrum's points as peaks: the storage
            // each Spectrum element names is read here, in the same order.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(filePath);
            XmlNodeList compounds = doc.GetElementsByTagName("Compound");
            for (int n = 0; n < compounds.Count && n < m_cef.CpdResultList.Count; n++)
            {
                List<MSStorageMode> storage = new List<MSStorageMode>();
                foreach (XmlNode child in compounds[n].ChildNodes)
                {
                    if (child.Name == "Spectrum")
                    {
                        storage.Add(StorageOf(child));
                    }
                }
                ICoreList<IFXData> fxDataList = m_cef.CpdResultList[n].FxDataList;
                for (int i = 0; i < fxDataList.Count && i < storage.Count; i++)
                {
                    IMassSpectrum spectrum = fxDataList[i] as IMassSpectrum;
                    if (spectrum != null && storage[i] == MSStorageMode.ProfileSpectrum)
                    {
                        FindProfilePeaks(spectrum);
                    }
                }
            }
        }

        /// <summary>Writes the compounds read, their spectra as points with no peaks.</summary>
        void IImportExport.Export(string filePath)
        {
            List<ICpdResult> results = new List<ICpdResult>();
            foreach (ICpdResult result in m_cef.CpdResultList)
            {
                ICoreList<IFXData> fxDataList = new CoreList<IFXData>();
                foreach (IFXData fxData in result.FxDataList)
                {
                    IMassSpectrum spectrum = fxData as IMassSpectrum;
                    if (spectrum != null && spectrum.IsProfile)
                    {
                        spectrum = (IMassSpectrum)spectrum.Clone();
                        spectrum.PeakList = null;
                        fxDataList.Add(spectrum);
                    }
                    else
                    {
                        fxDataList.Add(fxData);
                    }
                }
                results.Add(new CpdResult(result.Compound, fxDataList, result.KeyChromatogram, result.PeakKey));
            }
            new CefImportExport(results).Export(filePath);
        }
        #endregion

        #region Private Members
        private static MSStorageMode StorageOf(XmlNode specNode)
        {
            foreach (XmlNode child in specNode.ChildNodes)
            {
                XmlAttribute attr = child.Name == "MSDetails" && child.Attributes != null ? child.Attributes["storage"] : null;
                MSStorageMode mode;
                if (attr != null && Enum.TryParse(attr.Value, out mode))
                {
                    return mode;
                }
            }
            return MSStorageMode.PeakDetectedSpectrum;
        }

        /// <summary>The spectrum's points are profile points: its peaks are found with this peak finder's defaults.</summary>
        private void FindProfilePeaks(IMassSpectrum spectrum)
        {
            spectrum.Description.MSDetails.MSStorageMode = MSStorageMode.ProfileSpectrum;
            spectrum.PeakList = null;

            PSetMSPeakFilter filter = new PSetMSPeakFilter();
            FindPeaksMS.SetToAlgorithmDefaults(filter, spectrum.Description.MSDetails.MSStage > 1 ? MSLevel.MSMS : MSLevel.MS);
            FindPeaksMSParameters parameters = new FindPeaksMSParameters();
            parameters.TOFParameters = new PSetTofPeakFinder();
            parameters.PeakFilterParameters = filter;
            parameters.ChargeStateParameters = new PSetChargeStateAssignment();

            IPeakList peaks = null;
            m_peakFinder.FindPeaks(spectrum, parameters, ref peaks);
            spectrum.PeakList = peaks;
        }
        #endregion
    }
}
