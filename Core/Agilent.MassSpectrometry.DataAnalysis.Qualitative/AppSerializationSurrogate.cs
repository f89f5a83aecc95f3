/*
 * Serializes and rebuilds DataItem objects, reporting a progress message for each item through a
 * ProgressTracker. The percentage starts at the tracker's value when the surrogate is built and
 * moves toward EndPercent by item count, so EndPercent and TotalDataItems must be set before
 * serialization starts. Saving and loading both advance the same item counter.
 */
using System;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Serialization surrogate for data items that reports the progress
    /// of saving and loading each data item.
    /// </summary>
    internal sealed class AppSerializationSurrogate : ISerializationSurrogate
    {
        #region Private Member
        private readonly ProgressTracker m_progressTracker;
        private readonly Int32 m_startPercent;
        private int m_totalDataItems;
        private int m_endPercent;
        /// <summary>
        /// Zero-based index of the next item. GetProgressPercent increments it once per item, and
        /// it is never reset.
        /// </summary>
        private int m_currDataItemInd;
       #endregion

        #region Public Methods
        public AppSerializationSurrogate(ProgressTracker progressTracker)
        {
            m_progressTracker = progressTracker;
            m_startPercent = progressTracker.PercentComplete;
        }
        #endregion

        #region ISerializationSurrogate

        public int EndPercent
        {
            get { return m_endPercent; }
            set { m_endPercent = value; }
        }

        public int TotalDataItems
        {
            get { return m_totalDataItems; }
            set { m_totalDataItems = value; }
        }

        void ISerializationSurrogate.GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            DataItem item = obj as DataItem;

            if (item == null)
            {
                throw new ArgumentException("Data Item expected");
            }

            // Stored under the same key that SetObjectData reads back, ahead of the item's own
            // fields.
            info.AddValue("Description", item.Description);
            m_progressTracker.ReportProgress(ProgressStage.Executing, GetProgressPercent(),
                                             new QualUserMessage(QualMessage.Saving_0, item.Description) );

            item.GetObjectData(info, context);

            // Once the last item has been counted, for example the fourth of four, a final
            // WritingToDisk message is sent at EndPercent.
            if (m_currDataItemInd >= TotalDataItems)
            {
                m_progressTracker.ReportProgress(ProgressStage.Executing, EndPercent,
                                                new QualUserMessage(QualMessage.WritingToDisk) );
            }
        }

        /// <summary>
        /// Get progress percent, report it and increment the count of dataItem being 
        /// saved/retrieved.
        /// </summary>
        /// <returns>progress percent</returns>
        private int GetProgressPercent()
        {
            // Gives each item a linear share of the range using integer arithmetic. With start 20,
            // end 80 and four items, indexes 0 to 3 give 20, 35, 50 and 65. The clamp below keeps
            // the value at or under EndPercent.
            int progressPercent = m_startPercent + (m_currDataItemInd * (EndPercent - m_startPercent) / TotalDataItems);

            if (progressPercent >= EndPercent)
            {
                progressPercent = EndPercent;
            }
            m_currDataItemInd++;
            
            return progressPercent;
        }

        object ISerializationSurrogate.SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            // The passed-in obj is not used. A fresh DataItem is filled from the stored data and
            // returned.
            DataItem item = new DataItem();

            string description = info.GetString("Description");
                m_progressTracker.ReportProgress(ProgressStage.Executing, GetProgressPercent(),
                                    new QualUserMessage(QualMessage.Loading_0, description));

            item.Deserialize(info, context);
            
            return item;
        } 

        #endregion
    }
}
