/*
 * ScriptableObject asset that maps names to banner sprites by case-insensitive lookup.
 */
using UnityEngine;

namespace Selbetia.Data
{
    [CreateAssetMenu(fileName="Banner", menuName="Data/Banner", order=1)]
    public class NameBannerTable : ScriptableObject
    {
        public NameBannerData[] Data;

        public Sprite GetBanner(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            for (int i = 0; i < Data.Length; i++)
            {
                // If no earlier entry matches, the last entry is the fallback: an unknown name
                // gets Data[Data.Length-1].BannerBG.
                if (name.ToLower() == Data[i].Name.ToLower() || i == Data.Length-1)
                {
                    return Data[i].BannerBG;
                }
            }
            // Reached only when Data is empty, since otherwise the last index always returns.
            return null;
        }
    }

    [System.Serializable]
    public class NameBannerData
    {
        public string Name;
        public Sprite BannerBG;
    }
}
