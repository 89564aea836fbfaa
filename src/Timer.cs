/*
 * Calls a stored action each time the frame time added up while running reaches m_time seconds.
 * Initialize sets the interval and action without starting. Go starts counting from zero, and Stop
 * pauses but keeps the interval and action.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
    //时间 是int类型的
    private int m_time;
    //开关 启动定时器的开关
    private bool m_running;
    //统计delaTime
    private float m_deltaTime;
    //被启动的执行代码块
    private System.Action m_action;
    void Update()
    {
        if (m_running == true)
        {
            m_deltaTime += Time.deltaTime;

            // Resetting to 0 drops any overshoot, so with m_time 2 and a frame ending at 2.3 the
            // next call comes a full 2 seconds later; with m_time 0 it fires every running frame.
            if (m_deltaTime >= m_time)//如果条件成立
            {
                if (m_action != null)
                {
                    m_action();
                }
                m_deltaTime = 0;
            }
        }
        
    }
    void Destroy() 
    {
        if (this != null) 
        {
            Stop();
        }
    }
    public void Initialize(int time, System.Action action)
    {
        m_time = time;
        m_action = action;
    }
    /// <summary>
    /// Go also clears the elapsed time, so a restart waits a whole interval.
    /// </summary>
    public void Go()//开启定时器
    {
        m_running = true;
        m_deltaTime = 0;
    }
    public void Stop()//停止定时器
    {
        m_running = false;
    }
}
