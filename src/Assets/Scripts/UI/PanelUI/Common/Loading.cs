/*
 * Shows a full-screen loading panel with a random tip and picture while a scene loads
 * asynchronously. Activation is held back while a progress bar counts up 1% per frame toward the
 * load's reported progress. Once loading reaches 0.9, or a 5 second timer set by
 * ApplicationLoadLevel expires, the bar runs on to 100%. The object pool is then cleared and the
 * new scene is allowed to activate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 加载显示界面
/// </summary>
public class Loading : MonoBehaviour {
    private static Loading m_pIns;
    public UI2DSprite mainBg;
    public Transform tipPic;
    public UILabel loadingAnimLable;

    public UISlider _uislider;

    /// <summary>
    /// 设置显示时间，时间一到了自动切掉
    /// </summary>
    private float currentShowTime = 10;
    public static Loading Instance
    {
        get { return m_pIns; }
    }
    /// <summary>
    /// 处理自适应分辨率
    /// </summary>
    void Awake()
    {
        m_pIns = this;
        UIRoot uiRoot = (UIRoot)FindObjectOfType(typeof(UIRoot));

        if (uiRoot != null)
        {
            // Sizes the background in UIRoot units to cover the screen: activeHeight 640 on a
            // 1280x720 screen gives a factor of about 0.889, height 640 and width ceil(1137.8) =
            // 1138.
            float scaleFactor = (1.0f * uiRoot.activeHeight / Screen.height);
            int h = Mathf.CeilToInt(Screen.height * scaleFactor);
            int w = Mathf.CeilToInt(Screen.width * scaleFactor);
            mainBg.width = w;
            mainBg.height = h;
        }
        _uislider.value = 0;
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
        currentShowTime = 1000000;
    }

    void Update()
    {
        currentShowTime -= RealTime.deltaTime;
    }

    /// <summary>
    /// 加载下个场景
    /// </summary>
    /// <param name="levelName">场景名字</param>
    public void ApplicationLoadLevel(string levelName, int i)
    {
        // Starts the 5 second limit, stops music and shows the panel; a null or empty levelName
        // only shows the panel.
        currentShowTime = 5;
        AudioManager.Instance.StopMusic();
        gameObject.SetActive(true);
        loadingAnimLable.text = "TIPS:" + GlobalText.TipsText[UnityEngine.Random.Range(0, GlobalText.TipsText.Length)];
        tipPic.RandomOneChildActive();
        if (!string.IsNullOrEmpty(levelName))
        {
            // timeScale is reset to 1 before loading, so a paused game does not stay paused in the
            // next scene.
            Time.timeScale = 1;
            StartCoroutine(StartLoadingAnim(levelName));
        }
    }
    /// <summary>
    /// 设置显示百分比
    /// </summary>
    /// <param name="displayProgress"></param>
    private void SetLoadingPercentage(int displayProgress)
    {
        _uislider.value = displayProgress / 100f;
    }

    /// <summary>
    /// 开始加载动画
    /// </summary>
    /// <param name="levelName"></param>
    /// <returns></returns>
    IEnumerator StartLoadingAnim(string levelName)
    {
        int displayProgress = 0;
        int toProgress = 0;
        AsyncOperation op = Application.LoadLevelAsync(levelName);
        // With activation held back, Unity reports progress only up to 0.9, so the loop waits for
        // 0.9 rather than 1.
        op.allowSceneActivation = false;
        while (op.progress < 0.9f)
        {
            //如果时间到了强制关闭
            if (currentShowTime < 0)
            {
                // On timeout the timer is parked again and the bar jumps straight to the final
                // fill.
                currentShowTime = 1000000;
                break;
            }
            toProgress = (int)(op.progress * 100);
            // The displayed value steps 1% per frame, so it trails the real progress rather than
            // jumping.
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            SetLoadingPercentage(displayProgress);
            yield return new WaitForEndOfFrame();
        }
        // Pooled objects are cleared just before the scene switches.
        PoolManager.Instance.Clear();
        op.allowSceneActivation = true;
    }
}
