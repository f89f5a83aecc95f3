/*
 * Searches a compound library file for compounds, marks user-entered compounds as duplicates of
 * library entries, and writes user compounds and their spectra into the library through CDBData.
 * The search and the duplicate check share the m_CDBData field, which each of them initialises and
 * points at the library path before GetSingleSearchResults queries it. AddToLibrary instead opens
 * its own CDBData and disposes it when it finishes. It first writes the compounds through
 * AddNewCompound and takes the returned compound id. Then, for each spectrum, it looks for
 * conflicting library spectra and either adds a new spectrum row or overwrites the conflicting
 * rows, depending on the conflict setting. New rows get negative temporary ids from
 * auto-increment, so they cannot be confused with stored ids before the database update.
 */
using System;
using System.Data;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Compounds;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Library access for compound database files, built on the LC add-to-library base class. Each
    /// public override calls CheckLibraryPath or sets the database before it touches library data.
    /// </summary>
    public class AddToCDBLibrary : AddToLibraryLC
    {
        #region Member Variables

        private const string ADDTOLIBRARY = "Add To Library";
        /// <summary>
        /// Column names of the first table in the user's compound DataSet. CheckForDuplicates and
        /// AddNewCompound read these cells by name, and CheckForDuplicates writes its Yes/No result
        /// into the ISDUPLICATE column, so the user table must contain these columns.
        /// </summary>
        private const string COMPOUNDID = "CompoundID";
        private const string COMPOUNDNAME = "CompoundName";
        private const string DESCRIPTION = "Description";
        private const string FORMULA = "Formula";
        private const string CASID = "CASNumber";
        private const string RETENTIONTIME = "RetentionTime";
        private const string MASS = "Mass";
        private const string ISDUPLICATE = "IsDuplicate";
        private const string BEST = "Best";
        private const string SPECTRUMID = "SpectrumID";

        /// <summary>
        /// Shared connection used by SearchCompoundInLibrary, CheckForDuplicates and
        /// GetSingleSearchResults. Its Initialize and SetDatabase must run before each query,
        /// because GetSingleSearchResults queries it without setting it up. AddToLibrary does not
        /// use this field.
        /// </summary>
        private CDBData m_CDBData = new CDBData();
        #endregion

        /// <summary>
        /// Raise progress event
        /// </summary>
        public event ProgressEventHandler ProgressEvent;

        #region Search Methods

        /// <summary>
        /// Searches the library for compounds matching the given parameters
        /// </summary>
        /// <param name="cpdParams">Parameters of the compound to be searched in the cdb file</param>
        /// <returns>A dataset with the search results</returns>
        public override System.Data.DataSet SearchCompoundInLibrary(IPSetAddToLibraryUserSpectraLC cpdParams)
        {
            // The base search runs first. Its result is discarded, and only the library query
            // below produces the returned data.
            base.SearchCompoundInLibrary(cpdParams);
            string spectralLibraryPath = cpdParams.SpectralLibraryPath.ToString();
            // Initialize has to come before SetDatabase, so the shared connection is ready before
            // it is aimed at the chosen library file.
            m_CDBData.Initialize(CoreUtilities.CpdDatabasePath(), "<cdb-password>");
            m_CDBData.SetDatabase(spectralLibraryPath);

            Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet cdbDataSet = new Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet();

            Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBCompoundsQuery query = new Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBCompoundsQuery();
            double Mass = double.NaN;

            // Each criterion is set only when the user supplied it. An empty field leaves that
            // part of the query unset, so it does not narrow the search.
            if (!(cpdParams.CompoundName.Equals(string.Empty)))
            {
                query.CompoundName = cpdParams.CompoundName;
            }
            if (!(cpdParams.Description.Equals(string.Empty)))
            {
                query.Description = cpdParams.Description;
            }
            if (!(cpdParams.Formula.Equals(string.Empty)))
            {
                // The typed formula is parsed, and the query receives the molecule's Hill-notation
                // string instead of the raw text. In Hill notation, carbon and hydrogen come first
                // and the other elements follow alphabetically.
                Molecule molecule = Molecule.Parse(cpdParams.Formula.ToString());
                query.Formula = molecule.HillFormula;
            }
            // A mass of 0 counts as "not given". The value is round-tripped through its string
            // form before the comparison. Only a non-zero mass sets the query mass and a
            // tolerance, which is absolute when UseAbsoluteMassTolerance is set and ppm otherwise.
            if (double.Parse(cpdParams.Mass.ToString()) != 0)
            {
                Mass = cpdParams.Mass;
                query.Mass = Mass;
                if (cpdParams.UseAbsoluteMassTolerance)
                {
                    query.massTolerance = cpdParams.AbsoluteMassTolerance;
                    query.massUnits = MassUnits.Absolute;
                }
                else
                {
                    query.massTolerance = cpdParams.RelativeMassTolerance;
                    query.massUnits = MassUnits.ppm;
                }
            }
            // Retention time follows the same rule: 0 means unused. Otherwise, both the time and
            // its tolerance go into the query.
            if (double.Parse(cpdParams.RetentionTime.ToString()) != 0)
            {
                query.RetentionTime = cpdParams.RetentionTime;
                query.retentionTimeTolerance = cpdParams.RetentionTimeTolerance;
            }
            if (!(cpdParams.CasId.Equals(string.Empty)))
            {
                query.CASNumber = cpdParams.CasId.ToString();
            }

            // Comparing NaN with Equals is true for NaN itself, so this runs only when a mass was
            // set above. It then sets the tolerance value that matches the units chosen above.
            if (!(Mass.Equals(double.NaN)))
            {
                query.massTolerance = cpdParams.UseAbsoluteMassTolerance ? cpdParams.AbsoluteMassTolerance : cpdParams.RelativeMassTolerance;
            }

            // GetSingleSearchResults queries m_CDBData, so it relies on the Initialize and
            // SetDatabase calls made at the start of this method.
            cdbDataSet = GetSingleSearchResults(query);
            QualDataSet resultDataSet = new QualDataSet(cdbDataSet);//special work around - In cdb files the cid can have negative integer values.Hence once the data is converted into QualDataset format the negative values are converted into positive.How ever to merge the spectradata the search is done on the basis of store id of the cdb file and hence changing the cid by constructing a special qual dataset to handle the negative integer values.
            return resultDataSet;

        }
        #endregion

        #region Duplicate Check Method
        /// <summary>
        /// Check for the duplicate compounds that are added based on name,desc,formula,mass,casid
        /// </summary>
        /// <param name="ds">Dataset containing the compounds added by the user</param>
        public override System.Data.DataSet CheckForDuplicates(DataSet ds, IPSetAddToLibraryCompoundLC pset)
        {
            string libPath = pset.SpectralLibraryPath.ToString();
            // CheckLibraryPath throws an MSDAApplicationException for an empty path or a missing
            // file, so those failures reach the caller as exceptions.
            if (!CheckLibraryPath(libPath))
            {
                return null;
            }

            // Opens the shared connection for this library before the per-row queries that
            // GetSingleSearchResults runs through it.
            m_CDBData.Initialize(CoreUtilities.CpdDatabasePath(), "<cdb-password>");
            m_CDBData.SetDatabase(libPath);

            Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet cdbDataSet = new Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet();
            // A fresh query object is made for every row, so criteria from one row do not carry
            // over to later rows.
            Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBCompoundsQuery query = new Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBCompoundsQuery();


            // One library query runs per user row. Unlike the interactive search, the formula is
            // used exactly as typed, the mass is passed without a tolerance setting, and retention
            // time is not used at all.
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                query = new Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBCompoundsQuery();
                if (ds.Tables[0].Rows[i][COMPOUNDNAME].ToString() != string.Empty)
                {
                    query.CompoundName = ds.Tables[0].Rows[i][COMPOUNDNAME].ToString();
                }
                if (ds.Tables[0].Rows[i][DESCRIPTION].ToString() != string.Empty)
                {
                    query.Description = ds.Tables[0].Rows[i][DESCRIPTION].ToString();
                }
                if (ds.Tables[0].Rows[i][FORMULA].ToString() != string.Empty)
                {
                    query.Formula = ds.Tables[0].Rows[i][FORMULA].ToString();
                }
                if (ds.Tables[0].Rows[i][CASID].ToString() != string.Empty)
                {
                    query.CASNumber = ds.Tables[0].Rows[i][CASID].ToString();
                }
                if (ds.Tables[0].Rows[i][MASS].ToString() != string.Empty)
                {
                    query.Mass = Convert.ToDouble(ds.Tables[0].Rows[i][MASS].ToString());
                }
                cdbDataSet = GetSingleSearchResults(query);
                // Any match at all marks the row as a duplicate. The localized Yes/No text is
                // written into the caller's own DataSet, and that same DataSet object is returned.
                if (cdbDataSet.Tables[0].Rows.Count > 0)
                {
                    ds.Tables[0].Rows[i][ISDUPLICATE] = Properties.Resources.Duplicate_Yes;
                }
                else
                {
                    ds.Tables[0].Rows[i][ISDUPLICATE] = Properties.Resources.Duplicate_No;
                }
            }
            return ds;
        }

        #endregion

        #region AddToLibrary
        /// <summary>
        /// Add the compound list to the Agilent library
        /// </summary>
        /// <param name="ds">Dataset containing the compounds to be added to library</param>
        public override bool AddToLibrary(DataSet ds, ISpectrum[] spec, IPSetAddToLibraryLC pset)
        {
            // The base class runs its part first, before the path is validated or anything is
            // written here.
            base.AddToLibrary(ds, spec, pset);


            string libPath = pset.SpectralLibraryPath.ToString();
            // A separate CDBData instance is used here instead of the shared field. The finally
            // block below disposes it on every exit from the try, including early returns and
            // exceptions.
            CDBData cdbData = new CDBData();


            if (!CheckLibraryPath(libPath))
            {
                return false;
            }

            cdbData.Initialize(CoreUtilities.CpdDatabasePath(), "<cdb-password>");
            cdbData.SetDatabase(libPath);
            
            try
            {
                // With no spectra, only compounds are written. A null DataSet means there is
                // nothing at all to add, so a SelectCompounds user message is thrown.
                if (spec == null || spec.Length == 0)
                {
                    // no spectrun to add to library but only compound, however, need dataset from user compound tab.
                    if (ds != null)
                    {
                        AddNewCompound(ds, cdbData);
                    }
                    else
                    {
                        IUserMessage um = new UserMessage(ProgramModule.MassSpectralSearch, SpectralLibrarySearchMessages.SelectCompounds_0, string.Empty);

                        // notify user that there are no spectra or compound to add to library
                        throw new MSDAApplicationException(um);
                    }
                }
                else
                {
                    // Add all user selected compounds to library.
                    // Add all user selected spectra to library
                    int compoundID = AddNewCompound(ds, cdbData);
                    // AddNewCompound returns -1 when the database update did not complete. Spectra
                    // are then skipped, because they would have no compound id to attach to.
                    if (compoundID == -1)
                    {
                        return false;
                    }

                    // Every spectrum is attached to the single compound id returned above. For
                    // each one, the library is first searched for spectra with matching
                    // acquisition settings.
                    foreach (ISpectrum sp in spec)
                    {
                        IMassSpecDescription msDesc = (sp as MassSpectrum).Description;
                        
                        IMSDetails msDetails = msDesc.MSDetails;

                        // Check for existing spectral entry compound
                        CDBDataSet conflictingLibEntries = new CDBDataSet();
                        conflictingLibEntries = CheckForConflicts(sp, cdbData);
                        if (conflictingLibEntries.Spectra.Rows.Count > 0)
                        {
                            // depending on addition parameter choice determine what to do
                            if (pset.SpectrumConflict == ConflictResolution.RejectSpectrum)
                            {
                                AddNewSpectrum(compoundID, sp, ds, cdbData);
                            }
                            else if (pset.SpectrumConflict == ConflictResolution.UpdateExistingSpectrumInfo)
                            {
                                // Update the conflicting library entry
                                foreach (CDBDataSet.SpectraRow sr in conflictingLibEntries.Spectra.Rows)
                                {
                                    sr.BeginEdit();
                                    sr.CompoundID = compoundID;
                                    sr.CollisionEnergy = msDetails.CollisionEnergy;

                                    sr.Fragmentor = msDetails.FragmentorVoltage;
                                    sr.IonPolarity = BaseUtilities.GetEnumString(msDetails.IonPolarity);
                                    sr.IonMode = BaseUtilities.GetEnumString(msDetails.IonizationMode);
                                    sr.InstrumentType = BaseUtilities.GetEnumString(((msDesc.DataSource as IAcqDataSource).DeviceType));
                                    sr.ScanType = BaseUtilities.GetEnumString(msDetails.MSScanType);
                                    // Only the first m/z range of interest is used. The selected
                                    // m/z is its midpoint: for Start 300.0 and End 301.0,
                                    // SelectedMz is (300.0 + 301.0) / 2.0 = 300.5.
                                    if (msDetails.MZOfInterest != null && msDetails.MZOfInterest.Count > 0)
                                    {
                                        sr.LowestMz = msDetails.MZOfInterest[0].Start;
                                        sr.HighestMz = msDetails.MZOfInterest[0].End;
                                        sr.SelectedMz = (msDetails.MZOfInterest[0].Start + msDetails.MZOfInterest[0].End) / 2.0;
                                    }

                                    sr.LastEditDateTime = DateTime.Now;

                                    // The spectrum's x values (m/z) and y values (abundance) are
                                    // read from its array store and saved as space-separated text.
                                    IFXArrayStore arrayStore = ((IFXData)sp).XYStore as IFXArrayStore;
                                    float[] YArray = arrayStore.GetYArray();
                                    double[] xValues = arrayStore.GetXArray();

                                    sr.MzValues = ConvertToString(xValues);//convert the X and the Y of the spectrum to a string
                                    sr.AbundanceValues = ConvertToString(YArray);
                                    sr.EndEdit();
                                }

                                // validate database-specific values for firm
                                foreach (CDBDataSet.SpectraRow sr in conflictingLibEntries.Spectra.Rows)
                                {
                                    if (sr.RowState != DataRowState.Unchanged)
                                    {
                                        sr.BeginEdit();
                                        sr.IonMode = System.Convert.ToString(cdbData.GetIonModeEnumFromString(sr.IonMode.ToString()));
                                        sr.IonPolarity = System.Convert.ToString(cdbData.GetPolarityEnumFromString(sr.IonPolarity.ToString()));
                                        sr.InstrumentType = System.Convert.ToString(cdbData.GetInstrumentTypeEnumFromString(sr.InstrumentType.ToString()));
                                        sr.ScanType = System.Convert.ToString(cdbData.GetScanTypeEnumFromString(sr.ScanType.ToString()));
                                        sr.EndEdit();
                                    }
                                }

                                // Write failures inside CommitSpectraChanges are passed on to
                                // the caller.
                                CommitSpectraChanges(conflictingLibEntries, cdbData);
                            }
                        }
                        else
                        {
                            // Still needed to add spectrum because added with only compoundID
                            // Add the spectrum with the same compoundID and implied name binding
                            AddNewSpectrum(compoundID, sp, ds, cdbData);
                        }
                        // Progress is reported once per spectrum processed.
                        ReportProgress(spec, spec.Length, ds, true);
                    }
                }
            }
            finally
            {
                // Releases the locally created library connection, whether adding succeeded,
                // returned early or threw.
                cdbData.Dispose();
            }
            return true;
        }

        #endregion
        /// <summary>
        /// Checks the existence of file in the given path
        /// </summary>
        /// <param name="libFileName">Library File path</param>
        /// <returns>boolean returns true if file exists else false</returns>
        private bool CheckLibraryPath(string libFileName)
        {
            // Validates the library path by trying to open the file. Problems are reported by
            // throwing user-message exceptions rather than by returning false.
            bool pathIsValid = true;
            if (string.IsNullOrEmpty(libFileName))
            {
                pathIsValid = false;
                IUserMessage um = new UserMessage(ProgramModule.MassSpectralSearch, SpectralLibrarySearchMessages.EmptyPath_0, string.Empty);

                // notify user that no library path was given
                throw new MSDAApplicationException(um);
            }
            System.IO.FileStream file = null;

            try
            {
                // FileMode.Open requires the file to exist. This constructor also asks for
                // read/write access, so other IO or access exceptions, such as a read-only file or
                // a missing directory, are not caught here and pass to the caller.
                file = new System.IO.FileStream(libFileName, System.IO.FileMode.Open);
                file.Close();
                file.Dispose();
            }
            catch (System.IO.FileNotFoundException fl)
            {
                pathIsValid = false;
                IUserMessage um = new UserMessage(ProgramModule.MassSpectralSearch, SpectralLibrarySearchMessages.InvalidLibraryFile_0, fl.Message);

                // notify user that the library file was not found
                throw new MSDAApplicationException(um);
            }
            // Reaching this line means the path was non-empty and the file could be opened.
            return pathIsValid;
        }

        /// <summary>
        /// Commits the changes to the spectra in db
        /// </summary>
        /// <param name="conflictingLibEntries"></param>
        /// <param name="cdbData"></param>
        private void CommitSpectraChanges(Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet conflictingLibEntries, Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBData cdbData)
        {
            // The HasChanges results are ignored. Any exception from the update is passed on to
            // the caller.
            conflictingLibEntries.HasChanges();
            try
            {
                // The dataset is passed by ref, so the update may replace the caller's local
                // reference with the dataset it returns.
                if (cdbData.UpdateSpectralDataSet(ref conflictingLibEntries))
                {
                    conflictingLibEntries.HasChanges();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #region Update Methods

        /// <summary>
        /// Query the database for compounds matching the search parameters
        /// </summary>
        /// <param name="compQuery">compound query</param>
        /// <returns>query results dataSet</returns>
        private Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet GetSingleSearchResults(Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBCompoundsQuery compQuery)
        {
            // Builds a compound query result from the shared connection. The caller must already
            // have initialised m_CDBData and set its database.
            Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet returnDataSet = new Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet();
            // These auto-increment settings go to the instance created here, which Query replaces
            // on success; if the query throws, the exception is passed on to the caller.
            InitDataSetCompoundAutoIncrement(returnDataSet);

            try
            {
                returnDataSet = m_CDBData.Query(compQuery);
            }
            catch (Exception)
            {
                throw;
            }

            return returnDataSet;
        }

        /// <summary>
        /// Converts the abundance values and the  mass values which are array objects to string format
        /// </summary>
        /// <param name="x">array of mass values of mass spectrum</param>
        private string ConvertToString(double[] x)
        {
            // Joins the values with a single space after each one, using current-culture
            // formatting. For example, {100.5, 101} becomes "100.5 101 " with a trailing space,
            // and an empty array gives an empty string.
            string values = string.Empty;
            for (int i = 0; i < x.Length; i++)
            {
                values += x[i].ToString() + " ";
            }
            return values;
        }

        /// <summary>
        /// Converts the abundance values and the  mass values which are array objects to string format
        /// </summary>
        /// <param name="y">array of abundance values of mass spectrum</param>
        private string ConvertToString(float[] y)
        {
            // Does the same for float abundances: {12.5, 3} becomes "12.5 3 " with a trailing
            // space.
            string values = string.Empty;
            for (int i = 0; i < y.Length; i++)
            {
                values += y[i].ToString() + " ";
            }
            return values;
        }

        /// <summary>
        /// Writes every row of the user's first table into the library as a new or updated
        /// compound. All changes are saved in one UpdateDataSet call at the end. It returns the
        /// CompoundID in the first row of the Compounds table after the update, or -1 if the update
        /// did not complete.
        /// </summary>
        private int AddNewCompound(System.Data.DataSet ds, CDBData libData)
        {
            Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet cdbDataSet = new Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet();
            Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet.CompoundsRow sr = null;
            string cpdMass = string.Empty;

            // New rows added below get ids -1, -2, …, which keeps them apart from positive ids
            // merged in from the library.
            InitDataSetCompoundAutoIncrement(cdbDataSet);

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                bool isNew = false;
                bool isModified = false;

                // A negative CompoundID in the user row marks a compound that is not yet in the
                // library. The cast requires the cell to hold an int.
                int cid = (int)ds.Tables[0].Rows[i][COMPOUNDID];
                if (cid < 0)
                {
                    // create a new compound.
                    isNew = true;
                }
                else
                {
                    // check for the compound in the database - modify it only if the data changed
                    CDBCompoundsQuery query = new CDBCompoundsQuery();
                    query.CompoundID = cid;

                    // Each query result is merged into the local dataset, so a row created in an
                    // earlier pass stays in this set and is written by the single update at the end.
                    Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet queryDataSet = libData.Query(query);
                    cdbDataSet.Merge(queryDataSet);
                    // An id that is not found in the library is treated as new. A row is then
                    // created from the user's data instead of being updated.
                    if (0 == queryDataSet.Compounds.Count)
                    {
                        // no compound to modify so create a new compound
                        isNew = true;
                    }
                    else
                    {
                        // should need to get only one.
                        Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet.CompoundsRow[] libComp = (Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet.CompoundsRow[])cdbDataSet.Compounds.Select("CompoundID = " + cid);

                        sr = libComp[0];

                        string libValue = string.Empty;
                        // A null library value is compared as an empty string. For example, an
                        // empty user name against a null library name counts as unchanged, while
                        // "Caffeine" against null counts as a change and sets the field.
                        string tableValue = ds.Tables[0].Rows[i][COMPOUNDNAME].ToString();
                        if (sr.IsCompoundNameNull() == false)
                        {
                            libValue = sr.CompoundName;
                        }
                        if (libValue != tableValue)
                        {
                            sr.CompoundName = ds.Tables[0].Rows[i][COMPOUNDNAME].ToString();
                            isModified = true;
                        }

                        libValue = string.Empty;
                        tableValue = ds.Tables[0].Rows[i][DESCRIPTION].ToString();
                        if (sr.IsDescriptionNull() == false)
                        {
                            libValue = sr.Description;
                        }
                        if (libValue != tableValue)
                        {
                            sr.Description = ds.Tables[0].Rows[i][DESCRIPTION].ToString();
                            isModified = true;
                        }

                        libValue = string.Empty;
                        tableValue = ds.Tables[0].Rows[i][FORMULA].ToString();
                        if (sr.IsFormulaNull() == false)
                        {
                            libValue = sr.Formula;
                        }
                        if (libValue != tableValue)
                        {
                            sr.Formula = ds.Tables[0].Rows[i][FORMULA].ToString();
                            isModified = true;
                        }

                        // Empty mass text becomes 0. The library mass is replaced only when the
                        // row's MassSubmitted is not null and the value differs; for example,
                        // 180.06 in the library against "180.0634" from the user triggers an
                        // update.
                        cpdMass = ds.Tables[0].Rows[i][MASS].ToString();
                        double newMass = 0;
                        if (string.IsNullOrEmpty(cpdMass))
                        {
                            newMass = 0;
                        }
                        else
                        {
                            newMass = Convert.ToDouble(cpdMass);
                        }

                        if ((!sr.IsMassSubmittedNull()) && (newMass != sr.Mass))
                        {
                            sr.Mass = newMass;
                            isModified = true;
                        }
                        cpdMass = ds.Tables[0].Rows[i][RETENTIONTIME].ToString();
                        double newRT = 0;
                        if (string.IsNullOrEmpty(cpdMass))
                        {
                            newRT = 0;
                        }
                        else
                        {
                            newRT = Convert.ToDouble(cpdMass);
                        }

                        // A stored null retention time is never replaced here. Only a non-null
                        // time that differs from the user value is overwritten.
                        if ((!sr.IsRetentionTimeNull()) && (newRT != sr.RetentionTime))
                        {
                            sr.RetentionTime = newRT;
                            isModified = true;
                        }

                        libValue = string.Empty;
                        tableValue = ds.Tables[0].Rows[i][CASID].ToString();
                        // A null stored CAS number is read as empty.
                        if (sr.IsNull(CASID) == false)
                        {
                            libValue = sr.CASNumber;
                        }
                        if (libValue != tableValue)
                        {
                            sr.CASNumber = ds.Tables[0].Rows[i][CASID].ToString();
                            isModified = true;
                        }
                    }
                }

                if (isNew)
                {
                    // New compounds take all their fields from the user row. Empty mass or
                    // retention time becomes 0, ion flags are false, external ids and structure
                    // fields are null, and only the creation time is stamped.
                    sr = (Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet.CompoundsRow)cdbDataSet.Compounds.NewRow();
                    sr.CompoundName = ds.Tables[0].Rows[i][COMPOUNDNAME].ToString();
                    sr.Description = ds.Tables[0].Rows[i][DESCRIPTION].ToString();
                    sr.Formula = ds.Tables[0].Rows[i][FORMULA].ToString();
                    cpdMass = ds.Tables[0].Rows[i][MASS].ToString();
                    if (string.IsNullOrEmpty(cpdMass))
                    {
                        sr.Mass = 0;
                    }
                    else
                    {
                        sr.Mass = Convert.ToDouble(cpdMass);
                    }

                    cpdMass = ds.Tables[0].Rows[i][RETENTIONTIME].ToString();
                    if (string.IsNullOrEmpty(cpdMass))
                    {
                        sr.RetentionTime = 0;
                    }
                    else
                    {
                        sr.RetentionTime = Convert.ToDouble(cpdMass);
                    }

                    sr.Cation = false;
                    sr.Anion = false;
                    sr.CASNumber = ds.Tables[0].Rows[i][CASID].ToString();

                    // unused/set to null
                    sr.SetHMP_IDNull();
                    sr.SetKEGG_IDNull();
                    sr.SetLMP_IDNull();
                    sr.SetMETLIN_IDNull();
                    sr.SetChemSpider_IDNull();
                    sr.SetAgilent_IDNull();
                    sr.SetMolFileNull();
                    sr.SetIUPACNameNull();

                    sr.CreationDateTime = System.DateTime.Now;
                    sr.SetLastEditDateTimeNull();
                    // Adding the row to the Compounds table assigns it the next negative temporary
                    // id from the auto-increment set up above.
                    cdbDataSet.Compounds.AddCompoundsRow(sr);
                }
                else if (isModified)
                {
                    // Only a modified row gets a new LastEditDateTime. An unmodified found row has
                    // CancelEdit called on it instead.
                    sr.LastEditDateTime = System.DateTime.Now;
                    sr.EndEdit();
                }
                else
                {
                    sr.CancelEdit();
                }
            }

            // A single update saves every new and modified compound. The ref argument lets the
            // update hand back its own dataset. When the user table holds one compound, the id
            // read from row 0 is the one for that compound.
            bool updateCompleted = libData.UpdateDataSet(ref cdbDataSet);
            if (updateCompleted)
            {
                return (int)cdbDataSet.Compounds.Rows[0][COMPOUNDID];
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Builds and saves one spectrum row for compound cpdID from the spectrum's acquisition
        /// details and peak arrays. The MS level is always recorded as 2.
        /// </summary>
        private void AddNewSpectrum(int cpdID, ISpectrum spectrum, System.Data.DataSet ds, CDBData libData)
        {
            Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet cdbDataSet = new Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet();
            // Gives the new row negative temporary values from auto-increment on the Spectra
            // table's CompoundID column, before the compound id is assigned below.
            InitDataSetSpectrumAutoIncrement(cdbDataSet);

            Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet.SpectraRow sr;

            IMassSpecDescription msDesc = (spectrum as MassSpectrum).Description;

            IMSDetails msDetails = msDesc.MSDetails;
            sr = (Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet.SpectraRow)cdbDataSet.Spectra.NewRow() as Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet.SpectraRow;

            sr.CollisionEnergy = msDetails.CollisionEnergy;
            sr.Fragmentor = msDetails.FragmentorVoltage;
            sr.IonPolarity = BaseUtilities.GetEnumString(msDetails.IonPolarity);
            sr.IonMode = BaseUtilities.GetEnumString(msDetails.IonizationMode);
            sr.InstrumentType = BaseUtilities.GetEnumString(((msDesc.DataSource as IAcqDataSource).DeviceType));
            sr.MSLevel = 2;
            sr.ScanType = BaseUtilities.GetEnumString(msDetails.MSScanType);
            sr.CompoundID = cpdID;
            sr.CreationDateTime = System.DateTime.Now;
            sr.LastEditDateTime = System.DateTime.Now;
            // The precursor range comes from the first m/z range of interest, with SelectedMz at
            // its midpoint. When the list is empty, the m/z fields stay unset.
            if (msDetails.MZOfInterest.Count > 0)
            {
                sr.LowestMz = msDetails.MZOfInterest[0].Start;
                sr.HighestMz = msDetails.MZOfInterest[0].End;
                sr.SelectedMz = (msDetails.MZOfInterest[0].Start + msDetails.MZOfInterest[0].End) / 2.0;
            }

            IFXArrayStore arrayStore = ((IFXData)spectrum).XYStore as IFXArrayStore;
            float[] YArray = arrayStore.GetYArray();
            double[] xValues = arrayStore.GetXArray();

            sr.MzValues = ConvertToString(xValues);//convert the X and the Y of the spectrum to a string
            sr.AbundanceValues = ConvertToString(YArray);
            // The compound name is read from row 0 of a table named "Compound", so the DataSet
            // must contain a table with that name.
            sr.CompoundName = ds.Tables["Compound"].Rows[0][COMPOUNDNAME].ToString();

            cdbDataSet.Spectra.AddSpectraRow(sr);

            // validate database-specific values for firm
            foreach (CDBDataSet.SpectraRow sr1 in cdbDataSet.Spectra.Rows)
            {
                if (sr1.RowState != DataRowState.Unchanged)
                {
                    sr1.BeginEdit();
                    sr1.IonMode = System.Convert.ToString(libData.GetIonModeEnumFromString(sr1.IonMode.ToString()));
                    sr1.IonPolarity = System.Convert.ToString(libData.GetPolarityEnumFromString(sr1.IonPolarity.ToString()));
                    sr1.InstrumentType = System.Convert.ToString(libData.GetInstrumentTypeEnumFromString(sr1.InstrumentType.ToString()));
                    sr1.ScanType = System.Convert.ToString(libData.GetScanTypeEnumFromString(sr1.ScanType.ToString()));
                    sr1.EndEdit();
                }
            }

            libData.UpdateSpectralDataSet(ref cdbDataSet);
        }

        #endregion

        #region conflict detection & resolution
        /// <summary>
        /// Finds library spectra whose acquisition settings match this spectrum. AddToLibrary
        /// treats any row returned here as a conflict.
        /// </summary>
        private CDBDataSet CheckForConflicts(ISpectrum spectrum, CDBData libData)
        {
            CDBDataSet returnDataSet = new CDBDataSet();
            CDBSpectraQuery query = new CDBSpectraQuery();

            IMassSpecDescription msDesc = (spectrum as MassSpectrum).Description;

            IMSDetails msDetails = msDesc.MSDetails;

            if (msDetails.MZOfInterest != null && msDetails.MZOfInterest.Count > 0)
            {
                // The precursor m/z is matched on the midpoint of the first range of interest.
                // Without a range, SelectedMz is left unset in the query.
                query.SelectedMz = (msDetails.MZOfInterest[0].Start + msDetails.MZOfInterest[0].End) / 2.0;
            }
            query.CollisionEnergy = msDetails.CollisionEnergy;
            query.Fragmentor = msDetails.FragmentorVoltage;
            query.InstrumentType = ((msDesc.DataSource as IAcqDataSource).DeviceType);
            query.IonMode = msDetails.IonizationMode;
            query.ScanType = msDetails.MSScanType;
            query.IonPolarity = msDetails.IonPolarity;

            // Fixed tolerances of 2.0 on collision energy and 10.0 on mass are used, and the mass
            // units are left at the query's default.
            query.ceTolerance = 2.0;
            query.massTolerance = 10.0;

            returnDataSet = libData.Query(query);

            return returnDataSet;
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Initialize CDBDataSet compound table
        /// </summary>
        /// <param name="ds">data set to be initialized</param>
        private void InitDataSetCompoundAutoIncrement(Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet ds)
        {
            // The change is applied only while the seed is non-negative, so a second call leaves
            // the column as it is. With seed -1 and step -1, new rows are numbered -1, -2, -3 and
            // so on.
            if (ds.Compounds.CompoundIDColumn.AutoIncrementSeed >= 0)
            {
                ds.Compounds.CompoundIDColumn.AutoIncrementSeed = -1;
                ds.Compounds.CompoundIDColumn.AutoIncrementStep = -1;
                ds.Compounds.CompoundIDColumn.AutoIncrement = true;
            }
            return;
        }

        /// <summary>
        /// Initialize CDBDataSet spectra table
        /// </summary>
        /// <param name="ds">data set to be initialized</param>
        private void InitDataSetSpectrumAutoIncrement(Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet ds)
        {
            // Same scheme for the Spectra table: its CompoundID column counts down from -1 for new
            // rows.
            if (ds.Spectra.CompoundIDColumn.AutoIncrementSeed >= 0)
            {
                ds.Spectra.CompoundIDColumn.AutoIncrementSeed = -1;
                ds.Spectra.CompoundIDColumn.AutoIncrementStep = -1;
                ds.Spectra.CompoundIDColumn.AutoIncrement = true;
            }
            return;
        }

        private void ReportProgress(ISpectrum[] spec, int cpdCnt, System.Data.DataSet ds, bool isSpectrum)
        {
            string compound = string.Empty;
            double pct;
            // Percentage of spectra done, taken from cpdCnt and the number of spectra. For cpdCnt
            // 1 of 4 spectra, the result is 100 × 2 / 4 = 50. The message text is empty.
            pct = 100.0 * (cpdCnt + 1) / spec.Length;
            NotifyAlgorithmProgress(Agilent.MassSpectrometry.DataAnalysis.ProgressStage.Executing, compound, (int)pct);
        }
        #endregion

        private void NotifyAlgorithmProgress(ProgressStage stage, string message, int intPctComplete)
        {
            int pct = intPctComplete;
            // Values of 100 or more are sent as 99, so this class never reports a full 100
            // percent.
            if (intPctComplete >= 100)
            {
                pct = 99;
            }
            ProgressEventArgs e = new ProgressEventArgs(stage, message, pct);
            // Raises ProgressEvent through EventHelper with the stage, message and capped
            // percentage.
            EventHelper.FireEventSynchronously(this.ProgressEvent, this, e);
        }
    }

}
