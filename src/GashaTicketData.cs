/*
 * Holds gacha ticket master records: each GashaTicketData carries an id, an icon id and a text id
 * returned through the IGashaTicketData getters, and GashaTicketList keeps them in a list searched
 * by id, with its binary file placed under IDList/.
 */
using System;
using System.Collections.Generic;



/// @ingroup DataProcessing
/// @{

/// @ingroup MasterData
/// @{


    

[Serializable]
public class GashaTicketData: IGashaTicketData
{ 
	public int id;

	public int iconId;
	
	//テキスト
	public string nameLangId = "_";
	
	public GashaTicketData()
	{

	}

	public GashaTicketData( int seqid )
	{
		id = seqid;
	}

	/// <summary>
	/// テキストIDの取得（実装）.
	/// </summary>
	public string GetNameLangId()
	{
		return nameLangId;
	}

	/// <summary>
	/// アイコンIDの取得（実装）.
	/// </summary>
	public int GetIconId()
	{
		return iconId;
	}
}





[Serializable]
public class GashaTicketList
{
	public List<GashaTicketData> tables = new List<GashaTicketData>();


	public GashaTicketList()
	{
	}

	/// <summary>
	/// Linear search that returns the first entry whose id matches, or null if none does.
	/// </summary>
	public GashaTicketData Find( int seqid )
	{
		return tables.Find(tbl => tbl.id == seqid);
	}

	public static string GetBinName()
	{	return "GashaTicketList.bytes";	}
	public static string GetBinPath()
	{	return "IDList/"+GetBinName();	}


}
/// @} MasterData

/// @} DataProcessing
