/*
 * Keeps a list of IFXData items backed by an inner CoreList, plus a second list of plot
 * preferences that stays index-aligned with it. When an item passed to Add, Insert or the indexer
 * setter is an ISpectrum, its peaks are prepared first: peaks are found if it has none, otherwise
 * its existing peak list is set up. A new QualFXData built from the spectrum is then stored,
 * together with the preferences produced by the business manager. Items that are not spectra are
 * stored as given, with null preferences. Reverse, Sort, RemoveAt and Clear change both lists
 * together, and most other members forward to the inner list.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    class QualFXDataList : ICoreList<IFXData>
    {
        /// <summary>
        /// The constructor requires this to be non-null; the memory manager is not checked.
        /// </summary>
        private AppBusinessManager m_dataExctractor;
        private IManageMemory m_memoryManager;

        /// <summary>
        /// Returns null for positions holding items that are not spectra. An index outside the
        /// preference list throws from List&lt;T&gt;.
        /// </summary>
        public IPlotPreferences GetPlotPreferences(int index)
        {
            return m_plotPreferences[index];
        }

        /// <summary>
        /// Invariant: the preference at position i belongs to the item at position i of this list.
        /// </summary>
        private ICoreList<IFXData> m_coreList = new CoreList<IFXData>();
        private List<IPlotPreferences> m_plotPreferences = new List<IPlotPreferences>();

        public QualFXDataList(AppBusinessManager dataExctractor, IManageMemory memoryManager)
        {
            if (dataExctractor == null)
            {
                throw new ArgumentNullException("dataExtractor");
            }
            m_dataExctractor = dataExctractor;
            m_memoryManager = memoryManager;
        }

        /// <summary>
        /// The inner list is copied through its own Clone. The new preference list holds the same
        /// IPlotPreferences objects as the source.
        /// </summary>
        public QualFXDataList(QualFXDataList source)
        {
            if (source.m_coreList != null)
            {
                m_coreList = source.m_coreList.Clone();
            }
            else
            {
                m_coreList = source.m_coreList;
            }

            m_memoryManager = source.m_memoryManager;
            m_dataExctractor = source.m_dataExctractor;
            m_plotPreferences = new List<IPlotPreferences>(source.m_plotPreferences);
        }

        #region ICoreList<IFXData> Members


        public ICoreList<IFXData> Clone()
        {
            return new QualFXDataList(this);
        }

        /// <summary>
        /// Both lists are reversed so they stay aligned.
        /// </summary>
        public void Reverse()
        {
            m_coreList.Reverse();
            m_plotPreferences.Reverse();
        }

        public void Sort(IComparer<IFXData> comparer)
        {
            // The order before sorting is captured so the preferences can be moved to follow their
            // items.
            IFXData[] before = m_coreList.ToArray();
            m_coreList.Sort(comparer);
            ReorderPlotPreferences(before);
        }

        /// <summary>
        /// For each position after the sort, finds the first unused slot in the old order that
        /// holds the same object and takes that slot's preference. The used flags make repeated
        /// references map one-to-one. Example: before = [A, B, A] with preferences [p0, p1, p2],
        /// after = [A, A, B], gives [p0, p2, p1].
        /// </summary>
        private void ReorderPlotPreferences(IFXData[] before)
        {
            List<IPlotPreferences> oldPrefs = new List<IPlotPreferences>(m_plotPreferences);
            bool[] used = new bool[before.Length];
            IFXData[] after = m_coreList.ToArray();
            for (int i = 0; i < after.Length && i < m_plotPreferences.Count; i++)
            {
                for (int j = 0; j < before.Length; j++)
                {
                    if (!used[j] && ReferenceEquals(before[j], after[i]))
                    {
                        used[j] = true;
                        m_plotPreferences[i] = j < oldPrefs.Count ? oldPrefs[j] : null;
                        break;
                    }
                }
            }
        }

        public void Sort()
        {
            m_coreList.Sort();
        }

        public IFXData[] ToArray()
        {
            return m_coreList.ToArray();
        }

        public bool Exists(Predicate<IFXData> match)
        {
            return m_coreList.Exists(match);
        }

        public IFXData Find(Predicate<IFXData> match)
        {
            return m_coreList.Find(match);
        }

        public int FindIndex(Predicate<IFXData> match)
        {
            return m_coreList.FindIndex(match);
        }

        #endregion

        #region IList<IFXData> Members

        public int IndexOf(IFXData item)
        {
            return ((IList<IFXData>)m_coreList).IndexOf(item);
        }

        /// <summary>
        /// For a spectrum, the list stores a new QualFXData built from it, not the passed item. Its
        /// preferences are inserted at the same index.
        /// </summary>
        public void Insert(int index, IFXData item)
        {
            ISpectrum insertSpectrum = SetupSpectrum(item);
            if (insertSpectrum != null)
            {
                ((IList<IFXData>)m_coreList).Insert(index, new QualFXData(insertSpectrum, ItemGroup.QualFXData, m_dataExctractor, m_memoryManager));
                IPlotPreferences plotPrefs = m_dataExctractor.SetupSpectrumAndPlotPreferences(insertSpectrum, new DisplayPreferences(), ItemGroup.QualFXData);
                m_plotPreferences.Insert(index, plotPrefs);
            }
            else
            {
                ((IList<IFXData>)m_coreList).Insert(index, item);
                m_plotPreferences.Insert(index, null);
            }
        }

        /// <summary>
        /// Returns null when the item is not an ISpectrum, including a null item. Those items skip
        /// peak setup entirely.
        /// </summary>
        private ISpectrum SetupSpectrum(IFXData item)
        {
            ISpectrum spectrumItem = item as ISpectrum;
            if (spectrumItem != null)
            {
                if (spectrumItem.PeakList == null || spectrumItem.PeakList.Count == 0)
                {
                    m_dataExctractor.FindPeaksInPlot(spectrumItem, null);
                }
                else
                {
                    m_dataExctractor.SetupPeakList(spectrumItem);
                }
            }
            return spectrumItem;
        }

        /// <summary>
        /// The preference is removed only when the index is within range of the preference list.
        /// </summary>
        public void RemoveAt(int index)
        {
            ((IList<IFXData>)m_coreList).RemoveAt(index);
            if (index >= 0 && index < m_plotPreferences.Count)
                m_plotPreferences.RemoveAt(index);
        }

        public IFXData this[int index]
        {
            get
            {
                return ((IList<IFXData>)m_coreList)[index];
            }
            set
            {
                // Follows the same path as Insert but replaces in place. The preference list must
                // already have an entry at this index.
                ISpectrum setSpectrum = SetupSpectrum(value);
                if (setSpectrum != null)
                {
                    ((IList<IFXData>)m_coreList)[index] = new QualFXData(setSpectrum, ItemGroup.QualFXData, m_dataExctractor, m_memoryManager);
                    m_plotPreferences[index] = m_dataExctractor.SetupSpectrumAndPlotPreferences(setSpectrum, new DisplayPreferences(), ItemGroup.QualFXData);
                }
                else
                {
                    ((IList<IFXData>)m_coreList)[index] = value;
                    m_plotPreferences[index] = null;
                }
            }
        }

        #endregion

        #region ICollection<IFXData> Members

        /// <summary>
        /// Mirrors Insert, appending at the end of both lists.
        /// </summary>
        public void Add(IFXData item)
        {
            ISpectrum insertSpectrum = SetupSpectrum(item);
            if (insertSpectrum != null)
            {
                ((ICollection<IFXData>)m_coreList).Add(new QualFXData(insertSpectrum, ItemGroup.QualFXData, m_dataExctractor, m_memoryManager));
                IPlotPreferences plotPrefs = m_dataExctractor.SetupSpectrumAndPlotPreferences(insertSpectrum, new DisplayPreferences(), ItemGroup.QualFXData);
                m_plotPreferences.Add(plotPrefs);
            }
            else
            {
                ((ICollection<IFXData>)m_coreList).Add(item);
                m_plotPreferences.Add(null);
            }
        }

        public void Clear()
        {
            ((ICollection<IFXData>)m_coreList).Clear();
            m_plotPreferences.Clear();
        }

        public bool Contains(IFXData item)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void CopyTo(IFXData[] array, int arrayIndex)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int Count
        {
            get { return ((ICollection<IFXData>)m_coreList).Count; }
        }

        public bool IsReadOnly
        {
            get { return ((ICollection<IFXData>)m_coreList).IsReadOnly; }
        }

        public bool Remove(IFXData item)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region IEnumerable<IFXData> Members

        public IEnumerator<IFXData> GetEnumerator()
        {
            return ((IEnumerable<IFXData>)m_coreList).GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<IFXData>)m_coreList).GetEnumerator();
        }

        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return new QualFXDataList(this);
        }

        #endregion

        #region IConsistency Members

        /// <summary>
        /// These members cast the inner list to IConsistency, so it must implement that interface.
        /// </summary>
        public bool CheckingSuspended
        {
            get
            {
                return ((IConsistency)m_coreList).CheckingSuspended;
            }
            set
            {
                ((IConsistency)m_coreList).CheckingSuspended = value;
            }
        }

        public bool HasChanged
        {
            get { return ((IConsistency)m_coreList).HasChanged; }
        }

        public void MakeConsistent()
        {
            ((IConsistency)m_coreList).MakeConsistent();
        }

        #endregion

        #region IChangeNotify Members

        /// <summary>
        /// Change delegates are registered on the inner list, so they see changes made to it.
        /// </summary>
        public void AddDelegate(ChangeNotifyDelegate del)
        {
            ((IChangeNotify)m_coreList).AddDelegate(del);
        }


        public void RemoveDelegate(ChangeNotifyDelegate del)
        {
            ((IChangeNotify)m_coreList).RemoveDelegate(del);
        }

        #endregion
    }
}
