/*
 * ScriptableObject holding the home help tree of main directories, with static path helpers and
 * methods to add, copy and read entries. Reads through GetData and GetList return deep clones,
 * while the add methods store into the live list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HomeHelpData2 : ScriptableObject
{
	public HelpDirectoryWrapper2		m_wrapperData;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public HomeHelpData2()
	{
		// Runs when the object is created, for example through ScriptableObject.CreateInstance,
		// and gives it an empty wrapper.
		m_wrapperData	=	new HelpDirectoryWrapper2();
	}

	// ダウンロードデータのディレクトリ
	public static string GetDir()
	{
		return		 "Data/Help/";
	}

	// アセットのディレクトリ
	public static string GetAssetDir()
	{
		return "Assets/Resources/Data/Help/";
	}


	// バイナリのディレクトリ
	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/StringBin/";
	}

	public static string GetLocalTextureDir()
	{
		return "Assets/SourceResources/HelpTextures/";
	}

	public static string GetTextureDir()
	{
		// Returned with its {0} placeholder unfilled.
		return "Assets/ImportAssets/CommonTextures/{0}/download/";
	}


	public static string GetAssetName()
	{
		return "HomeHelpData2";	
	}

	public static string GetAssetPath()
	{
		return GetAssetDir() + GetAssetName();	
	}

	public static string GetBinName()
	{
		return "StringBin/" + GetAssetName();
	}

	public static string GetTextFileName()
	{
		return "HelpData2";
	}

	/////////////////////////////////////

	public void AddDirectory()
	{
		m_wrapperData.m_mainDirectory.Add(new HelpMainDirectory());
	}

	// 指定位置にmainDirectoryを追加する。
	public void AddDirectory( int insertIndex )
	{
		// List.Insert throws when insertIndex is negative or above the count.
		m_wrapperData.m_mainDirectory.Insert(insertIndex, new HelpMainDirectory());
	}

	/// <summary>
	/// Adds the directory. データを作って渡すパターン
	/// </summary>
	/// <param name='item'>
	/// Item.
	/// </param>
	public void AddDirectory(HelpMainDirectory item)
	{
		m_wrapperData.m_mainDirectory.Add(item);
	}

	// MainDirectory
	public void CopyDirectory( int index, bool isInsertEnd )
	{
		HelpMainDirectory data = new HelpMainDirectory();
		// SetList copies only Title and Text of each sub entry, so the copy's sub entries keep
		// default language ids and country id.
		data.Title		=	m_wrapperData.m_mainDirectory[index].Title + " (Clone)";
		data.isSub		=	m_wrapperData.m_mainDirectory[index].isSub;
		data.isText		=	m_wrapperData.m_mainDirectory[index].isText;
		data.Text		=	m_wrapperData.m_mainDirectory[index].Text;
		
		data.SetList( m_wrapperData.m_mainDirectory[index].GetList() );
		
		if( isInsertEnd )
		{
			m_wrapperData.m_mainDirectory.Add(data);
		}
		else
		{
			// Inserting at index puts the copy before the original, which moves to index + 1.
			m_wrapperData.m_mainDirectory.Insert(index,data);
		}
	}

	// MainDirectory
	public HelpMainDirectory GetData( int index )
	{
		// Returns a deep clone, so editing it does not change the stored tree.
		return m_wrapperData.m_mainDirectory[ index ].Clone();
	}

	// MainDirectory
	public List< HelpMainDirectory > GetList()
	{
		List< HelpMainDirectory > helpDataList = new List< HelpMainDirectory >();
		
		foreach( HelpMainDirectory directory in m_wrapperData.m_mainDirectory )
		{
			helpDataList.Add( directory.Clone() );
		}
		
		return helpDataList;
	}

}
