/*
 * Holds a single parameter set of type PSetMBEWindowLayout under the key "MBEWindowLayout",
 * registered in the group "MBELayoutMethodPSetGroup". An instance starts with in-memory defaults.
 * The static loaders build such a default instance, fill it from an XML file through ReadMethod,
 * and then record in m_methodOrigin where the data came from. The indexer hands out clones of the
 * stored parameter set, so a caller that edits a set must assign it back through the indexer.
 * Reading sets the persisted flag; writing leaves it as it was.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis.BatchExtractor
{
    /// <summary>
    /// DAMethod data structure that was created to hold and manage
    /// MethodParameters PSetMBEWindowLayout for Qual Format
    /// </summary>
    public sealed class MBELayoutMethod : DAMethod
    {
        /// <summary>
        /// Set to MemoryDefaults by the default constructor, to DefaultMethodFile or MethodFile by
        /// the two loaders, and copied by the copy constructor.
        /// </summary>
        private Qualitative.QualMethodOrigin m_methodOrigin;
        /// <summary>
        /// Becomes true only in ReadSubClassMethod; WriteSubClassMethod and the copy constructor
        /// leave it false.
        /// </summary>
        private bool m_persisted;
        private readonly string m_MBELayoutMethodGroupName = "MBELayoutMethodPSetGroup";

        public MBELayoutMethod() : base()
        { 
            Dictionary<string, Type> subGroup;
           
            subGroup = new Dictionary<string, Type>();
            // The type is registered under the key before InitializePSets runs, because that
            // method looks the same key up.
            subGroup.Add(ParamKeyMBEWindowLayout, typeof(Agilent.MassSpectrometry.DataAnalysis.Qualitative.PSetMBEWindowLayout));
            AddMethodSubGroup(m_MBELayoutMethodGroupName, subGroup);
            this.m_persisted = false;
            this.MethodName = "MBELayoutMethod.xml";
            m_methodOrigin = Qualitative.QualMethodOrigin.MemoryDefaults;
            InitializePSets();
        }

        /// <summary>
        /// The base constructor copies the common method state; only the origin is copied here, so
        /// m_persisted keeps its default of false.
        /// </summary>
        public MBELayoutMethod(MBELayoutMethod originalMethod)
            : base(originalMethod)
        {
            this.m_methodOrigin = originalMethod.m_methodOrigin;
        }

        #region Public Members
        private void InitializePSets()
        {           
            // PSetMBEWindowLayout
            IParameterSet mbeWindowLayoutSettings = base[ParamKeyMBEWindowLayout];
        }

        public Qualitative.QualMethodOrigin MethodOrigin
        {
            get { return m_methodOrigin; }
        }

        /// Checks whether the default window layout file exists
        static public bool IsDefaultMethodPresent()
        {
            // The full path is the window layout directory, a platform separator, then the layout
            // file name; LoadDefaultMethod builds the same path.
            StringBuilder strBldr = new StringBuilder(Qualitative.QualUtilities.GetWindowLayoutPath());
            strBldr.Append(System.IO.Path.DirectorySeparatorChar);
            strBldr.Append(Qualitative.QualUtilities.GetWindowLayoutFilename());
            return File.Exists(strBldr.ToString());
        }

        /// <summary>
        /// Create an SetMBEWindowLayout from the  method parameter subgroup called "MBELayoutMethodPSetGroup".
        /// </summary>
        /// <returns> MBELayoutMethod.</returns>
        static public MBELayoutMethod LoadDefaultMethod()
        {
            // Throws a plain Exception when the file is absent, so callers either test
            // IsDefaultMethodPresent first or catch.
            if (!IsDefaultMethodPresent())
                throw new Exception("Default method not found.");

            StringBuilder strBldr = new StringBuilder(Qualitative.QualUtilities.GetWindowLayoutPath());
            strBldr.Append(System.IO.Path.DirectorySeparatorChar);
            strBldr.Append(Qualitative.QualUtilities.GetWindowLayoutFilename());
            MBELayoutMethod ret = new MBELayoutMethod();
            ret.ReadMethod(strBldr.ToString());
            // The origin is set after ReadMethod so that it reflects the file source rather than
            // the constructor's MemoryDefaults.
            ret.m_methodOrigin = Qualitative.QualMethodOrigin.DefaultMethodFile;
            return ret;
        }

        /// <summary>
        /// Create an SetMBEWindowLayout from the  method parameter subgroup called "MBELayoutMethodPSetGroup".
        /// </summary>
        /// <param name="methodDirPath"></param>
        /// <returns></returns>
        static public MBELayoutMethod LoadMethod(string methodDirPath)
        {
            MBELayoutMethod m = new MBELayoutMethod();
            m.ReadMethod(methodDirPath);
            m.m_methodOrigin = Qualitative.QualMethodOrigin.MethodFile;
            return m;
        }

        /// <summary>
        /// Return the instance of the MBEWindowLayout ParameterSet that is part of the 
        /// MBELayoutMethod.
        /// </summary>
        public override IParameterSet this[string usageKey]
        {
            get
            {
                // The stored set is cloned through IParameter, so edits to the returned set do not
                // reach the method until they are assigned back through the setter.
                IParameterSet paramSet = ((IParameter)base[usageKey]).Clone() as IParameterSet;
                return paramSet;
            }
            set
            {
                // The setter stores the given set as is, with no clone.
                base[usageKey] = value;
            }
        }

        /// <summary>
        /// Creates a instance of an MBELayoutMethod
        /// </summary>
        public override DAMethod CreateSubClassMethod()
        {
            return new MBELayoutMethod();
        }

        /// <summary>
        /// Read/write the subclass components of the method.
        /// The base class handles the common methods components.
        /// </summary>
        public override void ReadSubClassMethod(string methodDirPath)
        {
            this.ReadFromXmlFile(methodDirPath, true, m_MBELayoutMethodGroupName);
            // The argument is handled as a file path: for example "Layouts\Win.xml" yields the
            // method name "Win.xml" here and the directory "Layouts" on the next line.
            this.MethodName = Path.GetFileName(methodDirPath);
            SetMethodDirectoryPath(Path.GetDirectoryName(methodDirPath));
            m_persisted = true;
        }

        public override void WriteSubClassMethod(string methodDirPath)
        {
            // Writing updates MethodName but not the directory path or the persisted flag.
            this.WriteToXmlFile(methodDirPath, true, m_MBELayoutMethodGroupName);
            this.MethodName = Path.GetFileName(methodDirPath);
        }
               
        public override bool Persisted
        {
            get { return m_persisted; }
        }

        public override object Clone()
        {
            // Clones go through the copy constructor and keep the origin.
            return new MBELayoutMethod(this);
        }
       
        #endregion

        #region Defined Keys
         /// <summary>
         /// Usage key used both to register the type and to index the parameter set.
         /// </summary>
         public static readonly string  ParamKeyMBEWindowLayout = "MBEWindowLayout";
        #endregion
    }
}
