/*
 * A serializable wrapper for the help tree's main directories with a deep Clone, and a holder that
 * creates the HomeHelpData2 asset the first time data is set.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HelpDirectoryWrapper2
{
	public List< HelpMainDirectory >  m_mainDirectory		=		new List< HelpMainDirectory >();
	
	public HelpDirectoryWrapper2()
	{
	}
	
	// deep copy method.
	public HelpDirectoryWrapper2 Clone()
	{
		HelpDirectoryWrapper2 clone			= (HelpDirectoryWrapper2)this.MemberwiseClone();
		clone.m_mainDirectory	=	new List< HelpMainDirectory >();
		
		foreach( HelpMainDirectory cMainDirectory in this.m_mainDirectory )
		{
			// Each main directory clones its own sub list, so the whole tree is copied.
			clone.m_mainDirectory.Add( cMainDirectory.Clone() );
		}
		
		return clone;
	}
	
}

[System.Serializable]
public class HomeHelpDataWrapper
{
	private HomeHelpData2		m_helpData2;

	public HomeHelpDataWrapper()
	{
	}

	private void CreateInstance2()
	{
		m_helpData2	=	ScriptableObject.CreateInstance< HomeHelpData2 >();
	}

	public void SetHelpData2( HelpDirectoryWrapper2 data )
	{
		if( m_helpData2 == null )
		{
			CreateInstance2();
		}

		// Stores the given wrapper itself, not a copy; GetHelpData2 stays null until this has run
		// once.
		m_helpData2.m_wrapperData	=	data;
	}

	public HomeHelpData2 GetHelpData2
	{
		get { return m_helpData2; }
	}
}
