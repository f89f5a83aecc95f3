using System;
using System.Collections.Generic;
using System.Data;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Compounds;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.Database.Qualitative.PCDL
{
    /// <summary>
    /// Sends identified spectra to a personal compound database/library (.cdb): each spectrum goes
    /// in under the compound of its identification hit (the library's compound of the same formula
    /// and name when it holds one, else a new compound), with the peaks and m/z values the
    /// parameter set chooses. A spectrum of that compound with the same settings already in the
    /// library is a conflict: it is replaced or the new spectrum is skipped, as the parameter set
    /// says. The library is written through <see cref="AddToCDBLibrary"/>.
    /// </summary>
    public class SendToPCDLHelper
    {
        #region Member Variables
        private const double c_CollisionEnergyTolerance = 2.0;
        private const double c_PrecursorMzTolerance = 10.0;

        private AppManager m_AppManager;
        private Dictionary<int, IMergedIDHitPlus> m_spectraToSend;
        private IPSetSendToPCDL m_pset;
        #endregion

        /// <param name="appManager">The application holding the spectra.</param>
        /// <param name="spectraToSend">The hit of each spectrum to send, by the spectrum's item ID.</param>
        /// <param name="pset">The library and how the spectra go into it.</param>
        public SendToPCDLHelper(AppManager appManager, Dictionary<int, IMergedIDHitPlus> spectraToSend, IPSetSendToPCDL pset)
        {
            m_AppManager = appManager;
            m_spectraToSend = spectraToSend;
            m_pset = pset;
        }

        /// <summary>
        /// Sends the spectra. The item IDs of the spectra written go to added, those left out
        /// because the library holds a conflicting spectrum go to skippedForConflict; a spectrum
        /// with no peaks to send is in neither. Returns true when any spectrum was written.
        /// </summary>
        public bool Send(ref List<int> added, ref List<int> skippedForConflict)
        {
            CDBData cdbData = new CDBData();
            cdbData.Initialize(CoreUtilities.CpdDatabasePath(), "<cdb-password>");
            try
            {
                foreach (KeyValuePair<int, IMergedIDHitPlus> entry in m_spectraToSend)
                {
                    DataItem dataItem = m_AppManager.DataHeirarchy.GetDataItem(entry.Key);
                    IMassSpectrum spectrum = dataItem == null ? null : dataItem.InnerDataObject as IMassSpectrum;
                    if (spectrum == null || entry.Value == null)
                    {
                        continue;
                    }

                    IMassSpectrum toSend = GetSpectrumToSend(spectrum);
                    if (toSend == null)
                    {
                        continue;
                    }

                    // A new library is checked (and a missing one reported) by AddToLibrary itself.
                    DataSet compound = GetCompoundTable(entry.Value);
                    int compoundID = -1;
                    if (System.IO.File.Exists(m_pset.CdbFilename))
                    {
                        cdbData.SetDatabase(m_pset.CdbFilename);
                        compoundID = FindLibraryCompound(cdbData, compound.Tables[0].Rows[0]);
                    }
                    compound.Tables[0].Rows[0]["CompoundID"] = compoundID;

                    if (compoundID >= 0)
                    {
                        CDBDataSet conflicts = cdbData.Query(GetConflictQuery(toSend, compoundID));
                        if (conflicts.Spectra.Rows.Count > 0)
                        {
                            if (m_pset.ConflictResolution == SendToPCDLConflictResolution.Skip)
                            {
                                skippedForConflict.Add(entry.Key);
                                continue;
                            }
                            foreach (DataRow row in conflicts.Spectra.Rows)
                            {
                                row.Delete();
                            }
                            cdbData.UpdateSpectralDataSet(ref conflicts);
                        }
                    }

                    PSetAddToLibraryCompoundLC addParams = new PSetAddToLibraryCompoundLC();
                    addParams.SpectralLibraryPath = m_pset.CdbFilename;
                    addParams.SpectrumConflict = ConflictResolution.AsDuplicate;
                    if (new AddToCDBLibrary().AddToLibrary(compound, new ISpectrum[] { toSend }, addParams))
                    {
                        added.Add(entry.Key);
                    }
                }
            }
            finally
            {
                cdbData.Dispose();
            }
            return added.Count > 0;
        }

        /// <summary>
        /// A peak-detected copy of the spectrum holding the peaks to send: the peaks of its peak
        /// list (only those with a formula annotation when the parameter set says so), at their
        /// calculated m/z when one is present and wanted; a spectrum without a peak list sends its
        /// points. Null when no peak is left.
        /// </summary>
        private IMassSpectrum GetSpectrumToSend(IMassSpectrum spectrum)
        {
            List<double> mz = new List<double>();
            List<float> abundance = new List<float>();
            IPeakList peakList = spectrum.PeakList;
            if (peakList != null)
            {
                foreach (IPeak peak in peakList)
                {
                    IMsPeak msPeak = peak as IMsPeak;
                    bool annotated = msPeak != null && !string.IsNullOrEmpty(msPeak.SummaryMolecularFormula);
                    if (m_pset.FormulaAnnotationPeaks && !annotated)
                    {
                        continue;
                    }
                    bool useCalculated = m_pset.UseCalculatedMzIfPresent && msPeak != null && msPeak.HasValue(ResultAttribute.CalculatedMz);
                    mz.Add(useCalculated ? msPeak.CalculatedMz : peak.CenterX);
                    abundance.Add((float)peak.Height);
                }
            }
            else if (!m_pset.FormulaAnnotationPeaks)
            {
                IFXArrayStore points = spectrum.XYStore as IFXArrayStore;
                if (points != null)
                {
                    mz.AddRange(points.GetXArray());
                    abundance.AddRange(points.GetYArray());
                }
            }
            if (mz.Count == 0)
            {
                return null;
            }

            IMassSpectrum toSend = spectrum.Clone();
            toSend.XYStore = new FXArrayStore(mz.ToArray(), abundance.ToArray(), (IDataUnits)spectrum.DataUnits.Clone());
            toSend.Description.MSDetails.MSStorageMode = MSStorageMode.PeakDetectedSpectrum;
            return toSend;
        }

        /// <summary>The hit's compound as the one row of the compound table AddToCDBLibrary writes.</summary>
        private static DataSet GetCompoundTable(IMergedIDHitPlus hit)
        {
            IResultAttributes values = hit as IResultAttributes;
            DataSet ds = new DataSet();
            DataTable table = ds.Tables.Add("Compound");
            table.Columns.Add("CompoundID", typeof(int));
            table.Columns.Add("CompoundName", typeof(string));
            table.Columns.Add("Description", typeof(string));
            table.Columns.Add("Formula", typeof(string));
            table.Columns.Add("CASNumber", typeof(string));
            table.Columns.Add("Mass", typeof(string));
            table.Columns.Add("RetentionTime", typeof(string));

            string formula = hit.SummaryMoleculeFormula;
            if (!string.IsNullOrEmpty(formula))
            {
                formula = Molecule.Parse(Molecule.CompactFormula(formula)).HillFormula;
            }
            table.Rows.Add(-1,
                ValueText(values, ResultAttribute.Cmpd_Name),
                string.Empty,
                formula ?? string.Empty,
                ValueText(values, ResultAttribute.Cmpd_Cas_Id),
                ValueNumber(values, ResultAttribute.Cmpd_Mass),
                ValueNumber(values, ResultAttribute.RT_Actual));
            return ds;
        }

        private static string ValueText(IResultAttributes values, ResultAttribute attribute)
        {
            return values.HasValue(attribute) ? Convert.ToString(values.Value(attribute)) : string.Empty;
        }

        private static string ValueNumber(IResultAttributes values, ResultAttribute attribute)
        {
            return values.HasValue(attribute) ? Convert.ToDouble(values.Value(attribute)).ToString("R") : string.Empty;
        }

        /// <summary>The ID of the library's compound of the row's formula and name, -1 when it holds none.</summary>
        private static int FindLibraryCompound(CDBData cdbData, DataRow compound)
        {
            string formula = compound["Formula"].ToString();
            if (formula.Length == 0)
            {
                return -1;
            }
            CDBCompoundsQuery query = new CDBCompoundsQuery();
            query.Formula = formula;
            query.includeNullRTs = true;
            foreach (CDBDataSet.CompoundsRow row in cdbData.Query(query).Compounds.Rows)
            {
                string name = row.IsCompoundNameNull() ? string.Empty : row.CompoundName;
                if (name == compound["CompoundName"].ToString())
                {
                    return row.CompoundID;
                }
            }
            return -1;
        }

        /// <summary>
        /// The compound's spectra of the same instrument, ion mode, polarity and scan type, collision
        /// energy and precursor as the spectrum (the tolerances AddToCDBLibrary uses for a conflict).
        /// </summary>
        private static CDBSpectraQuery GetConflictQuery(IMassSpectrum spectrum, int compoundID)
        {
            IMassSpecDescription msDesc = spectrum.Description;
            IMSDetails msDetails = msDesc.MSDetails;
            CDBSpectraQuery query = new CDBSpectraQuery();
            query.CompoundID = compoundID;
            if (msDetails.MZOfInterest != null && msDetails.MZOfInterest.Count > 0)
            {
                query.SelectedMz = (msDetails.MZOfInterest[0].Start + msDetails.MZOfInterest[0].End) / 2.0;
            }
            query.CollisionEnergy = msDetails.CollisionEnergy;
            query.Fragmentor = msDetails.FragmentorVoltage;
            IAcqDataSource source = msDesc.DataSource as IAcqDataSource;
            if (source != null)
            {
                query.InstrumentType = source.DeviceType;
            }
            query.IonMode = msDetails.IonizationMode;
            query.ScanType = msDetails.MSScanType;
            query.IonPolarity = msDetails.IonPolarity;
            query.ceTolerance = c_CollisionEnergyTolerance;
            query.massTolerance = c_PrecursorMzTolerance;
            return query;
        }
    }
}
