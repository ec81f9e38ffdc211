/*
 * Keeps progress and settings in one shared static GameParam. loadData replaces that object with
 * the values stored in PlayerPrefs, falling back to GameParam's own defaults for any key not yet
 * saved. writeData stores the five saved fields back and flushes them. The language field is never
 * stored: each newly built GameParam picks it afresh from Application.systemLanguage.
 */
using UnityEngine;

/// <summary>
/// Keeps the player's progress and settings in PlayerPrefs, so they outlive the program.
/// </summary>
public class GameDataManager
{
    public static readonly GameDataManager Instance = new GameDataManager();
    public static GameParam gameParam = new GameParam();

    public void loadData()
    {
        gameParam = new GameParam();
        gameParam.curSelect = PlayerPrefs.GetInt("curSelect", gameParam.curSelect);
        gameParam.bestLevel = PlayerPrefs.GetInt("bestLevel", gameParam.bestLevel);
        // Booleans are kept as 1 or 0. A key that is absent reads as 1, so all three flags start
        // true, as the field defaults do.
        gameParam.isShowAds = PlayerPrefs.GetInt("isShowAds", 1) == 1;
        gameParam.isFirst = PlayerPrefs.GetInt("isFirst", 1) == 1;
        gameParam.isSound = PlayerPrefs.GetInt("isSound", 1) == 1;
    }

    public void writeData()
    {
        PlayerPrefs.SetInt("curSelect", gameParam.curSelect);
        PlayerPrefs.SetInt("bestLevel", gameParam.bestLevel);
        PlayerPrefs.SetInt("isShowAds", gameParam.isShowAds ? 1 : 0);
        PlayerPrefs.SetInt("isFirst", gameParam.isFirst ? 1 : 0);
        PlayerPrefs.SetInt("isSound", gameParam.isSound ? 1 : 0);
        PlayerPrefs.Save();
    }

    public class GameParam
    {
        // Levels count from 1.
        public int curSelect = 1;
        public int bestLevel;
        public bool isShowAds = true;
        public bool isFirst = true;
        public bool isSound = true;
        public string language = Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional ? "CN" : "EN";
    }
}
