/*
 * Persistent TapTap hub for the entry screen. Awake sets up the SDK, stores the singleton and
 * keeps the object across scenes. Start wires the TapTap and guest login buttons and registers
 * achievement and moment callbacks. Both login paths start the game through the main camera's
 * EntranceScene when a profile or user is found, and show a failure tip otherwise. The rest opens
 * TapTap pages, caches achievement progress and polls moment notifications about once a minute.
 */
using System.Collections.Generic;
using TapTap.Achievement;
using TapTap.Bootstrap;
using TapTap.Login;
using TapTap.Moment;
using UnityEngine;
using UnityEngine.UI;
public class TapTapManager : MonoBehaviour
{
    private AchievementCallback AchievementCallbackInstance;
    private static TapTapManager instance;
    /// <summary>
    /// Set in Awake, so it is null until this object has woken; callers such as ModelBtn check it
    /// before use.
    /// </summary>
    public static TapTapManager Instance{get => instance;}

    public Button LoginBtn;
    public Button AnonymouslyBtn;

    private TDSUser tdsUser;
    public TDSUser TDSUser{get => tdsUser;}
    private Profile profile;
    public Profile Profile{get => profile;}
    public List<TapAchievementBean> LocalAchievementList = new List<TapAchievementBean>();
    public enum Achievements
    {
        ThousandDiamonds,//一千钻
        FirstGem,//初见宝石
        FirstTurTle,//初见乌龟
        FirstStone,//初见巨石
        Reborn,//新生
    }
    private static readonly Dictionary<Achievements, string> AchievementIDs = new Dictionary<Achievements, string>
    {
        {Achievements.ThousandDiamonds,"1000diamonds"},
        {Achievements.FirstGem,"firstgem"},
        {Achievements.FirstStone,"firststone"},
        {Achievements.FirstTurTle,"firstturtle"},
        {Achievements.Reborn,"reborn"},
    };
    /// <summary>
    /// Keyed by the id string reported in TapAchievementBean.id and filled by
    /// GetLocalAchievementList.
    /// </summary>
    private Dictionary<string, Achievement> AchievementData = new Dictionary<string, Achievement>();
    /// <summary>
    /// A struct, so an entry read from AchievementData is a copy and must be stored back after
    /// changes.
    /// </summary>
    private struct Achievement
    {
        public Achievements achievementId;
        public float stepPerParam;
        public bool isReached;
        public int step; // 当前步骤
        public int reachedStep;
    }
    private void Awake() {
        TapBootstrap.Init(new TapConfig.Builder()
                .ClientID("YOUR_CLIENT_ID") //客户端ID
                .ClientToken("YOUR_CLIENT_TOKEN") //客户端token
                .ServerURL("https://your-server.example") //LeanCloud的服务器地址
                .RegionType(RegionType.CN)
                .ConfigBuilder()
            );
        instance = this;
        // Without DontDestroyOnLoad the singleton, with its cached user and profile, would be lost
        // on a scene change.
        DontDestroyOnLoad(gameObject);
    }
    private void Start() {
        LoginBtn.onClick.AddListener(TapTapLogin);
        AnonymouslyBtn.onClick.AddListener(AnonymouslyLogin);
        AchievementCallbackInstance = new AchievementCallback();
        TapAchievement.RegisterCallback(AchievementCallbackInstance);
        // The moment callback only logs its code and message.
        TapMoment.SetCallback((code, msg) =>
        {
            Debug.Log(code + "---" + msg);
        });
    }
    /// <summary>
    /// Chooses the path by the saved isTapTapLogin flag in PlayerModel, not by the user fetched
    /// just before. A fresh login opens a TapTap web login and waits for it.
    /// </summary>
    public async void TapTapLogin()
    {
        tdsUser = await TDSUser.GetCurrent();
        if(DataTable.GetModel<PlayerModel>().isTapTapLogin == false)
        {
            Debug.Log("TapTap 当前未登录");
            // The finally block fetches the profile whatever the login outcome, so success is
            // judged by the profile alone.
            try
            {

                // 开始调用登录。
                // 注意该方法执行后会打开一个网页让用户进行登录。
                // 该方法是 "awaitable" 的，确认登录状态后会返回。
                tdsUser = await TDSUser.LoginWithTapTap();

                //登录成功后打印登录的用户名
                Debug.Log("login sucess:" + tdsUser.Username);
            }
            catch (System.NotImplementedException e)
            {
                Debug.Log("encounter exception message:" + e.Message);
            }
            catch (TapTap.Common.TapException exception)
            {
                //登录失败后打印相关信息。
                Debug.Log(string.Format(
                    "encounter exception{0} message:{1}",
                    exception.code,
                    exception.message
                ));
            }
            catch (System.Exception e)
            {
                // Only this general catch shows a tip; TapException and NotImplementedException
                // are just logged before the finally block runs.
                Debug.Log("encounter exception message:" + e.Message);
                TipsShow.Instance.ShowTips("Tap Tap 登录失败,请稍后重试", 0.8f);
            }
            finally
            {
                // 开始获取个人资料
                profile = await TapLogin.FetchProfile();

                // 打印用户名
                if (profile != null)
                {
                    TipsShow.Instance.ShowTips("Tap Tap 用户：" + profile.name + " 已登录", 0.8f);
                    // Saving the flag lets the next click take the shorter, profile-only branch
                    // below.
                    DataTable.GetModel<PlayerModel>().isTapTapLogin = true;
                    DataTable.SaveModel<PlayerModel>();
                    Camera.main.GetComponent<EntranceScene>().StartGame();
                }
                else
                {
                    TipsShow.Instance.ShowTips("Tap Tap 登录失败,请稍后重试", 0.8f);
                }
            }
        }
        else
        {
            // 开始获取个人资料
            profile = await TapLogin.FetchProfile();
            if (profile != null)
            {
                // This branch does not save PlayerModel, since the flag is already true.
                TipsShow.Instance.ShowTips("Tap Tap 用户：" + profile.name + " 已登录", 0.8f);
                Camera.main.GetComponent<EntranceScene>().StartGame();
            }
            else
            {
                // 登录已失效：下次点击重新登录
                DataTable.GetModel<PlayerModel>().isTapTapLogin = false;
                TipsShow.Instance.ShowTips("Tap Tap 登录失败,请稍后重试", 0.8f);
            }
        }
    }
    public async void AnonymouslyLogin()//游客账户
    {
        // Any existing current user, guest or not, counts as logged in and starts the game at
        // once.
        tdsUser = await TDSUser.GetCurrent();
        if (tdsUser == null)
        {
            try
            {
                // 开始进行匿名登录。
                TipsShow.Instance.ShowTips("正在登录游客账户", 0.8f);
                // The tip is shown before awaiting, so it appears while the guest login is still
                // pending.
                await TDSUser.LoginAnonymously();
            }
            catch (System.NotImplementedException e)
            {
                Debug.Log("encounter exception message:" + e.Message);
            }
            catch (System.Exception e)
            {
                Debug.Log(" " + e.Message);
            }
            finally
            {
                // Success is judged by querying the current user again, so an exception from
                // LoginAnonymously only ends up as the failure tip.
                tdsUser = await TDSUser.GetCurrent();
                if (tdsUser != null)
                {
                    TipsShow.Instance.ShowTips("登录成功！", 0.8f);
                    Camera.main.GetComponent<EntranceScene>().StartGame();
                }
                else
                {
                    TipsShow.Instance.ShowTips("登录失败,请稍后重试", 0.8f);
                }
            }
        }
        else 
        {
            TipsShow.Instance.ShowTips("已登录", 0.8f);
            Camera.main.GetComponent<EntranceScene>().StartGame();
        }
    }
    /// <summary>
    /// Only logs the login state; it is static and needs no instance.
    /// </summary>
    public static async void IsLogin()
    {
        try
        {
            // 判断匿名账户是否已经登录，上一步中我们调用 TapTapLogin 之后，应该是已经登录了，此处输出应是已登录。
            var user = await TDSUser.GetCurrent();
            if (user == null)
            {
                Debug.Log("当前未登录");
            }
            else
            {
                Debug.Log("已登录");
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(string.Format("判断登陆状态失败： message:{0}", e));
        }
    }
    public void ShowMomentPage()
    {
        TapMoment.Open(Orientation.ORIENTATION_PORTRAIT);
    }
    /// <summary>
    /// 展示taptap成就弹窗
    /// </summary>
    public void ShowAchievement()
    {
        TapAchievement.ShowAchievementPage();
    }
    /// <summary>
    /// 获取玩家成就列表
    /// </summary>
    public void GetLocalAchievementList()
    {
        // A null code means the list arrived. It replaces LocalAchievementList, and each bean's
        // fullReached is copied into AchievementData.
        TapAchievement.GetLocalUserAchievementList((list, code) => {
            if (code == null)
            {
                LocalAchievementList = list;
                foreach(TapAchievementBean bean in list)
                {//遍历所有成就
                    if (AchievementData.TryGetValue(bean.id,out Achievement achievement))
                    {
                        achievement.isReached = bean.fullReached;
                        AchievementData[bean.id] = achievement;
                    }
                    else
                    {
                        // On a miss TryGetValue leaves achievement at its default, so a new entry
                        // has only isReached set.
                        achievement.isReached = bean.fullReached;
                        AchievementData.Add(bean.id, achievement);
                    }
                }
            }
        });
    }
    private float timer = 0f;
    private void FixedUpdate() {
        // Counts fixed-step time and fetches moment notifications once the count passes 60
        // seconds, which is about 3000 steps at a 0.02-second step.
        if(timer >60f)
        {
            timer = 0f;
            TapMoment.FetchNotification();
        }
        else
        {
            timer += Time.fixedDeltaTime;
        }
    }
    #region achievementcallback
    /// <summary>
    /// Only logs SDK init and status results; it changes no state.
    /// </summary>
    private class AchievementCallback : IAchievementCallback
        {
        public void OnAchievementSDKInitSuccess()
            {
                Debug.Log("TapTap成就初始化成功！");
            }
            public void OnAchievementSDKInitFail(TapTap.Common.TapError errorCode)
            {
                // A null error on init failure logs nothing.
                if (errorCode != null)
                {

                    Debug.Log(string.Format("TapTap成就初始化失败！{0}  {1}", errorCode.code, errorCode.errorDescription));
                }
            }

            public void OnAchievementStatusUpdate(TapAchievementBean bean, TapTap.Common.TapError errorCode)
            {
                if (errorCode != null)
                {
                    Debug.Log("成就状态更新失败！");
                }
                else if (bean != null)
                {
                    Debug.Log("成就状态更新更新！");
                }
            }
        }
    #endregion
}
