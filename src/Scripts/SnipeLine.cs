/*
 * Draws a sniper laser as a two-point line. InitSnipeLine puts both ends at the start point and
 * arms it, and Update pushes the far end along the direction until it is 20 units from the start.
 * FadeLine then lowers alpha over about 0.25 s and disarms. While disarmed, Fire1 restarts the
 * line from the origin along +x at speed 150.
 */
using UnityEngine;
using System.Collections;

public class SnipeLine : MonoBehaviour {

    public LineRenderer line;
    public bool isFadeOut;
    public Color startColor;

    private float MAX_LINE_DISTANCE = 20f;              //激光最长显示距离
    private float m_speed;                              //视觉子弹运行速度
	public  bool m_bTrigger = false;                    //激光是否发射状态
    public  Vector3 m_startPositon;                     //激光起始位置
    public	Vector3 m_currentPosition;				    //激光当前位置
    public	Vector3 m_direction;					    //激光方向

    public void InitSnipeLine(Vector3 _position, Vector3 _direction, float _speed)
    {
        m_startPositon = m_currentPosition = _position;
        //起始位置与当前位置相同
        line.SetPosition(0, _position);
        line.SetPosition(1, _position);
        // Alpha is reset to full, since a previous fade leaves it near zero.
        startColor.a = 1;
        line.SetColors(startColor, startColor);
        m_speed = _speed;
        m_direction = _direction;
        m_bTrigger = true;
    }

    // Update is called once per frame
    void Update()
    {
        //开火按钮的退出
        if (!m_bTrigger && SimInput.GetAxis("Fire1") > 0.0f)
        {
            InitSnipeLine(Vector3.zero, new Vector3(1f, 0f, 0), 150f);
        }

        //激光已经发射了，并且未淡出效果时
		if (m_bTrigger && !isFadeOut )
        {
            //设定最大伸缩距离
            float distance = Vector3.Distance(m_startPositon, m_currentPosition);
            // Distance is checked before moving, so the end can pass 20 by up to one frame's
            // travel, e.g. 150 * 0.02 = 3 units.
            if (distance >= MAX_LINE_DISTANCE)
            {
                FadeLine();
                return;

            }

            //使终止点不断向前延伸
            m_currentPosition += Time.deltaTime  * m_speed * m_direction;
            line.SetPosition(1, m_currentPosition);

        }

    }

	// 激光淡出效果
    public void FadeLine()
    {
        // Ignores calls during a fade so fade coroutines don't overlap.
        if (isFadeOut)
        {
            return;
        }

        StartCoroutine(LineFadeOut());
    }

	// 激光淡出效果
    IEnumerator LineFadeOut()
    {
        isFadeOut = true;
        startColor.a = 1f;

        // Runs 0.25 / fixedDeltaTime steps, truncated, each cutting alpha by 4 * fixedDeltaTime;
        // e.g. 0.02 s gives 12 steps of 0.08, ending at alpha 0.04.
        for (int i =0;i<(int)(0.25/Time.fixedDeltaTime);i++)
        {
            startColor.a -= 4 * Time.fixedDeltaTime;
            line.SetColors(startColor, startColor);
            yield return new WaitForFixedUpdate();
        }
        // Clearing both flags lets Update's Fire1 check start a new line.
        isFadeOut = false;
        m_bTrigger = false;
    }



}
