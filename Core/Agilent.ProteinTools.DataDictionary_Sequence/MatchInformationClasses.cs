namespace Agilent.ProteinTools.DataDictionary_Sequence 
{
    /// <summary>
    /// Chooses whether matching uses average or monoisotopic masses. Members that callers spell
    /// several ways are members of the same value.
    /// </summary>
    public enum E_MASSTYPE 
	{
		ITEM_AVERAGE,
		ITEM_MONO,
		Monoisotopic = ITEM_MONO,
	};

    public enum E_POLARITY 
	{
		POS_POLARITY,
		NEG_POLARITY,
	};

    /// <summary>
    /// Chain letters A to O map to indexes 0 to 14 in declaration order, so reordering these
    /// changes stored index values.
    /// </summary>
    public enum E_SEQUENCE_CHAIN_INDEXS 
	{
		A,
		B,
		C,
		D,
		E,
		F,
		G,
		H,
		I,
		J,
		K,
		L,
		M,
		N,
		O,
	};
}
