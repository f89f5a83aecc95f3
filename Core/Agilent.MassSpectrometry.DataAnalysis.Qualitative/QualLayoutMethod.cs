using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This class encapsulates the UI layout for Mass Hunter Qualitative Analysis application.
    /// </summary>
    /// <remarks>
    /// This class provides all the default UI layout settings with functions for loading and
    /// saving method files.
    /// </remarks>
    public sealed class QualLayoutMethod : DAMethod
    {
        // list of parameter sets that are aggregates used by operations.  These are aggregated
        // very specifically so that groups of settings are written out as physically located 
        // in their proper places in the method's xml text file.  The mapping of other parameter
        // sets against these aggregates is by reference.  Manipulating those will manipulate 
        // their aggregating parent sets.
        public static readonly string ParamKeyQualWindowLayout = "QualWindowLayout";

        /// <summary>
        /// Starts as MemoryDefaults. LoadDefaultMethod and LoadMethod overwrite it only after the
        /// read has returned.
        /// </summary>
        private QualMethodOrigin m_methodOrigin;

        // flags whether the method has been read in from a file yet
        private bool m_persisted;

        // the name of the group stored to disk and read back out.
        private readonly String m_qualLayoutMethodGroupName = "QualLayoutMethodPSetGroup";

        /// <summary>
        /// Creates a new instance of a Qual viewing method.
        /// </summary>
        /// <remarks>
        /// Populates the collection of method subgroups used by Qualitative Analysis and
        /// sets default values.  Places the new method subgroups in the base class and
        /// sets its origin to indicate the in-memory defaults.
        /// </remarks>
        /// <seealso cref="QualLayoutMethod(QualLayoutMethod)"/>
        /// <seealso cref="QualInMemoryMethod.QualInMemoryMethod()"/>
        public QualLayoutMethod()
        {
            // create the method subgroup that contains the layout parameter sets, associate
            // the param sets with their group
            Dictionary<String, Type> methodSubGroup = new Dictionary<String, Type>();

            // This is the only parameter set in the layout group, so it is all that is written to
            // or read from the XML file.
            methodSubGroup.Add(ParamKeyQualWindowLayout, typeof(PSetQualWindowLayout));

            // The same group name is passed to ReadFromXmlFile and WriteToXmlFile. Changing it
            // would stop existing layout files from loading.
            AddMethodSubGroup(m_qualLayoutMethodGroupName, methodSubGroup);

            // indicate that the method subgroup has not yet been read from a file
            m_persisted = false;

            // initial MethodName holds this
            MethodName = "QualLayoutMethod.xml"; 

            // the subgroup of UI parameters will be initialized according to the default
            // configuration, or by reading from disk
            m_methodOrigin = QualMethodOrigin.MemoryDefaults;
            // This must come after AddMethodSubGroup, because reading the key creates the default
            // instance of the registered type.
            InitializePSets();
        }

        /// <summary>
        /// Copy constructor.  Makes a deep copy of the supplied QualLayoutMethod.
        /// </summary>
        /// <param name="originalMethod">The QualLayoutMethod to be copied.</param>
        /// <exception cref="ArgumentNullException">
        ///     If the supplied <paramref name="originalMethod"/> is null.
        /// </exception>
        public QualLayoutMethod(QualLayoutMethod originalMethod) :
            base(originalMethod)
        {
            // copy the origin flag
            m_methodOrigin = originalMethod.m_methodOrigin;
        }

        #region Public Accessors

        

        /// <summary>
        /// Identifies the methodology from which the UI layout was pulled.
        /// </summary>
        public QualMethodOrigin MethodOrigin
        {
            get { return m_methodOrigin; }
        }
        
        #endregion

        #region Public Statics

        /// <summary>
        /// Indicates whether the mandatory default method layout file is present.
        /// </summary>
        /// <returns>
        /// True if the mandatory default method layout file exists, and false otherwise.
        /// </returns>
        /// <seealso cref="LoadDefaultMethod()"/>
        public static bool IsDefaultMethodPresent()
        {
            // assemble the expected full path and file of the mandatory default method
            StringBuilder defMethod = new StringBuilder(QualUtilities.GetWindowLayoutPath());
            // The path must be built the same way as in LoadDefaultMethod, or the existence check
            // and the load would look at different files.
            defMethod.Append(Path.DirectorySeparatorChar);
            defMethod.Append(QualUtilities.GetWindowLayoutFilename());

            // indicate the presence of the default method
            return File.Exists(defMethod.ToString());
        }

        /// <summary>
        /// Returns an instance of a QualLayoutMethod populated with the settings contained in
        /// the method file in the mandatory default method location.
        /// </summary>
        /// <exception cref="Exception">
        ///     If the default method file can not be found.
        /// </exception>
        /// <see cref="IsDefaultMethodPresent()"/>
        /// <seealso cref="LoadMethod(string)"/>
        /// <seealso cref="QualLayoutMethod.QualLayoutMethod()"/>
        /// <seealso cref="QualInMemoryMethod.QualInMemoryMethod()"/>
        public static QualLayoutMethod LoadDefaultMethod()
        {
            // check that there is a default method present, and throw an exception
            // if none can be found.
            if (!IsDefaultMethodPresent())
                throw new Exception("Default method not found.");

            // assemble the expected full path and file of the mandatory default method
            StringBuilder defMethod = new StringBuilder(QualUtilities.GetWindowLayoutPath());
            // If the file is removed between the existence check and ReadMethod, the read can
            // still fail with an exception.
            defMethod.Append(Path.DirectorySeparatorChar);
            defMethod.Append(QualUtilities.GetWindowLayoutFilename());

            // perform the actual loading of the method file
            QualLayoutMethod returnMethod = new QualLayoutMethod();
            // The constructor has already filled in defaults, so the file contents replace those
            // defaults in place.
            returnMethod.ReadMethod(defMethod.ToString());

            // indicate that the method was read from the mandatory default method file
            returnMethod.m_methodOrigin = QualMethodOrigin.DefaultMethodFile;
            return returnMethod;
        } // LoadDefaultMethod()

        /// <summary>
        /// Returns an instance of a QualLayoutMethod populated with the contents of
        /// the supplied method file.
        /// </summary>
        /// <param name="methodDirPath">
        ///     The full path to the method to be loaded.
        /// </param>
        /// <seealso cref="LoadDefaultMethod()"/>
        /// <seealso cref="QualLayoutMethod.QualLayoutMethod()"/>
        /// <seealso cref="QualInMemoryMethod.QualInMemoryMethod()"/>
        public static QualLayoutMethod LoadMethod(String methodDirPath)
        {
            // perform the actual loading of the method file
            QualLayoutMethod returnMethod = new QualLayoutMethod();
            // There is no existence check here. A missing or unreadable path surfaces as whatever
            // ReadMethod throws.
            returnMethod.ReadMethod(methodDirPath);

            // set the origin to indicate the method was read from a file
            returnMethod.m_methodOrigin = QualMethodOrigin.MethodFile;

            return returnMethod;
        } // LoadMethod()

        #endregion Public Statics


        #region Public Members

        /// <summary>
        /// Access multiple ParameterSets by the usage from the MethodSubGroups.
        /// </summary>
        /// <param name="usageKey">
        /// A ParameterSet is stored by its usageKey within the MethodSubGroup.
        /// </param>
        /// <returns>Returns a copy of the ParameterSet.</returns>
        /// <seealso cref="IParameter"/>
        /// <seealso cref="IParameterSet"/>
        public override IParameterSet this[String usageKey]
        {
            get
            {
                // The caller gets a clone, so changing the returned set does not change this
                // method. Assign it back through the setter to keep the changes.
                IParameterSet retParSet = ((IParameter)base[usageKey]).Clone() as IParameterSet;
                return retParSet;       
            }
            // Unlike the getter, the setter stores the given reference as is, with no copy.
            set { base[usageKey] = value; }
        }
        #endregion Public Members

        #region Private Methods
                
        // a helper to initialize the paramSets to the default system configuration
        private void InitializePSets()
        {
            // query the method subgroup parameter accessor to trigger instance creations, 
            // but ignore the return values
            IParameter temp = base[ParamKeyQualWindowLayout];
        }

        #endregion Private Methods
        


        #region Overridden virtual members

        /// <summary>
        /// Instantiates a new instance of a QualMethod derived method object.
        /// </summary>
        /// <returns>
        /// A new instance of a QualLayoutMethod.
        /// </returns>
        public override DAMethod CreateSubClassMethod()
        {
            return new QualLayoutMethod();
        }

        /// <summary>
        /// Loads the file contents into memory without attaching any UI components.
        /// </summary>
        /// <param name="methodDirPath">
        ///     File system path and file to the method file.
        /// </param>
        public override void ReadSubClassMethod(String methodDirPath)
        {
            // The boolean flag passed here is the same one WriteSubClassMethod passes to
            // WriteToXmlFile, so reading and writing stay symmetric.
            ReadFromXmlFile(methodDirPath, true, m_qualLayoutMethodGroupName);
            // MethodName and the directory are taken from the path that was read. For example,
            // "C:\\Layouts\\My.xml" gives the name "My.xml" and the directory "C:\\Layouts".
            MethodName = Path.GetFileName(methodDirPath);
            this.SetMethodDirectoryPath(Path.GetDirectoryName(methodDirPath));

            // indicate that the method has now been read from a file
            m_persisted = true;
        }

        /// <summary>
        /// Writes the persistable members to a QualLayoutMethod object's text file.
        /// </summary>
        /// <param name="methodDirPath">
        ///     The full path to the location to be written.
        /// </param>
        /// <seealso cref="ReadSubClassMethod(String)"/>
        public override void WriteSubClassMethod(String methodDirPath)
        {
            // Writing updates MethodName but does not change Persisted, which only a read sets to
            // true.
            WriteToXmlFile(methodDirPath, true, m_qualLayoutMethodGroupName);
            MethodName = Path.GetFileName(methodDirPath);
        }

        /// <summary>
        /// Indicates whether the method has been read back from disk.
        /// </summary>
        /// <value>
        /// True if the method has been successfully read from a file.  False otherwise.
        /// </value>
        public override bool Persisted
        {
            // This is true only after ReadSubClassMethod has completed.
            get { return m_persisted; }
        }

        /// <summary>
        /// Makes a deep copy clone of the current instance.
        /// </summary>
        /// <returns>A deep copy of the current instance.</returns>
        public override Object Clone()
        {
            return new QualLayoutMethod(this);
        }
        #endregion Overridden virtual members

    } // class QualLayoutMethod
}
