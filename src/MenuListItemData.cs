/*
 * Describes one menu list entry with its id, sort number, region type, translation id and icon
 * name, plus a comparer for ordering entries.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// メニューリストアイテムのパラメータ
/// </summary>
[System.Serializable]
public class MenuListItemData
{
 /// <summary>
 /// ROMメニュー種別
 /// </summary>
 public enum RomType
 {
  All,
  JapanOnly,
  GlobalOnly,
 }

 /// <summary>
 /// ソート
 /// </summary>
 public class Comparer : IComparer<MenuListItemData>
 {
  public Comparer()
  {
  }

  /// <summary>
  /// Sorts by sortNo ascending and breaks ties by menuId; for example, with equal sortNo and menuId
  /// 2 and 7 this returns -5, so the first entry sorts earlier.
  /// </summary>
  public int Compare(MenuListItemData a, MenuListItemData b)
  {
   if (a.sortNo == b.sortNo)
   {
    return a.menuId - b.menuId;
   }

   return a.sortNo - b.sortNo;
  }
 }

 public int menuId;
 public RomType romType;
 public string langId;
 public string iconName;
 public int sortNo;

 public MenuListItemData()
 {
  this.menuId = 0;
  this.romType = RomType.All;
  this.langId = null;
  this.iconName = null;
  this.sortNo = 0;
 }

 /// <summary>
 /// The argument order puts sortNo second, before romType.
 /// </summary>
 public MenuListItemData(int _menuId, int _sortNo, RomType _romType, string _langId, string _iconName)
 {
  this.menuId = _menuId;
  this.sortNo = _sortNo;
  this.romType = _romType;
  this.langId = _langId;
  this.iconName = _iconName;
 }
}
