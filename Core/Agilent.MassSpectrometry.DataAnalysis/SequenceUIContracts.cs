using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// What a sequence view does with one kind of annotation (modifications, links, digest, chains).
    /// The window asks with Normal or Edit, the editor reads LoadFromXML and Reset, the viewer Edit:
    /// those names are members of the same two values.
    /// </summary>
    public enum BioAnnotationAction
    {
        /// <summary>Opens the annotation's dialog to edit it.</summary>
        Normal,
        Edit = Normal,
        LoadFromXML = Normal,

        /// <summary>Removes the annotation.</summary>
        Clear,
        Reset = Clear,
    }

    /// <summary>What the sequence editor refreshes on its next update.</summary>
    [Flags]
    public enum SequenceEditorUpdateType
    {
        None = 0,

        /// <summary>The list of sequence definitions to choose from.</summary>
        RefreshSequenceDefinitionCombo = 1,

        /// <summary>The shown sequence definition.</summary>
        RefreshSelectedSequenceDefinition = 2,
    }

    /// <summary>The subsequences to highlight in a sequence changed.</summary>
    public delegate void HighlightMatchedSubSequencesEventHandler(object sender, EventArgs e);

    /// <summary>The user chose another sequence definition in a sequence view.</summary>
    public class UISelectedSequenceDefintionChangedEventArgs : EventArgs
    {
        private readonly string m_usageKey;

        public UISelectedSequenceDefintionChangedEventArgs(string usageKey)
        {
            m_usageKey = usageKey;
        }

        /// <summary>Usage key of the chosen sequence definition.</summary>
        public string UsageKey
        {
            get { return m_usageKey; }
        }
    }

    public delegate void UISelectedSequenceDefintionChangedEventHandler(object sender, UISelectedSequenceDefintionChangedEventArgs e);

    /// <summary>A sequence view asks for the links dialog of a sequence definition.</summary>
    public class UIShowLinkDialogEventArgs : EventArgs
    {
        private readonly string m_usageKey;

        public UIShowLinkDialogEventArgs(string usageKey)
        {
            m_usageKey = usageKey;
        }

        /// <summary>Usage key of the sequence definition.</summary>
        public string UsageKey
        {
            get { return m_usageKey; }
        }
    }

    public delegate void UIShowLinkDialogEventHandler(object sender, UIShowLinkDialogEventArgs e);

    /// <summary>A view that shows and edits sequence definitions (the sequence editor and viewer).</summary>
    public interface IUISequenceDisplay : IUIUpdateDisplay
    {
        string CurrentSequence { get; set; }

        IParameterSet CurrentSequenceDefinition { get; }

        int CurrentChain { get; set; }

        IDataItem DialogSettingsDataItem { get; set; }

        DataView AppendFileName { get; set; }

        bool DefineLinkMode { get; set; }

        bool Modifications(BioAnnotationAction action);

        bool Links(BioAnnotationAction action);

        bool MassSubSequence();

        bool Digest(BioAnnotationAction action);

        bool Chains(BioAnnotationAction action);

        bool MatchRules();

        bool SequenceDescription();

        void FlushUserData();

        void Paste();

        void Cut();

        void Copy();

        event UISelectedSequenceDefintionChangedEventHandler ChangeSelectedSequenceDefintionEvent;

        event UIShowLinkDialogEventHandler ShowLinkDialogEvent;
    }

    /// <summary>A view that compares the sequence coverage of samples with a reference.</summary>
    public interface IUICompareSequenceDisplay
    {
    }

    /// <summary>A sequence view that draws its sequence as images for a report.</summary>
    public interface IPrintSequence
    {
        /// <summary>Writes the chain as pictures of the given number of lines each; returns their files.</summary>
        string[] GenerateEMF(string destinationFolder, int chainNum, int numOfSequenceLinePerEMF);
    }

    /// <summary>A parameter panel of a sequence dialog: it edits one chain position of one sequence definition.</summary>
    public interface IBioParamControl
    {
        bool AllowUserToEdit { get; set; }

        string Position { get; set; }

        int SelectedChain { get; set; }

        string SequenceKey { get; set; }
    }

    /// <summary>A sequence dialog: it hands the position it edits to each of its panels.</summary>
    public interface IBioDialog
    {
        bool AllowUserToEdit { get; set; }

        string Position { get; set; }

        int SelectedChain { get; set; }

        string SequenceKey { get; set; }
    }

    /// <summary>A page of the chemistry dictionary editor: it edits a copy of the dictionary.</summary>
    public interface IDDUIControl
    {
        /// <summary>The dictionary as it was and the copy being edited.</summary>
        void SetDataDictionary(IChemDataDictionary orginialDD, IChemDataDictionary currentDD);

        /// <summary>Puts the page's items back as they were.</summary>
        void RestoreDataDictionary();
    }
}
