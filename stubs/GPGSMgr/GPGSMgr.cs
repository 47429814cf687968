// Stands in for the game's Google Play Games / TapTap wrapper: a local sign-in, achievements and leaderboards logged, a cloud save kept in a file, purchases handed to the billing stand-in.
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using CC;

public class GPGSMgr : MonoBehaviour
{
    public static GPGSMgr single;
    public static bool isLogin;
    public static string strUserID = string.Empty;

    static string strCloudPath => Path.Combine(Application.persistentDataPath, "cloud.dat");

    void Awake()
    {
        if (single != null)
        {
            Destroy(gameObject);
            return;
        }
        single = this;

        DontDestroyOnLoad(gameObject);
    }

    public static bool CheckUserID(string strID) => !string.IsNullOrEmpty(strID);

    public void InitializeGPGS()
    {
        strUserID = "local.player";
        isLogin = true;
    }

    public void SaveUserID() => GC.current.strAccountID = strUserID;

    public void CheckAchievement() => Debug.Log("GPGSMgr.CheckAchievement");
    public void CheckAchievement(QuestType eType, int nValue) => Debug.Log("GPGSMgr.CheckAchievement " + eType + " " + nValue);
    public void CheckAchievementMawang(MawangKey eMawang) => Debug.Log("GPGSMgr.CheckAchievementMawang " + eMawang);
    public void ReportLeaderBoard(MawangKey eMawang, ChallengeBattleKey eChallenge, int nDifficult, long uScore)
        => Debug.Log("GPGSMgr.ReportLeaderBoard " + eMawang + " " + eChallenge + " " + nDifficult + " " + uScore);
    public void ShowAchievement() => Debug.Log("GPGSMgr.ShowAchievement");
    public void ShowLeaderboard() => Debug.Log("GPGSMgr.ShowLeaderboard");

    public void CloudSave()
    {
        if (!GC.CheckCloudSaveTerms())
        {
            if (PopupCloudData.obj != null)
                PopupCloudData.obj.SetState(PopupCloudData.State.eCloudSaveFailed);
            return;
        }

        File.WriteAllBytes(strCloudPath, SaveManager.GetSaveData());
        CloudLoad();
    }

    public void CloudLoad() => SaveManager.GetLoadData(File.Exists(strCloudPath) ? File.ReadAllBytes(strCloudPath) : null);

    public void OnCloudLoadFailed(string strCode)
    {
        Debug.Log("GPGSMgr.OnCloudLoadFailed " + strCode);
        if (PopupCloudData.obj != null)
            PopupCloudData.obj.SetState(PopupCloudData.State.eCloudLoadFailed);
    }

    public void BuyProductID(string strName, string strGoogleID, string strID, int nPrice) => StoreController.current.InitiatePurchase(StoreController.current.products.WithID(strID));
}
