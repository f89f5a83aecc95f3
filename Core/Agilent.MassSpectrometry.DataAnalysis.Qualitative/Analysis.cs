/*
 * Holds one open analysis: its file path and name, the ids of its nodes in the data tree, its
 * color settings and its result list. Changes to view spectrum ids, color and color cycle go
 * through methods that first record the prior state in an ActionItemCollection. RemapItemIds
 * rewrites every stored node id when items are renumbered.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
[Serializable()]
public class Analysis : IAnalysis, IAnalysisResults
{
	private int m_version;

	/// <summary>
	/// Fields marked NonSerialized are not saved. Runtime serialization does not run the
	/// constructor, so a deserialized instance has them as null or zero until they are set again.
	/// </summary>
	[NonSerialized()]
	protected string m_analysisFilePath;

	[NonSerialized()]
	protected string m_analysisName;
	[NonSerialized()]
	private string m_abbreviatedName;
	private int m_dataSourceId;
	private int m_userChromNodeId;
	private int m_compoundNodeId;
	private int m_compoundChromatogramNodeId;
	private int m_userSpectraId;
	private int m_backGroundSpectraCategoryId;
	private int m_resultSequenceCategoryId;
	private List<int> m_viewSpectrumIds = new List<int>();
	private bool m_saveColors;
	[NonSerialized()]
	private AppBusinessManager m_businessManager;

	[NonSerialized()]
	private LineCycle m_colorCycle;
	private ILineDefinition m_analysisColor;

	[NonSerialized()]
	private int m_openOrderIndex;

	[NonSerialized()]
	private IResultList m_ResultList;


	/// <summary>
	/// Unset node ids start as ViewBase.UnDeterminedItemId; the compound chromatogram node and the
	/// data source start as -1.
	/// </summary>
	public Analysis()
	{
		m_userChromNodeId = ViewBase.UnDeterminedItemId;
		m_compoundNodeId = ViewBase.UnDeterminedItemId;
		m_userSpectraId = ViewBase.UnDeterminedItemId;
		m_backGroundSpectraCategoryId = ViewBase.UnDeterminedItemId;
		m_resultSequenceCategoryId = ViewBase.UnDeterminedItemId;
		m_compoundChromatogramNodeId = -1;
		m_businessManager = null;
		m_colorCycle = new LineCycle();
		m_dataSourceId = -1;
		m_saveColors = false;
		m_analysisName = "";
		m_abbreviatedName = "";
		m_ResultList = new ResultList(true);
	}

	virtual internal bool IsImportedAnalysis()
	{
		return false;
	}


	#region Accessors

	public AppBusinessManager DataBusinessManager
	{
		get
		{
			return m_businessManager;
		}
		set
		{
			m_businessManager = value;
		}
	}

	internal int DataSourceID
	{
		get
		{
			return m_dataSourceId;
		}
		set
		{
			m_dataSourceId = value;
		}
	}

	/// <summary>
	/// UserChromId in the binary file for the current analysis
	/// Do not store ItemID, but instead store DataId
	/// </summary>
	internal int UserChromId
	{
		get
		{
			return m_userChromNodeId;
		}
		set
		{
			m_userChromNodeId = value;
		}
	}

	/// <summary>
	/// CompoundsNodeId in the binary file for the current analysis
	/// Do not store ItemID, but instead store DataId
	/// </summary>
	internal int CompoundsNodeId
	{
		get
		{
			return m_compoundNodeId;
		}
		set
		{
			m_compoundNodeId = value;
		}
	}

	internal int OpenOrder
	{
		get
		{
			return m_openOrderIndex;
		}
		set
		{
			m_openOrderIndex = value;
		}
	}

	internal int UserSpectraId
	{
		get
		{
			return m_userSpectraId;
		}
		set
		{
			m_userSpectraId = value;
		}
	}

	internal int BackgroundSpectraCategoryId
	{
		get
		{
			return m_backGroundSpectraCategoryId;
		}
		set
		{
			m_backGroundSpectraCategoryId = value;
		}
	}

	internal int ResultSequenceCategoryId
	{
		get
		{
			return m_resultSequenceCategoryId;
		}
		set
		{
			m_resultSequenceCategoryId = value;
		}
	}

	internal bool SaveColors
	{
		get
		{
			return m_saveColors;
		}
		set
		{
			m_saveColors = value;
		}
	}
	#endregion

	#region events

	/// <summary>
	/// Records the removal even when id was not in the list; List.Remove drops only the first
	/// matching entry.
	/// </summary>
	internal void RemoveViewSpectrumId(int id, ActionItemCollection actions)
	{
		m_viewSpectrumIds.Remove(id);
		actions.ChangedAnalysisViewIdRemoved(this, id);
	}
	/// <summary>
	/// Duplicate ids are allowed, and each addition is recorded as its own action.
	/// </summary>
	internal void AddViewSpectrumId(int id, ActionItemCollection actions)
	{
		m_viewSpectrumIds.Add(id);
		actions.ChangedAnalysisViewIdAdded(this, id);
	}

	#endregion

	#region acessors
	internal List<int> ViewSpectrumIds
	{
		get
		{
			return m_viewSpectrumIds;
		}
	}

	internal int CompoundChromatogramNodeId
	{
		get
		{
			return m_compoundChromatogramNodeId;
		}
		set
		{
			m_compoundChromatogramNodeId = value;
		}
	}
	#endregion

	/// <summary>
	/// If the name cannot be derived, Name is set to the full path before the exception is
	/// rethrown.
	/// </summary>
	internal virtual void SetFilePath(string filePath)
	{
		m_analysisFilePath = filePath;
		try
		{
			m_analysisName = BaseUtilities.GetAnalysisNameFromPath(m_analysisFilePath);
		}
		catch (Exception)
		{
			m_analysisName = m_analysisFilePath;
			throw;
		}
	}

	internal string AbbreviatedName
	{
		set
		{
			m_abbreviatedName = value;
		}
		get
		{
			return m_abbreviatedName;
		}
	}

	/// <summary>
	/// Replaces each stored id that appears as a key with its value, which must be a boxed int; ids
	/// missing from the map stay unchanged. For example, with {12: 40}, view ids [12, 13] become
	/// [40, 13]. A marker such as -1 is remapped only if the map has it as a key.
	/// </summary>
	internal void RemapItemIds(System.Collections.Hashtable oldToNewItemIds)
	{
		for (int i = 0; i < m_viewSpectrumIds.Count; i++)
		{
			if (oldToNewItemIds.ContainsKey(m_viewSpectrumIds[i]))
			{
				m_viewSpectrumIds[i] = (int)oldToNewItemIds[m_viewSpectrumIds[i]];
			}
		}
		if (oldToNewItemIds.ContainsKey(m_userChromNodeId))
		{
			m_userChromNodeId = (int)oldToNewItemIds[m_userChromNodeId];
		}
		if (oldToNewItemIds.ContainsKey(m_compoundNodeId))
		{
			m_compoundNodeId = (int)oldToNewItemIds[m_compoundNodeId];
		}
		if (oldToNewItemIds.ContainsKey(m_compoundChromatogramNodeId))
		{
			m_compoundChromatogramNodeId = (int)oldToNewItemIds[m_compoundChromatogramNodeId];
		}
		if (oldToNewItemIds.ContainsKey(m_backGroundSpectraCategoryId))
		{
			m_backGroundSpectraCategoryId = (int)oldToNewItemIds[m_backGroundSpectraCategoryId];
		}
		if (oldToNewItemIds.ContainsKey(m_resultSequenceCategoryId))
		{
			m_resultSequenceCategoryId = (int)oldToNewItemIds[m_resultSequenceCategoryId];
		}
		if (oldToNewItemIds.ContainsKey(m_userSpectraId))
		{
			m_userSpectraId = (int)oldToNewItemIds[m_userSpectraId];
		}
	}

	/// <summary>
	/// A null cycle throws before anything is recorded. Otherwise the current cycle is recorded
	/// first, so the action holds the value to restore.
	/// </summary>
	internal void SetColorCycle(LineCycle colorCycle, ActionItemCollection actions)
	{
		if (((object)colorCycle == null))
		{
			throw new System.ArgumentNullException("colorcycle is null");
		}
		actions.ChangedAnalysisColorCycle(this, m_colorCycle);
		m_colorCycle = colorCycle;
	}

	internal LineCycle ColorCycle
	{
		get
		{
			return m_colorCycle;
		}
	}

	internal ILineDefinition Color
	{
		get
		{
			return m_analysisColor;
		}
	}

	/// <summary>
	/// Null is accepted here, unlike in SetColorCycle. The first call records a null old color,
	/// since the constructor never sets one.
	/// </summary>
	internal void SetColor(ILineDefinition color, ActionItemCollection actions)
	{
		actions.ChangedAnalysisColor(this, m_analysisColor);
		m_analysisColor = color;
	}

	/// <summary>
	/// Needs DataBusinessManager to be set; it is null after construction and after
	/// deserialization.
	/// </summary>
	public IDataAccess DataAccess
	{
		get
		{
			return m_businessManager.DataAccessObject;
		}
	}

	public String FilePath
	{
		get
		{
			return m_analysisFilePath;
		}
	}

	public String Name
	{
		get
		{
			return m_analysisName;
		}
	}

	public IResultList ResultList
	{
		get
		{
			return m_ResultList;
		}
		set
		{
			m_ResultList = value;
		}
	}
}
}
