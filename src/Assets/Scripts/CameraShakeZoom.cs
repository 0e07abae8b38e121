/*
 * Drives two camera effects from Update: a screen shake around the position where it started, and
 * a slow-motion zoom that also sets Time.timeScale. ShakeScreen splits the duration into times
 * periods and swings the offset between plus and minus the amplitude in each period. With damp,
 * the amplitude flips sign and shrinks by one step each period. SlowAndZoomIn cancels any shake,
 * spends the first 80% of its duration zooming and sliding toward a point, then may hold, then in
 * the last 20% eases the time scale back to 1. IsPlaying is true while either effect runs, and
 * CameraFollower uses it to stop following.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
/// <summary> 镜头晃动变焦 </summary>
public class CameraShakeZoom : MonoBehaviour
{
    float ShakeTime;
    float ShakeTimeTemp;
    Vector2 ShakeAmplitude;
    float ShakeAmplitudeTempX;
    float ShakeAmplitudeTempY;
    Vector3 Shakeinit;

    /// <summary>
    /// Amplitude divided by times: the step by which a damped shake shrinks each period.
    /// </summary>
    Vector2 meicibodongshuaijian; //减少单次的波动幅度
    int times;
    bool damp; //震动时是否衰减，衰减则不会出现突变
    /// <summary>
    /// Index of the current shake period for the undamped shake; -1 means not yet sampled.
    /// </summary>
    int shakePeriod;
    float SlowTimeScale;
    float SlowTimeDuration;
    float SlowTimeDurationTemp;
    float SlowTimeInitTime;
    float slowTimeStayTemp;
    /// <summary>
    /// The second size and position hold where the zoom phase ended, so the final 20% phase starts
    /// from there.
    /// </summary>
    float initCameraSize;
    float initCameraSize2;
    float ZoomScale;
    Vector3 initCameraPos;
    Vector3 initCameraPos2;
    Vector3 center;
    float SlowZoomCoolDown = 8f; //秒杀字幕慢动作变焦冷却
    float SlowZoomCoolDownTemp;

    /// <summary>
    /// 是否正在变焦震动
    /// </summary>
    public bool IsPlaying
    {
        get
        {
            // A shake with no slow zoom, or a slow zoom with no shake, each counts as playing.
            return SlowTimeDurationTemp > 0f || ShakeTimeTemp > 0f;
        }
    }
	
    /// <summary> 镜头震动  </summary>
    /// <param name="amplitudeX">X轴振幅 </param>
    /// <param name="amplitudeY">Y轴振幅 </param>
    /// <param name="duration"> 震动持续时间  </param>
    /// <param name="times"> 震动频率（一半震动，一半摇晃，一个周期）  </param>
    /// <param name="damp">  是否有阻尼</param>
    public void ShakeScreen(float amplitudeX, float amplitudeY, float duration, int times, bool damp)
    {
        // A new shake is ignored while one is still running.
        if (ShakeTimeTemp > 0f)
        {
            return;
        }

        this.times = times;
        this.damp = damp;

        ShakeTime = duration;
        Vector2 amplitude = new Vector2(Mathf.Abs(amplitudeX), Mathf.Abs(amplitudeY));

        // For example, duration 1 and times 4 give a period of 0.25 and a total of 1.125. An
        // amplitude of (0.2, 0.1) gives a step of (0.05, 0.025) and a starting amplitude of (0.25,
        // 0.125).
        ShakeTimeTemp = ShakeTime + ShakeTime / times * 0.5f; //每次震动都会漏掉半个周期，所以总时间要加半个周期 0.5f
        meicibodongshuaijian = amplitude / times;
        ShakeAmplitude = amplitude + amplitude / times; //最后一次不会完整震完，默认振幅要加一个单次震动幅度
        
        // The amplitude was made positive above, so a negative X argument only flips the starting
        // side of the horizontal swing.
        if(amplitudeX < 0)
        {
            ShakeAmplitude.x = -ShakeAmplitude.x;
        }

        // Offsets are applied to this recorded position, not to the camera's current position.
        Shakeinit = transform.position;
        shakePeriod = -1;
    }


    /// <summary>
    /// 慢动作并镜头拉近
    /// </summary>
    /// <param name="timeScale">The time scale.</param>
    /// <param name="_center">The center.捕获的位置</param>
    /// <param name="zoom">Zoom</param>
    /// <param name="duration">The duration.持续时间</param>
    /// <param name="stay">The stay.停留时间</param>
    /// <param name="ignoreCamRange">if set to <c>true</c> [ignore cam range].忽略边界限制</param>
    public void SlowAndZoomIn(float timeScale, Vector3 _center, float zoom, float duration, float stay=0f, bool ignoreCamRange=false)
    {
        //杀第二个怪开始进入冷却，避免出现字幕过多时出现慢动作过多，镜头变焦过度的现象
        if (GameRunningData.Instance.LevelId > 0)
        {
            // From the first level on, calls within 8 seconds of the previous accepted one are
            // dropped. Level 0 has no cooldown.
            if (SlowZoomCoolDownTemp > 0f)
            {
                return;
            }
            SlowZoomCoolDownTemp = SlowZoomCoolDown;
        }
        
        
        if (duration <= 0f)
        {
            return;
        }

        // Zeroing the shake timer cancels any running shake, so the zoom has sole control of the
        // camera.
        ShakeTimeTemp = 0f;
        // Time is always restored to 1 at the end, not to the scale in force before the call.
        SlowTimeInitTime = 1f;
        SlowTimeScale = timeScale;
        SlowTimeDuration = duration;
        SlowTimeDurationTemp = duration;
        slowTimeStayTemp = stay;
        
        Time.timeScale = timeScale;
        
        initCameraSize = camera.orthographicSize;
        // ZoomScale is the target orthographic size. For example, a size of 2.4 with zoom 2 gives
        // 1.2, which Update clamps up to 1.8.
        ZoomScale = initCameraSize / zoom;
        initCameraPos = transform.position;
        
        if (ignoreCamRange)
        {
            center = _center;
        }
        else
        {
            // The zoom point is clamped to the same range the CameraFollower uses, unless
            // ignoreCamRange is set.
            var cameraFollower = GetComponent<CameraFollower>();
            center.x = Mathf.Clamp(_center.x, cameraFollower.rangeX.x, cameraFollower.rangeX.y);
            center.y = Mathf.Clamp(_center.y, cameraFollower.rangeY.x, cameraFollower.rangeY.y);
        }
    }
    
    void Update()
    {
        // Also guarantees timeScale is above zero for the divisions by it below.
        if (Time.timeScale <= 0f)
        {
            return;
        }
        
        // The cooldown counts down in scaled time, so it runs slower during slow motion.
        if (SlowZoomCoolDownTemp > 0f)
        {
            SlowZoomCoolDownTemp -= Time.deltaTime;
        }


        //镜头晃动（如果怪物把主角弹飞，那么晃动为0）start
        if (ShakeTimeTemp > 0f)
        {
            //垂直震动
            ShakeAmplitudeTempY = Mathf.Lerp(ShakeAmplitude.y, -ShakeAmplitude.y, (ShakeTimeTemp % (ShakeTime / times)) / (ShakeTime / times));
            //水平震动
            ShakeAmplitudeTempX = Mathf.Lerp(ShakeAmplitude.x, -ShakeAmplitude.x, (ShakeTimeTemp % (ShakeTime / times)) / (ShakeTime / times));
            // The phase within the current period runs from +amplitude to -amplitude. When the
            // vertical offset comes within one step of +amplitude, the timer snaps to the period
            // boundary and the amplitude flips and shrinks. For example, 0.125 becomes -0.1, then
            // 0.075.
            if (damp)
            {
                if (Mathf.Abs(ShakeAmplitudeTempY - ShakeAmplitude.y) < meicibodongshuaijian.y)
                {
                    ShakeTimeTemp -= ShakeTimeTemp % (ShakeTime / times);
                    if(Mathf.Abs(ShakeAmplitude.y) > meicibodongshuaijian.y)
                    {
                        ShakeAmplitude.y = -ShakeAmplitude.y + meicibodongshuaijian.y * (ShakeAmplitude.y > 0 ? 1 : -1);
                        ShakeAmplitude.x = -ShakeAmplitude.x + meicibodongshuaijian.x * (ShakeAmplitude.x > 0 ? 1 : -1);
                    }
                }
            }
            else
            {
                // Without damping only the Y amplitude flips, once each time the period index
                // changes. X keeps its sign.
                if (shakePeriod == -1)
                {
                    shakePeriod = (int)(ShakeTimeTemp / (ShakeTime / times));
                }
                else if (shakePeriod != (int)(ShakeTimeTemp / (ShakeTime / times)))
                {
                    shakePeriod = (int)(ShakeTimeTemp /(ShakeTime / times));
                    ShakeAmplitude.y = -ShakeAmplitude.y;
                    ShakeAmplitudeTempY = Mathf.Lerp(ShakeAmplitude.y, -ShakeAmplitude.y, (ShakeTimeTemp % (ShakeTime / times)) / (ShakeTime / times));
                    ShakeAmplitudeTempX = Mathf.Lerp(ShakeAmplitude.x, -ShakeAmplitude.x, (ShakeTimeTemp % (ShakeTime / times)) / (ShakeTime / times));
                }
            }
            
            ShakeTimeTemp -= Time.deltaTime;
            // Z stays at its recorded value.
            transform.position = new Vector3(Shakeinit.x + ShakeAmplitudeTempX, Shakeinit.y + ShakeAmplitudeTempY, Shakeinit.z);
        }
        //镜头晃动 end


        //镜头拉长与慢动作  start
        if (SlowTimeDurationTemp > 0f)
        {
            // The last 20% of the duration eases back to normal; the first 80% zooms in.
            if (SlowTimeDurationTemp < (SlowTimeDuration * 0.2f))
            {
                if (slowTimeStayTemp > 0f)
                {
                    // The hold counts down in real seconds, because deltaTime divided by timeScale
                    // undoes the slow motion. Returning early also stops the main countdown while
                    // holding.
                    slowTimeStayTemp -= Time.deltaTime / Time.timeScale;
                    return;
                }

                //slowTimeScale用于处理最后效果(如数值增至，时间回归1)，0-0.80用于镜头变焦变慢动作
                float lerp = 1f - (SlowTimeDurationTemp / (SlowTimeDuration * 0.2f));

                Time.timeScale = Mathf.Lerp(SlowTimeScale, 1f, lerp);

                //最高额变焦大小 Mathf.Clamp最大镜头变焦大小限制不能超过3.4f，最小不能小于1.8f
                camera.orthographicSize = Mathf.Clamp(Mathf.Lerp(initCameraSize2, 2.4f, lerp), 1.8f, 3.4f);

                transform.position = new Vector3(Mathf.Lerp(initCameraPos2.x,
                                                            Mathf.Max(center.x, 0f),
                                                            lerp),
                                                 initCameraPos2.y, 
                                                 initCameraPos2.z);
            }
            else
            {
                // This goes from 0 to 1 across the first 80%. For example, with duration 1 and 0.6
                // left, 1 - 0.4/0.8 = 0.5.
                float lerp = 1f - ((SlowTimeDurationTemp - (SlowTimeDuration * 0.2f)) / (SlowTimeDuration * 0.8f));
                camera.orthographicSize = Mathf.Clamp(Mathf.Lerp(initCameraSize, ZoomScale, lerp), 1.8f, 3.4f);

                // Only X moves toward the zoom point, and never to the left of 0. Y and Z keep
                // their start values.
                transform.position = new Vector3(Mathf.Lerp(initCameraPos.x, Mathf.Max(center.x, 0f), lerp),
                                                 initCameraPos.y,
                                                 initCameraPos.z);
                
                initCameraSize2 = camera.orthographicSize;
                initCameraPos2 = transform.position;
            }
            
            // The countdown uses real seconds, so the effect lasts duration seconds of wall time
            // whatever the time scale.
            SlowTimeDurationTemp -= Time.deltaTime / Time.timeScale;
            
            // On finish, time returns to 1 and the size is set to 2.4.
            if (SlowTimeDurationTemp <= 0f)
            {
                Time.timeScale = SlowTimeInitTime; //回归至正常时间
                camera.orthographicSize = 2.4f;
            }
        }
        //镜头拉长与慢动作  end
    }
}
