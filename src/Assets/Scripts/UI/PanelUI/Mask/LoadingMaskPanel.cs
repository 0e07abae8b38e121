/*
 * Shows a blocking mask with an animated row of dots while an in-app purchase is running. It shows
 * on PGIAPManager's billing start event and hides on the finished event, with subscriptions held
 * only while enabled. It also hides after 600 accumulated seconds on screen, or when Backspace is
 * pressed.
 */
using UnityEngine;
/// <summary>
/// 加载显示界面
/// </summary>
public class LoadingMaskPanel : MonoBehaviour
{
    public UILabel tipLabel;
    public GameObject maskObject;

    /// <summary>
    /// Accumulates real seconds while showing and is reset only when the 600 second limit fires.
    /// </summary>
    private float currentShowTime;
    private bool showing;
    /// <summary>
    /// Time since the last dot was added; one dot is added every 0.3 seconds.
    /// </summary>
    private float deltaTime;
    private float dotCount = 0f;

    void OnEnable()
    {
        PGIAPManager.OnBillingStart += OnBillingStart;
        PGIAPManager.OnBillingFinished += OnBillingFinished;        
    }
    void OnDisable()
    {
        PGIAPManager.OnBillingStart -= OnBillingStart;
        PGIAPManager.OnBillingFinished -= OnBillingFinished;       
    }
    void OnBillingStart(BuyData _payItem)
    {
        Debug.Log(this.name + ">>>> OnBillingStart");
        Show(true);
    }

    void OnBillingFinished(BuyData payItem, bool success, string failCode)
    {
        Debug.Log(this.name + ">>>> OnBillingFinished");
        Show(false);
    }
   
    void Start()
    {
        transform.localPosition = Vector3.zero;
        Show(false);
    }

    void Show(bool _show)
    {
        showing = _show;
        if (maskObject != null)
        {
            maskObject.SetActive(_show);
        }
        if (tipLabel != null)
        {
            tipLabel.gameObject.SetActive(_show);
            // Each show or hide resets the label to a single dot.
            tipLabel.text = ".";
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            Show(false);//防止手机回退键导致的断线后不能显示
        }
        if (showing)
        {
            currentShowTime += RealTime.deltaTime;
            deltaTime += RealTime.deltaTime;
            if (deltaTime >= 0.3f)
            {
                deltaTime = 0f;
                tipLabel.text += ".";
                dotCount++;

                // The label cycles from one to six dots: the seventh dot is replaced by one dot in
                // the same frame.
                if (dotCount > 5)
                {
                    tipLabel.text = ".";
                    dotCount = 0;
                }
            }
            // 防止请求崩掉的时候出现无限制的blocker
            if (currentShowTime > 600) //大概10分钟
            {
                currentShowTime = 0;
                Show(false);
            }
        }
    }
}
