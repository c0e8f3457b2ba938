/*
 * Asset holding flag sprites, looked up by matching a country code against each sprite's name
 * without regard to case.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "CountryFlags", menuName = "Zendator/Create CountryFlags", order = 1)]
public class CountryFlags : ScriptableObject
{
    public Sprite[] countryFlags;

    public Sprite GetFlagForCountryCode(string isoCountryCode)
    {
        if (string.IsNullOrEmpty(isoCountryCode)) return null;
        isoCountryCode = isoCountryCode.ToLower();
        foreach (Sprite flag in countryFlags)
        {
            // The first matching sprite wins; null comes back for a null or empty code or when
            // none matches.
            if (flag.name.ToLower() == isoCountryCode) return flag;
        }
        return null;
    }
}
