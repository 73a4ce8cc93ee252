/*
 * A price plus a list of rare and number records, with a Clone whose record list is independent of
 * the source.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ExLimitMaterialTable {

	// 値段
	public int price = 64;
	
	// Recordテーブル
	public List<Record> table = new List<Record>();

    public ExLimitMaterialTable(){}
	
	// 新規インスタンスにコピーしてあげる
	public ExLimitMaterialTable Clone () {
        // MemberwiseClone copies price but would share the list, so the table is replaced with
        // fresh Record copies.
        ExLimitMaterialTable clone = (ExLimitMaterialTable)this.MemberwiseClone();
        clone.table = new List<Record>();
        for ( int i = 0; i < table.Count; ++i )
        {
            // Each Record goes through the copy constructor, which copies rare and number.
            clone.table.Add( new Record( table[i] ) );
        }
        return clone;
	}

	// １つのRecordテーブル
[System.Serializable]
	public class Record
	{
		public int rare;
		public int number;

		public Record(){}
		
		// copy constructor
		public Record( Record copy )
		{
			this.rare = copy.rare;
			this.number = copy.number;
		}
	}
}
