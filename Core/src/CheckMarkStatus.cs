using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The check mark of a data item in the tree. The names callers use for the same state are one
    /// value.
    /// </summary>
    public enum CheckMarkStatus
    {
        /// <summary>The item carries no check mark.</summary>
        None = 0,
        none = None,
        NotCheckMarkable = None,
        Uncheckable = None,
        Disabled = None,
        TreeMarkNotAvailable = None,

        /// <summary>The item's check mark is clear.</summary>
        Unchecked,
        Clear = Unchecked,
        TreeNotMarked = Unchecked,

        /// <summary>The item's check mark is set.</summary>
        Checked,
        CheckMark = Checked,
        CheckedState = Checked,
        CheckedSolid = Checked,
        UserCheckedMarked = Checked,
        TreeMarked = Checked,
        MarkedForExport = Checked,

        /// <summary>The item is not exhibited (the user's Hide sets it: the panes drop the item).</summary>
        NoChange,
        UserCheckedUnMarked = NoChange,

        /// <summary>A simple check mark: the item shows.</summary>
        Simple,
        Show = Simple,

        /// <summary>An extended check mark: the item and its subtree are suppressed.</summary>
        Extended,
        Hide = Extended,
        HIDE = Extended,

        Invisible,
        Unknown,
        Tentative,
        CheckedIfAnyChilrenAreChecked
    }
}
