using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game: connects the shared SQLite manager to the save copy of guan.sqlite, marks the
/// first launch and opens the title screen.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public UIManager UIManager;

    void Awake()
    {
        Instance = this;
        UIManager = new UIManager();
    }

    void Start()
    {
        string db = Application.persistentDataPath + "/guan.sqlite";
        //首次运行时复制数据库
        if (!File.Exists(db))
        {
            File.Copy(Application.dataPath + "/assets/guan.sqlite", db);
        }
        SimpleSingleton<SQLiteMgr>.instance.SQLConnect("URI=file:" + db);
        //首次启动
        if (PlayerPrefs.GetString("初始化") == string.Empty)
        {
            PlayerPrefs.SetString("初始化", "1");
        }
        UIManager.OpenUI("Cover");
    }
}
