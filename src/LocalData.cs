/*
 * Lazily created holder for two boolean flags kept in PlayerPrefs as 1 or 0.
 */
using UnityEngine;
public class LocalData
{
    public static LocalData instance
    {
        get
        {
            // Built on first access with no lock, so every caller shares this one object.
            if (_instance == null)
            {
                _instance = new LocalData();
            }
            return _instance;
        }
    }

    public bool IsFirstLaunch
    {
        get
        {
            // An absent key counts as a first launch. Once a value is stored, only 1 reads as
            // true.
            if (!PlayerPrefs.HasKey("IsFirstLaunch"))
            {
                return true;
            }
            else
            {
                int ans = PlayerPrefs.GetInt("IsFirstLaunch");
                if (ans == 1)
                {
                    return true;
                }
                return false;
            }
        }
        set
        {
            PlayerPrefs.SetInt("IsFirstLaunch", value ? 1 : 0);
        }
    }

    public bool isDownloadAsset
    {
        get
        {
            // Unlike IsFirstLaunch, an absent key reads as false here, so nothing counts as
            // downloaded until the flag is set.
            if (!PlayerPrefs.HasKey("IsDownloadAsset"))
            {
                return false;
            }
            else
            {
                int ans = PlayerPrefs.GetInt("IsDownloadAsset");
                if (ans == 1)
                {
                    return true;
                }
                return false;
            }
        }
        set
        {
            PlayerPrefs.SetInt("IsDownloadAsset", value ? 1 : 0);
        }
    }

    private static LocalData _instance;
}
