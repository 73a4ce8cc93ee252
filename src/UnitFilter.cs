/*
 * Holds unit-list filter criteria and tests units against them. Attribute, rarity and blazing
 * choices arrive as bool arrays and are packed into int bit masks. Types are kept as a 22-entry
 * bool array. IsMeets passes a unit only if its attribute bit, its rarity bit and at least one of
 * its types are all enabled. The list-item and friend overloads first resolve to a Unit. The ==
 * operator compares two filters by value.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Linq;

public class UnitFilter
{
    private int attrs; 
    private int rares;
    /// <summary>
    /// All types start enabled. attrs and rares start at 0, so no unit passes the attribute check
    /// until SetAttributes is called.
    /// </summary>
    private bool[] types = Enumerable.Repeat<bool>(true, 22).ToArray();
    private int blazing;
    public UnitFilter()
    {
        attrs = 0;
        rares = 0;
        blazing = 0;
    }

    /// <summary>
    /// Bit i is set when element i is true, e.g. {true, false, true} gives 0b101 = 5.
    /// </summary>
    private int ConvertToFlag(bool[] args)
    {
        int retVal = 0;
        for (int i = 0; i < args.Length; ++i)
        {
            if (args[i])
            {
                retVal |= (1 << i);
            }
        }
        return retVal;
    }

    public void SetAttributes(bool[] _attributes)
    {
        attrs = ConvertToFlag(_attributes);
    }

    public void SetRares(bool[] _rares)
    {
        rares = ConvertToFlag(_rares);
    }

    public void SetTypes(bool[] _types)
    {
        // Copies into the existing array. Input longer than 22 throws, and shorter input leaves
        // the remaining entries unchanged.
        _types.CopyTo(this.types, 0);
    }
    public void SetBlazing(bool[] _blazing)
    {
        blazing = ConvertToFlag(_blazing);
    }

    /// フィルタ条件にマッチしているか
    public bool IsMeets(Unit _unit)
    {
        bool isMeets = true;
        // attr is 1-based: attr 3 tests bit 2 (value 4).
        isMeets = isMeets && (0 != ((1 << (_unit.attr - 1)) & attrs));
        // Rarities 1 to 6 map to bits 0 to 5. The blazing mask replaces rares when the unit has
        // IsDegMixEnabled set.
        if (_unit.rare <= 6)
        {
            isMeets =
                isMeets &&
                    (0 != ((1 << (_unit.rare - 1)) & (_unit.IsDegMixEnabled ? blazing : rares)));
        }
        else
        {
            // Rarity 90 or above tests bit 6 (0x40), which is the seventh array entry. Rarities 7
            // to 89 never pass.
            isMeets =
                isMeets && (_unit.rare >= 90 && (0 != (0x40 & (_unit.IsDegMixEnabled ? blazing : rares))));
        }

        bool isMeetsType = false;
        for (int index = 0; index < _unit.charaTypes.Length; ++index)
        {
            // A 0 ends the type list except at index 0, so a first type of 0 is still checked
            // against types[0].
            if (_unit.charaTypes[index] == 0 && index > 0)
            {
                break;
            }
            isMeetsType |= types[_unit.charaTypes[index]];
        }
        isMeets = isMeets && isMeetsType;

        return isMeets;
    }

    public bool IsMeets(InfiniteScrollItemUnitList.UnitListData _unit)
    {
        return IsMeets(_unit.unit);
    }

    public bool IsMeets(InfiniteScrollFriendListItem.Friend _friend)
    {
        Unit unit = SingleObject<ExternalData>.instance.GetUnit(_friend.friendData.chara_id, GameConfig.BattleMode.Normal);
        return IsMeets(unit);
    }

    public static bool operator ==(UnitFilter luf, UnitFilter ruf)
    {
        if (System.Object.ReferenceEquals(luf, ruf))
        {
            return true;
        }
        if (((object)luf == null) || ((object)ruf == null))
        {
            return false;
        }

        if (luf.attrs == ruf.attrs
            && luf.rares == ruf.rares
            && luf.blazing == ruf.blazing
            && isTypes(luf.types, ruf.types)
            )
        {
            return true;
        }
        return false;
    }

    public static bool isTypes(bool[] luf, bool[] ruf)
    {
        if (luf.Length != ruf.Length)
        {
            return false;
        }
        for (int i = 0; i < luf.Length; ++i)
        {
            if (luf[i] != ruf[i])
                return false;
        }
        return true;
    }

    public static bool operator !=(UnitFilter luf, UnitFilter ruf)
    {
        return !(luf == ruf);
    }
    /// <summary>
    /// Equals and GetHashCode use the base object behaviour. Value comparison comes only from ==
    /// and !=.
    /// </summary>
    public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
