/*
 * Holds serializable gem records, each with an ID, icon ID and name language ID, and a list that
 * stores them and finds one by ID. The list also supplies the file name and relative path of its
 * binary data.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GemLimitedData : IGemLimitedData
{
	//---------------------------------------------------------------------
	// フィールド
	//---------------------------------------------------------------------
	public uint    id;                  //!< ID
	public uint    iconId;              //!< 宝石アイコン ID
	/// <summary>
	/// Defaults to an underscore when a record sets no name.
	/// </summary>
	public string  nameLangId = "_";    //!< 名称言語 ID

	//---------------------------------------------------------------------
	// メソッド
	//---------------------------------------------------------------------
	public GemLimitedData() {
	}
	
	public GemLimitedData(uint seqid)
	{
		id = seqid;
	}
	
	public string GetNameLangId()
	{
		return nameLangId;
	}
	public uint GetIconId()
	{
		return iconId;
	}
}

[Serializable]
public class GemLimitedList
{
	//---------------------------------------------------------------------
	// フィールド
	//---------------------------------------------------------------------
	public List<GemLimitedData> tables = new List<GemLimitedData>();
	
	//---------------------------------------------------------------------
	// メソッド
	//---------------------------------------------------------------------
	public GemLimitedData Find( int seqid )
	{
		// The int and uint are compared after both widen to long, so a negative seqid matches
		// nothing; returns null when no record matches and the first one when IDs repeat.
		return tables.Find( tbl => tbl.id == seqid );
	}

	public static string GetBinName()
	{
		return "GemLimitedList.bytes";
	}
	public static string GetBinPath()
	{
		// Yields IDList/GemLimitedList.bytes.
		return "IDList/"+GetBinName();
	}
}
