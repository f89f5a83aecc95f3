using System.Threading;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  /// <summary>
  /// Provides a general reader/writer synchronization lock that allows multiple threads to read data while only one thread at a time can write data.
  /// </summary>
  /// <seealso cref="System.Threading.ReaderWriterLock"/>
  internal class ReaderWriterLockHelper
  {
    /// <summary>
    /// This lock is reentrant per thread. Every acquire must be paired with a release on the same
    /// thread, or other threads block forever, because all waits use an infinite timeout (-1).
    /// </summary>
    ReaderWriterLock m_readerWriterLock = new ReaderWriterLock();
    /// <summary>
    /// Constructs a new ReaderWriterLockHelper
    /// </summary>
    public ReaderWriterLockHelper()
    {

    }

    /// <summary>
    /// Turns on/off all internal tracing of locks acquired and released.
    /// </summary>
    bool m_trace = false;


    /// <summary>
    /// Acquires reader lock.
    /// </summary>
    public void AcquireReaderLock()
    {
      // Only the outermost acquisition is traced. For a nested acquire, the lock is already held,
      // so no message is written.
      bool msgCondition = m_trace && !m_readerWriterLock.IsReaderLockHeld;
      Trace.WriteLineIf(Ts.TraceVerbose && msgCondition, "Requesting reader lock");
      
        m_readerWriterLock.AcquireReaderLock(-1);
      Trace.WriteLineIf(Ts.TraceVerbose && msgCondition, "Reader lock granted");
    }
     /// <summary>
    /// Acquires writer lock.
     /// </summary>
     public void AcquireWriterLock()
    {
      bool msgCondition = m_trace && !m_readerWriterLock.IsWriterLockHeld;

      Trace.WriteLineIf(Ts.TraceVerbose && msgCondition, "Requesting writer lock");
      m_readerWriterLock.AcquireWriterLock(-1);
      Trace.WriteLineIf(Ts.TraceVerbose && msgCondition, "Writer lock granted");
    }
     /// <summary>
     /// Release reader lock.
     /// </summary>
     public void ReleaseReaderLock()
    {
      m_readerWriterLock.ReleaseReaderLock();
      // The check happens after the release, so the "released" message appears only when the last
      // nested hold is gone.
      bool msgCondition = m_trace && !m_readerWriterLock.IsReaderLockHeld;
      Trace.WriteLineIf(Ts.TraceVerbose && msgCondition, "Reader lock released");
    }
    /// <summary>
     /// Release writer lock.
    /// </summary>
    public void ReleaseWriterLock()
    {
      m_readerWriterLock.ReleaseWriterLock();
      bool msgCondition = m_trace && !m_readerWriterLock.IsWriterLockHeld;
      Trace.WriteLineIf(Ts.TraceVerbose && msgCondition, "Writer lock released");
    }
  }
}
