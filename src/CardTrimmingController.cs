/*
 * Supplies per-card crop settings. CardTrimmingController asks CardTrimmingList for the
 * DataCardTrimmingList whose id matches, then picks its home or gasha DataCardTrimming. Each
 * DataCardTrimming turns its stored Rect and percent scale into a Vector3 offset and a Vector3
 * scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardTrimmingController{

	public CardTrimmingList trimmingList = new CardTrimmingList();

	public CardTrimmingController(){
	}

	public DataCardTrimming GetParam(uint id, TrimmingCardType type){

		DataCardTrimmingList dataTrimming = trimmingList.Get((int)id);

		// Only HomeTop and Gasha have cases; any other TrimmingCardType falls through to the home
		// settings.
		switch(type){

		case TrimmingCardType.HomeTop:
			return dataTrimming.home;
		case TrimmingCardType.Gasha:
			return dataTrimming.gasha;

		}

		return dataTrimming.home;
	}



}

[System.Serializable]
public class DataCardTrimming{
	public Rect rect;
	public int scale;

	public DataCardTrimming(){
	}

	public DataCardTrimming( Rect rect, int scale ){
		this.rect  = rect;
		this.scale = scale;
	}

	public Vector3 GetPosition(){
		// x is negated and y is kept, so the gasha default Rect(-150, -32, ...) gives (150, -32,
		// 0).
		return new Vector3( -rect.x, rect.y ,0);
	}

	public Vector3 GetScalef(){
		// scale is a percentage: 130 gives 1.3 on x and y, while z stays 1.
		float rate = scale / 100.0f;

		return new Vector3(rate, rate, 1.0f);
	}
}

[System.Serializable]
public class DataCardHomeTopTrimming : DataCardTrimming{

	public DataCardHomeTopTrimming() : base( new Rect( 0,0, 750, 1134), 130 ){

	}

}

[System.Serializable]
public class DataCardGashaTrimming : DataCardTrimming{
	
	public DataCardGashaTrimming() : base( new Rect(  -150,-32, 750, 1134), 100 ){
		
	}
	
}

[System.Serializable]
public class DataCardDetailTrimming : DataCardTrimming{
	
	public DataCardDetailTrimming() : base( new Rect( 0,92, 750, 1134), 95 ){
		
	}
	
}


[System.Serializable]
public class DataCardTrimmingList{
	public int id = -1;
	public DataCardHomeTopTrimming home = new DataCardHomeTopTrimming();
	public DataCardGashaTrimming gasha = new DataCardGashaTrimming();

	
	public DataCardTrimmingList(){
	}

	public DataCardTrimmingList(Unit unit ){
		id = (int)unit.id;
	}
}



[System.Serializable]
public class CardTrimmingList{
	public List<DataCardTrimmingList> trimmingDatas  = new List<DataCardTrimmingList>();
	public DataCardTrimmingList defaultData = new DataCardTrimmingList();

	public CardTrimmingList(){
	}

	public DataCardTrimmingList Get(int seqId){
		// Linear search in which the first entry with a duplicate id wins. An unknown id yields
		// defaultData, so a miss never returns null.
		DataCardTrimmingList found = trimmingDatas.Find( (DataCardTrimmingList data)=>{ return data.id == seqId; }  );
		if( found == null ){
			return defaultData;
		}
		return found;
	}
}
