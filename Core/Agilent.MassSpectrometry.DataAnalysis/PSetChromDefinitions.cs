using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The user's chromatogram definitions of a method, in order.</summary>
    public interface IPSetChromDefinitions : IParameterSet
    {
        /// <summary>The definition stored under a key.</summary>
        new IPSetExtractChrom this[string key] { get; }

        /// <summary>Adds a copy of a definition at the end.</summary>
        void Append(IPSetExtractChrom extractChrom);

        IPSetExtractChrom GetPSetExtractChrom(int index);
    }

    /// <summary>
    /// The user's chromatogram definitions of a method, in order; each is a chromatogram
    /// extraction parameter set stored under a key of its own.
    /// </summary>
    [Serializable]
    public class PSetChromDefinitions : ParameterSet, IPSetChromDefinitions
    {
        private const string KeyPrefix = "ChromDefinition";

        public PSetChromDefinitions()
        {
        }

        public PSetChromDefinitions(PSetChromDefinitions source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetChromDefinitions(this);
        }

        public new IPSetExtractChrom this[string key]
        {
            get { return GetParameter(key) as IPSetExtractChrom; }
        }

        /// <summary>The definition at a position.</summary>
        public IPSetExtractChrom GetPSetExtractChrom(int index)
        {
            return (IPSetExtractChrom)GetParameter(GetKeyForOrderIndex(index));
        }

        /// <summary>Replaces the definition at a position by a copy of another.</summary>
        public void SetPSetExtractChrom(int index, IPSetExtractChrom extractChrom)
        {
            string key = GetKeyForOrderIndex(index);
            string[] keys = new string[Count];
            Keys.CopyTo(keys, 0);
            IParameter[] definitions = new IParameter[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                definitions[i] = i == index ? (IParameter)extractChrom.Clone() : GetParameter(keys[i]);
            }
            Rebuild(keys, definitions);
        }

        public void Append(IPSetExtractChrom extractChrom)
        {
            int index = Count;
            while (ContainsKey(KeyPrefix + index))
            {
                index++;
            }
            SetParameter(KeyPrefix + index, extractChrom);
            RaiseValueChangeEvent();
        }

        /// <summary>Removes the definition at a position.</summary>
        public void RemoveByIndex(int index)
        {
            RemoveParameter(GetKeyForOrderIndex(index));
            RaiseValueChangeEvent();
        }

        /// <summary>Moves the definition at a position one place up.</summary>
        public void MoveUp(int index)
        {
            Swap(index, index - 1);
        }

        /// <summary>Moves the definition at a position one place down.</summary>
        public void MoveDown(int index)
        {
            Swap(index, index + 1);
        }

        private void Swap(int index, int other)
        {
            if (index < 0 || other < 0 || index >= Count || other >= Count)
            {
                return;
            }
            string[] keys = new string[Count];
            Keys.CopyTo(keys, 0);
            IParameter[] definitions = new IParameter[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                definitions[i] = GetParameter(keys[i]);
            }
            string key = keys[index];
            keys[index] = keys[other];
            keys[other] = key;
            IParameter definition = definitions[index];
            definitions[index] = definitions[other];
            definitions[other] = definition;
            Rebuild(keys, definitions);
        }

        private void Rebuild(string[] keys, IParameter[] definitions)
        {
            ClearParameters();
            for (int i = 0; i < keys.Length; i++)
            {
                AddParameter(keys[i], definitions[i]);
            }
            RaiseValueChangeEvent();
        }

        /// <summary>A definition read from a file.</summary>
        protected override IParameter NewParameterForID(string internalID)
        {
            return internalID.StartsWith(KeyPrefix, StringComparison.Ordinal) ? new PSetExtractChrom() : null;
        }
    }
}
