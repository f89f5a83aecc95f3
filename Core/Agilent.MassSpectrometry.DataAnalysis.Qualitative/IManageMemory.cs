using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The memory management in QualUI application is composed of 
    /// three different categories.
    /// 1. Preferred FX data storage
    /// 2. Normal case like every other business logic
    /// 3. Memory starved situation [when the working set of process is indicating memory starvation]
    /// 
    /// When QualUI doesnot have a preferred FX data storage configured it works in a Normal case.
    /// Normal case is similar to how an application works. Under normal case every object functions as usual.
    /// 
    /// When QualUI has a preferred FX data storage configured and not running under memory starved situation 
    /// there are a few memory management activities that can be performed to improve performance. It is always 
    /// an advantage to access a Memory mapped object instead of a disk access. Hence as a first cut the FX data
    /// would be saved out of the disk in case memory is available. This would be done under the strict supervision
    /// of this interface.
    /// 1. QualUI Operation when preferred storage is memory
    /// 2. QualUI Operation when preferred storage is disk
    /// 
    /// Memory starved situation is the other situation when the whole memory management in QualUI changes
    /// the dynamics. When working set of the process is appearing to be memory starved memory management will
    /// in addition to its other responsibilities will take up the responsibility of opening FX data in memory
    /// </summary>
    /// <remarks>
    /// The Memory starved situation is based entirely on condition and it should not consider how many analyses 
    /// are loaded etc its just a condition of memory available and ready to use instantly.
    /// The other two are the situations that Qual UI will work in.
    /// 
    /// Beware, Memory Management is the most important part of QualUI
    /// </remarks>
    /// 
    public interface IManageMemory
    {
        /// <summary>
        /// Indicates if weak referencing is preferred over strong referencing.
        /// QualUI will check if WR is preferred when doing any operation which prevents
        /// garbage collection of object. Whenever an object is the easiest to recreate
        /// due to external changes and the programmer chose to enable the garbage
        /// collection of the object, weak referencing will be preferred  
        /// </summary>
        bool IsWeakReferencePreferred();

        /// <summary>
        /// To be used in external assemblies by QualUI for making memory Available
        /// </summary>
        /// <param name="sizeOfMemInMB">Specify the size you need in MB</param>
        /// <returns>true if the memory is reclaimed/available to be used</returns>
        bool MakeMemoryAvailable(int sizeOfMemInMB);

        /// <summary>
        /// Helps in using LSF data object by allowing us to decide whether a particular LSF data object is recently used or not. 
        /// This is user by the internal algorithms of fill and reclaim memory
        /// </summary>
        /// <param name="qualFXData"></param>
        void MakeRecentlyAccessedItem(QualFXData qualFXData);        

        /// <summary>
        /// Indicates the starting of a session in which a fx data list
        /// would be generated. Knowing this QualUI will try to lock
        /// the file, if possible otherwise ask the existing object to leave
        /// file on demand of QualUI, QualUI  would be calling EndFXDataListCreationSession()
        /// at the end of creating list to let other objects know that
        /// we are through accessing the file. This object instance will be used to 
        /// do the whole of FX data extraction. As of this release, it is only one FX
        /// data complete analysis object
        /// </summary>
        /// <param name="sessionDataExctractor"></param>
        void StartFXDataListCreationSession(AppBusinessManager sessionDataExctractor);

        /// <summary>
        /// This is called at the end of createing a list to let other objects know that
        /// we are through accessing the file.
        /// </summary>
        void EndFXDataListCreationSession();
    }
}
