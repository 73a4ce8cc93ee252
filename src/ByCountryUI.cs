/*
 * On each enable, shows or hides this object by a per-region flag picked by the running ROM ID.
 */
using UnityEngine;
using System;

public class ByCountryUI : MonoBehaviour {
    public enum Country
    {
		Japan,
		NorthAmerica,
		Eupope,
        Beta,
        Max
    }

    [SerializeField]
    UIGrid sort;

	/// <summary>
	/// Ordered like the Country enum, so the position of a ROM ID here is the index into
	/// countryCode.
	/// </summary>
	public static readonly int[] CountryRomId = new int[]{
		SystemConfig.ROM_ID_JAPAN,
		SystemConfig.ROM_ID_NORTHAMERICA,
		SystemConfig.ROM_ID_EUROPE,
		SystemConfig.ROM_ID_OPEN_BETA,
	};

    [SerializeField]
    bool[] countryCode = new bool[(int)Country.Max];

    void OnEnable()
    {
        if (countryCode == null)
        {
            return;
        }

        int romId = SystemConfig.getRomId;
        int index = Array.IndexOf(CountryRomId, romId);
        // An unknown ROM ID leaves the active state unchanged.
        if(index == -1)
        {
            return;
        }

        SetActive(countryCode[index]);

        // When hidden, the assigned grid is told to reposition its items.
        if (!countryCode[index] && sort != null)
        {
            sort.repositionNow = true;
        }
    }

    void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
