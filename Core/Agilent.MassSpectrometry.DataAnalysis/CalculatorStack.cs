using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The results table of a calculator window.</summary>
    public interface ICalculatorTable
    {
        /// <summary>Shows the results (null clears the table).</summary>
        void Display(ICalculatorResults results);

        event UIUpdateContextMenuEventHandler ShowContextMenuEvent;
    }

    /// <summary>
    /// The inputs a calculator window was run with, most recent last (the top), and the results of
    /// the last run.
    /// </summary>
    public interface IPsetStackAndResults : IParameterSet
    {
        /// <summary>The input at a position of the stack (0 is the oldest).</summary>
        IParameterSet this[int orderIndex] { get; }

        /// <summary>Puts a copy of the input on top of the stack.</summary>
        void AddPset(IParameterSet pset);

        /// <summary>Moves the input at a position to the top of the stack.</summary>
        void MoveOnTop(int orderIndex);

        /// <summary>The usage key of the input at a position.</summary>
        string GetUsageKeyForOrderIndex(int orderIndex);

        /// <summary>The results of the last run (not saved).</summary>
        ICalculatorResults Result { get; set; }

        new IPsetStackAndResults Clone();
    }

    /// <summary>
    /// The stack of calculator inputs (parameter sets of type TPSet) and the last results (of type
    /// TResults), kept in the program settings.
    /// </summary>
    [Serializable]
    public class PsetStackAndResults<TPSet, TResults> : ParameterSet, IPsetStackAndResults
        where TPSet : IParameterSet, new()
        where TResults : ICalculatorResults
    {
        private const string EntryKeyPrefix = "Entry";

        [NonSerialized]
        private ICalculatorResults m_result;

        /// <summary>A new stack holds one input of defaults: the calculator window shows the top input.</summary>
        public PsetStackAndResults()
        {
            SetParameter(EntryKeyPrefix + 0, new TPSet());
        }

        public PsetStackAndResults(PsetStackAndResults<TPSet, TResults> source)
            : base(source)
        {
            m_result = source.m_result;
        }

        protected override IParameter MakeClone()
        {
            return new PsetStackAndResults<TPSet, TResults>(this);
        }

        public new IPsetStackAndResults Clone()
        {
            return (IPsetStackAndResults)MakeClone();
        }

        public IParameterSet this[int orderIndex]
        {
            get { return (IParameterSet)GetParameter(GetKeyForOrderIndex(orderIndex)); }
        }

        public void AddPset(IParameterSet pset)
        {
            int index = Count;
            while (ContainsKey(EntryKeyPrefix + index))
            {
                index++;
            }
            SetParameter(EntryKeyPrefix + index, pset);
            RaiseValueChangeEvent();
        }

        public void MoveOnTop(int orderIndex)
        {
            string key = GetKeyForOrderIndex(orderIndex);
            IParameter pset = GetParameter(key);
            RemoveParameter(key);
            AddParameter(key, pset);
            RaiseValueChangeEvent();
        }

        public string GetUsageKeyForOrderIndex(int orderIndex)
        {
            return GetKeyForOrderIndex(orderIndex);
        }

        public ICalculatorResults Result
        {
            get { return m_result; }
            set { m_result = value; }
        }

        /// <summary>An input read from a file: a new TPSet.</summary>
        protected override IParameter NewParameterForID(string internalID)
        {
            return internalID.StartsWith(EntryKeyPrefix, StringComparison.Ordinal) ? new TPSet() : null;
        }
    }

    /// <summary>The results of the mass calculator: a table of masses whose columns the definitions describe.</summary>
    public interface IMassCalculatorResults : ICalculatorResults
    {
        System.Data.DataSet DataSet { get; }

        IResultAttributeDefinitions ItemAttributeDefinitions { get; }
    }
}
