using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Represents the Qualitative Analysis parameters that are held in memory only.
    /// This method is never read from or written to disk.
    /// </summary>
    public sealed class QualInMemoryMethod : DAMethod
    {
        /// <summary>
        /// These four keys name the parameter sets in the "QualInMemory" subgroup, and code
        /// elsewhere looks the sets up by them. Each key must be unique, because Dictionary.Add
        /// throws on a duplicate key.
        /// </summary>
        public static readonly string ParamKeyExtractChromatogram = "ExtractChrom";
        public static readonly string ParamKeyPrintWindowReport = "PrintWinReport";
        public static readonly string ParamDataFileList = "DataFileList";
        public static readonly string ParamBatchExtSelectAlgorithm = "BatchExtractorSelectAlgorithm";

        /// <summary>
        /// Instantiates a new Qualitative Analysis MSQuant InMemoryMethod.
        /// </summary>
        /// <seealso cref="QualInMemoryMethod(QualInMemoryMethod)"/>
        /// <seealso cref="QualLayoutMethod.QualLayoutMethod()"/>
        public QualInMemoryMethod()
        {
            // create the method groups, associate the param sets with their subgroups
            Dictionary<string, System.Type> paramSetGroup = new Dictionary<string, System.Type>();

            paramSetGroup.Add(ParamKeyExtractChromatogram, typeof(PSetExtractChrom));
            paramSetGroup.Add(ParamKeyPrintWindowReport, typeof(PSetReportCommand));
            paramSetGroup.Add(ParamDataFileList, typeof(PSetDataFileList));
            paramSetGroup.Add(ParamBatchExtSelectAlgorithm, typeof(PSetBatchExtSelectAlgorithmType));

            // The subgroup must be registered before anything reads a parameter set by one of the
            // keys above.
            AddMethodSubGroup("QualInMemory", paramSetGroup);

            MethodName = "QualInMemory"; 
        }


        /// <summary>
        /// Copy Constructor. Makes a complete deep copy of all aspects of the supplied
        /// QualInMemoryMethod.
        /// </summary>
        /// <param name="originalMethod">The QualInMemoryMethod that is to be copied.</param>
        /// <exception cref="ArgumentNullException">
        ///     If the supplied <paramref name="originalMethod"/> is null.
        /// </exception>
        /// <see cref="QualInMemoryMethod.QualInMemoryMethod()"/>
        public QualInMemoryMethod(QualInMemoryMethod originalMethod):
                base(originalMethod)
        {
            // nothing else to do, since everything has been handled by the base class's 
            // copy constructor
        }

        /// <summary>
        /// Callers get a fresh instance with default parameter sets, not a copy of this one. Use
        /// Clone for a copy.
        /// </summary>
        public override DAMethod CreateSubClassMethod()
        {
            return new QualInMemoryMethod();
        }

        /// <summary>
        /// This method is in memory only, so reading and writing always throw rather than doing
        /// nothing.
        /// </summary>
        public override void ReadSubClassMethod(string methodDirPath)
        {
            throw new NotSupportedException("Qual in memory method can not be read");
        }

        public override void WriteSubClassMethod(string methodDirPath)
        {
            throw new NotSupportedException("Qual in memory method can not be written");
        }

        /// <summary>
        /// Always false, which tells callers this method never comes from disk.
        /// </summary>
        public override bool Persisted
        {
            get { return false;}
        }

        public override Object Clone()
        {
            return new QualInMemoryMethod(this);

        }
    }
}
