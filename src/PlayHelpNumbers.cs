/*
 * Pairs an integer key with a list of integers; the two-argument constructor starts that list with
 * a single value.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 再生時のヘルプデータです
/// </summary>
[System.Serializable]
public class PlayHelpNumbers
{
 public int key;
 public List<int> value;

 public PlayHelpNumbers()
 {
  this.key = 0;
  value = new List<int>();
 }

 public PlayHelpNumbers(int _key, int _value)
 {
  this.key = _key;
  value = new List<int>();
  value.Add(_value);
 }
}
