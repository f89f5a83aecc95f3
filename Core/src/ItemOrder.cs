using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The order of two data items, as IDataItem.Order gives it for the item it is called on
    /// against its argument. The names callers use for the same answer are one value.
    /// </summary>
    public enum ItemOrder
    {
        /// <summary>The two items rank the same.</summary>
        Same = 0,
        Equal = Same,
        EqualTo = Same,
        Static = Same,
        None = Same,

        /// <summary>The item the call is made on comes first (a new item given as argument follows it).</summary>
        FirstArg,
        First = FirstArg,
        Before = FirstArg,
        NewItemFollows = FirstArg,

        /// <summary>The argument comes first (a new item given as argument precedes it).</summary>
        SecondArg,
        After = SecondArg,
        NewItemPrecedes = SecondArg,
        LowerFirstSpecific = SecondArg
    }
}
