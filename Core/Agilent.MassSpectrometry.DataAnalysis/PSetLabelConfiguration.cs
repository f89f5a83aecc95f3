/*
 * Keeps an ordered list of result labels, stored as enum names in one string collection parameter,
 * alongside two flags. Append, RemoveByIndex, ClearList, MoveUp and MoveDown edit the list that
 * the private Names property fetches, then call RaiseValueChangeEvent. SelectedLabels turns the
 * stored names back into ResultAttribute values. The editing methods change the list in place and
 * store nothing back, so they depend on Names returning the stored list itself.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The labels a compound list shows.</summary>
    public interface IPSetLabelConfiguration : IParameterSet
    {
        bool UseAllAvailableLabels { get; set; }

        bool IncludeItemID { get; set; }

        List<ResultAttribute> SelectedLabels { get; }

        void Append(ResultAttribute label);

        bool RemoveByIndex(int index);

        void ClearList();

        void MoveUp(int index);

        void MoveDown(int index);
    }

    /// <summary>The labels a compound list shows.</summary>
    [Serializable]
    public class PSetLabelConfiguration : ParameterSet, IPSetLabelConfiguration
    {
        public static readonly string KeyUseAllAvailableLabels = "UseAllAvailableLabels";
        public static readonly string KeyIncludeItemID = "IncludeItemID";
        public static readonly string KeySelectedLabels = "SelectedLabels";

        public PSetLabelConfiguration()
        {
            PSetParameters.Put(this, KeyUseAllAvailableLabels, PSetParameters.Bool(true), "Use all available labels");
            PSetParameters.Put(this, KeyIncludeItemID, PSetParameters.Bool(true), "Include compound number");
            // Labels are kept as strings, not as enum values. Append writes
            // ResultAttribute.ToString() and SelectedLabels reads the text back with Enum.Parse,
            // so the two must stay in step.
            PSetParameters.Put(this, KeySelectedLabels, new StringCollectionParameter(new CoreList<string>(), new CoreList<string>()), "Selected labels");
        }

        public PSetLabelConfiguration(PSetLabelConfiguration source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetLabelConfiguration(this);
        }

        public bool UseAllAvailableLabels
        {
            get { return PSetParameters.Get<bool>(this, KeyUseAllAvailableLabels); }
            set { PSetParameters.Set<bool>(this, KeyUseAllAvailableLabels, value); }
        }

        public bool IncludeItemID
        {
            get { return PSetParameters.Get<bool>(this, KeyIncludeItemID); }
            set { PSetParameters.Set<bool>(this, KeyIncludeItemID, value); }
        }

        /// <summary>The labels selected, in order (a copy).</summary>
        public List<ResultAttribute> SelectedLabels
        {
            get
            {
                // A new list is built on every read, so adding to or removing from the result
                // leaves the stored labels unchanged. Enum.Parse throws if a stored name is not a
                // ResultAttribute member.
                List<ResultAttribute> labels = new List<ResultAttribute>();
                foreach (string name in Names)
                {
                    labels.Add((ResultAttribute)Enum.Parse(typeof(ResultAttribute), name));
                }
                return labels;
            }
        }

        /// <summary>Adds a label at the end.</summary>
        public void Append(ResultAttribute label)
        {
            // There is no duplicate check, so appending a label already present stores it twice.
            // The event is raised only after the list has changed.
            Names.Add(label.ToString());
            RaiseValueChangeEvent();
        }

        /// <summary>Removes the label at a position; false when there is none.</summary>
        public bool RemoveByIndex(int index)
        {
            // Any index outside 0 to Count-1, including negatives, returns false without raising
            // the change event.
            if (index < 0 || index >= Names.Count)
            {
                return false;
            }
            Names.RemoveAt(index);
            RaiseValueChangeEvent();
            return true;
        }

        public void ClearList()
        {
            // The change event is raised even when the list was already empty.
            Names.Clear();
            RaiseValueChangeEvent();
        }

        /// <summary>Moves the label at a position one place up.</summary>
        public void MoveUp(int index)
        {
            // At index 0 the other position is -1, so Swap does nothing.
            Swap(index, index - 1);
        }

        /// <summary>Moves the label at a position one place down.</summary>
        public void MoveDown(int index)
        {
            // At the last index the other position equals Count, so Swap does nothing.
            Swap(index, index + 1);
        }

        /// <summary>
        /// Exchanges two entries. For example, names [A, B, C] with MoveUp(2) swaps positions 2 and
        /// 1, giving [A, C, B]. If either position lies outside 0 to Count-1, it returns without
        /// raising the event.
        /// </summary>
        private void Swap(int index, int other)
        {
            // Names is fetched once, so the bounds check and the exchange both work on the same
            // list.
            ICoreList<string> names = Names;
            if (index < 0 || other < 0 || index >= names.Count || other >= names.Count)
            {
                return;
            }
            string name = names[index];
            names[index] = names[other];
            names[other] = name;
            RaiseValueChangeEvent();
        }

        private ICoreList<string> Names
        {
            get { return PSetParameters.Get<ICoreList<string>>(this, KeySelectedLabels); }
        }
    }
}
