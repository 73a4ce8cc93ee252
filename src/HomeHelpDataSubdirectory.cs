/*
 * Help tree nodes: a base class with title, text, their language ids and a country id; a main
 * directory that owns an ordered list of sub directories; and a sub directory leaf. The main
 * directory's editing methods change its live list in place, GetDirectoryData and GetList hand out
 * that live data, and Clone and SetData make deep copies.
 */
using UnityEngine;
using System.Collections.Generic;   // List<T>を使用するため
using System;   // Enumを使用するため

[System.Serializable]
public class HelpDirectoryBase
{
	public enum CountryId
	{
		All = 0,
		JP = 1,
		Global = 2,
	}

	/// <summary>
	/// Plain int defaulting to 0, which matches CountryId.All.
	/// </summary>
	public int		m_countryId;

	// ディレクトリの名前
	public string m_title				=	"NoTitle";
	public string m_titleLangId			=   "NoTitle";
	public string Title
	{
		get { return m_title; }
		set { m_title = value; }
	}
	public string TitleLangId
	{
		get { return m_titleLangId; }
		set { m_titleLangId = value; }
	}

	
	// 自分のテキスト
	public string m_text				=	"NoText";
	public string m_textLangId			=	"NoText";
	public string Text
	{
		get { return m_text; }
		set { m_text = value; }
	}
	public string LangId
	{
		get { return m_textLangId; }
		set { m_textLangId = value; }
	}
	
	public HelpDirectoryBase()
	{
		m_title				=	"NoTitle";
		m_titleLangId		=   "NoTitle";
		m_text				=	"NoText";
		m_textLangId		=	"NoText";
        m_countryId         = 0;
	}
}

// HelpMainDirectoryのクラス
[System.Serializable]
public class HelpMainDirectory : HelpDirectoryBase
{
	// Sub用ディレクトリデータ
	public	List< HelpSubDirectory >		m_subDirectory;
    public	bool							m_isHelpText;
	/// <summary>
	/// New main directories start with isSub true and isText false.
	/// </summary>
	public	bool							m_isSub				=			true;

	public bool isSub
	{
		get { return m_isSub; }
		set { m_isSub = value; }
	}
	public bool isText
	{
		get { return m_isHelpText; }
		set { m_isHelpText = value; }
	}


	public HelpMainDirectory()
	{
		m_subDirectory = new List<HelpSubDirectory>();
	}



	//====================================================================================
	//	エディタ専用
	//	挿入、追加、移動
	//====================================================================================
	
	public void AddDirectory()
	{
		m_subDirectory.Add(new HelpSubDirectory());
	}

	// 指定位置にsubDirectoryを追加する。
	public void AddDirectory( int insertIndex )
	{
		m_subDirectory.Insert(insertIndex, new HelpSubDirectory());
	}
	
	/// <summary>
	/// Adds the directory. データを作って渡すパターン
	/// </summary>
	/// <param name='item'>
	/// Item.
	/// </param>
	public void AddDirectory(HelpSubDirectory item)
	{
		m_subDirectory.Add(item);
	}


	public void CopyDirectory( int index, bool isInsertEnd )
	{
		HelpSubDirectory data = new HelpSubDirectory();
		// The copy keeps only Title, with " (Clone)" added, and Text.
		data.Title		=	m_subDirectory[index].Title + " (Clone)";
		data.Text		=	m_subDirectory[index].Text;

		if( isInsertEnd )
		{
			m_subDirectory.Add(data);
		}
		else
		{
			// Inserted at index, so the copy lands before the original.
			m_subDirectory.Insert(index,data);
		}
	}

	public void DeleteDirectory( int index )
	{
		m_subDirectory.RemoveAt(index);
	}
	
	public void ClearDirectory()
	{
		m_subDirectory.Clear();
	}


	/// <summary>
	/// Moves the directory.
	/// </summary>
	/// <param name='isNext'>
	/// もともと"true"は下に行こうとした場合で、"false"は上に行こうとした場合の入力
	/// </param>
	/// <param name='moveTargetIndex'>
	/// Move target index.
	/// </param>
	public void MoveDirectory( bool isNext, int moveTargetIndex )
	{
		// isNext true targets the next index and false the previous one; the overload below does
		// the move.
		MoveDirectory( 
			( isNext == false ) ? moveTargetIndex - 1 : moveTargetIndex + 1, 
			moveTargetIndex );
	}

	public void MoveDirectory( int insertIndex, int moveTargetIndex )
	{
		// Clamped to 0..Count-1 because removal shortens the list by one, so Count-1 is then the
		// end. With A, B, C, moving B down inserts at 2 and gives A, C, B; moving A up clamps -1
		// to 0 and leaves the order unchanged.
		insertIndex = Mathf.Clamp( insertIndex, 0, m_subDirectory.Count - 1 );
		
		HelpSubDirectory subDirectory = ( m_subDirectory[ moveTargetIndex ] );
		m_subDirectory.RemoveAt( moveTargetIndex );
		m_subDirectory.Insert( insertIndex, subDirectory );
		return;
	}

	public HelpSubDirectory GetDirectoryData(int index)
	{
		// Returns the stored object, not a copy, so edits change the tree directly; GetList
		// likewise returns the live list.
		return m_subDirectory[index];
	}

	public void SetHelpSubDirectory(int index, HelpSubDirectory item)
	{
		m_subDirectory[index] = item;
	}

	public int DirectoryLength
	{
		get
		{
			return m_subDirectory.Count;
		}
	}
	
	public List< HelpSubDirectory > GetList()
	{
		return m_subDirectory;
	}


	/// <summary>
	/// Sets the list.
	/// </summary>
	/// <param name='list'>
	/// Deep Copyになるので、入力元は破棄していいです
	/// </param>
    public void SetList( List< HelpSubDirectory > list )
	{
		// Builds new entries carrying only Title and Text, so the source list can be discarded;
		// the entries' language ids and country id stay at their defaults.
		m_subDirectory	=	new List< HelpSubDirectory >();
		foreach( HelpSubDirectory help in list )
		{
			m_subDirectory.Add( new HelpSubDirectory() );

			HelpSubDirectory data = m_subDirectory[  m_subDirectory.Count - 1 ];
			data.Title 	= help.Title;
			data.Text		=	help.Text;

			m_subDirectory[  m_subDirectory.Count - 1 ] = data;
		}
	}

	// deep copy method.
	public HelpMainDirectory Clone()
	{
		// MemberwiseClone copies the strings, flags and country id but would share the list, so
		// the list is rebuilt from sub clones.
		HelpMainDirectory clone			= (HelpMainDirectory)this.MemberwiseClone();
		clone.m_subDirectory	=	new List<HelpSubDirectory>();

		foreach( HelpSubDirectory mSubDirectory in this.m_subDirectory )
		{
			clone.m_subDirectory.Add( mSubDirectory.Clone() );
		}

		return clone;
	}

	public void SetData( HelpMainDirectory data )
	{
		// Copies title, flags, text and a deep copy of the sub list; the language ids and country
		// id keep their current values.
		this.Title			=		data.Title;
		this.isSub			=		data.isSub;
		this.isText			=		data.isText;
		this.Text			=		data.Text;
		this.m_subDirectory	=		new List<HelpSubDirectory>();
		foreach( HelpSubDirectory mSubDirectory in data.m_subDirectory )
		{
			this.m_subDirectory.Add( mSubDirectory.Clone() );
		}
	}
}

// HelpSubDirectoryのクラス
[System.Serializable]
public class HelpSubDirectory : HelpDirectoryBase
{
	public HelpSubDirectory()
	{

	}

	// shallow copy methode.
	public HelpSubDirectory Clone()
	{
		// Fields are only strings and an int, so this shallow copy is independent of the source.
		HelpSubDirectory clone			= (HelpSubDirectory)this.MemberwiseClone();
		
		return clone;
	}

	public void SetData( HelpSubDirectory data )
	{
		this.Title   = data.Title;
		this.Text    = data.Text;
	}
}
