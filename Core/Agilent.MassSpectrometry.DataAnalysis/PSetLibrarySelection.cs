using System;
using System.IO;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// This is the parameter set that controls the spectral
    /// library parameters
    /// </summary>
    [Serializable]
    public class PSetLibrarySelection : ParameterSet, IPSetLibrarySelection
    {
        /// <summary>
        /// this is the key for the parameter that has the path to the library
        /// </summary>
        static public readonly string KeySpectralLibraryPath = "SpectralLibraryPath";
        /// <summary>
        /// The key for whether or not we should apply to the SearchDb
        /// </summary>
        static public readonly string KeyApplyToSearchDb     = "ApplyToSearchDb";

        private readonly int m_version;

        /// <summary>
        /// the constructor that initializes the parameters
        /// </summary>
        public PSetLibrarySelection()
        {
            // The parameter is fetched back after SetParameter so the rest of the setup works on
            // the instance the set holds rather than the local one.
            StringParameter pathParam = new StringParameter();
            SetParameter(KeySpectralLibraryPath, pathParam);
            pathParam = GetParameter( KeySpectralLibraryPath ) as StringParameter;

            // Both candidate defaults are the same library folder name under two different roots;
            // the first root whose folder exists wins.
            string spectralPath = CoreUtilities.CsSpecLibraryPath() + Path.DirectorySeparatorChar +
                                    CoreUtilities.DefaultNistLibraryName();
            string amrtPath = CoreUtilities.AMRTDatabasePath() + Path.DirectorySeparatorChar +
                                    CoreUtilities.DefaultNistLibraryName();
            // The default stays empty even when a library folder was found, so resetting to
            // default clears the selection rather than restoring a found path.
            pathParam.DefaultValue = string.Empty;
            // Only directories are checked here; the value is left empty when neither folder
            // exists, which Validate treats as valid.
            if (Directory.Exists(spectralPath))
            {
                pathParam.Value = spectralPath;
            }
            else if (Directory.Exists(amrtPath))
            {
                pathParam.Value = amrtPath;
            }
            else
            {
                pathParam.Value = string.Empty;
            }
            pathParam.DisplayName = Properties.Resources.PSetLibrarySearchLC_SpectralLibraryPath;

            // Same pattern as the path parameter: register first, then configure the instance the
            // set holds.
            BoolParameter applyToSearchDbParam = new BoolParameter();
            SetParameter(KeyApplyToSearchDb, applyToSearchDbParam);
            applyToSearchDbParam = GetParameter( KeyApplyToSearchDb ) as BoolParameter;
            applyToSearchDbParam.DefaultValue = false;
            applyToSearchDbParam.DisplayName = Properties.Resources.PSetLibrarySearchLC_ApplyToSearchDb;

            // Both parameters are marked reportable so they show up in reports of this set.
            UpdateReportableFlags();
        }

        /// <summary>
        /// the copy constructor
        /// </summary>
        /// <param name="source">
        /// the parameter set to copy
        /// </param>
        public PSetLibrarySelection(PSetLibrarySelection source)
            : base( source )
        {
            // The flags are set again after the base copy so a copied set is always reportable
            // too.
            UpdateReportableFlags();
        }

        /// <summary>
        /// The path to the spectral library, either .l file or .cdb file
        /// </summary>
        public string SpectralLibraryPath
        {
            get
            {
                IStringParameter sp = this[KeySpectralLibraryPath] as IStringParameter;
                return sp.Value;
            }
            set
            {
                IStringParameter sp = this[KeySpectralLibraryPath] as IStringParameter;
                sp.Value = value;
            }
        }

        /// <summary>
        /// Whether or not we should apply the match to the SearchDb
        /// </summary>
        public bool ApplyToSearchDb
        {
            get
            {
                BoolParameter bp = this[KeyApplyToSearchDb] as BoolParameter;
                return bp.Value;
            }
            set
            {
                BoolParameter bp = this[KeyApplyToSearchDb] as BoolParameter;
                bp.Value = value;
            }
        }

        /// <summary>
        /// this is an override to the call that clones this
        /// </summary>
        /// <returns>
        /// the copy of this parameter set
        /// </returns>
        protected override IParameter MakeClone()
        {
            return new PSetLibrarySelection(this);
        }

        /// <summary>
        /// determines whether or not the parameter set is good
        /// </summary>
        /// <returns>
        /// true if the parameter set is good and false otherwise
        /// </returns>
        public override bool Validate()
        {
            // Validation can rewrite the path value, so it runs under the same lock as other
            // validations of this set.
            lock( this )
            {
                bool bIsValid = base.Validate();
                if( bIsValid )
                {
                    StringParameter libraryPath = this[KeySpectralLibraryPath] as StringParameter;
                    // An empty or blank path means no library is selected, and that counts as
                    // valid.
                    if ( libraryPath.Value.Trim() == string.Empty )
                    {
                        bIsValid = true;
                        libraryPath.IsValid = true;
                    }
                    else if ( Path.GetExtension( libraryPath.Value ).ToLower() != ".cdb"
                    &&        Path.GetExtension( libraryPath.Value ).ToLower() != ".l"
                    &&        Path.GetExtension( libraryPath.Value ).ToLower() != ".xml")
                    {
                        bIsValid = false;
                        libraryPath.IsValid = false;
                        libraryPath.ValidationMessage = string.Format( CultureInfo.CurrentUICulture, Properties.Resources.InvalidLibrary, libraryPath.Value );
                    }
                    else
                    {
                        // A relative path is first tried under the library folder, and the value
                        // is replaced with the full path only if something exists there; otherwise
                        // the relative value is checked as it stands.
                        if( ! Path.IsPathRooted(libraryPath.Value) )
                        {
                            String fullPath = Path.Combine( CoreUtilities.MhSpecLibraryPath(), libraryPath.Value );
                            if( File.Exists(fullPath) || Directory.Exists(fullPath))
                            {
                                libraryPath.Value = fullPath;
                            }
                        }
                        // A directory is accepted as well as a file, so a library stored as a
                        // folder passes this check.
                        if ( ! File.Exists( libraryPath.Value ) && !Directory.Exists( libraryPath.Value ) )
                        {
                            bIsValid = false;
                            libraryPath.IsValid = false;
                            libraryPath.ValidationMessage = string.Format( CultureInfo.CurrentUICulture, Properties.Resources.LibDoesntExist, libraryPath.Value );
                        }
                    }

                    // The path's message is copied up so the set reports why it failed.
                    if( !String.IsNullOrEmpty( libraryPath.ValidationMessage ) )
                    {
                        this.ValidationMessage = libraryPath.ValidationMessage;
                    }
                }
                // The set's flag always mirrors the result, including a base failure where the
                // path is not checked.
                IsValid = bIsValid;

                return bIsValid;
            }
        }

        private void UpdateReportableFlags()
        {
            this[KeySpectralLibraryPath].IsReportable = true;
            this[KeyApplyToSearchDb].IsReportable = true;
        }

        /// <summary>
        /// this will make this a clone of this
        /// </summary>
        /// <returns>
        /// A copy of this
        /// </returns>
        public new IPSetLibrarySelection Clone()
        {
            return MakeClone() as IPSetLibrarySelection;
        }

        /// <summary>
        /// Equality is left entirely to the base parameter comparison.
        /// </summary>
        public bool Equals(IPSetLibrarySelection other)
        {
            return base.Equals(other);
        }
    }
}
