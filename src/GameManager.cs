/*
 * Keeps a lazily created login-state singleton and a Loom component that hands work between
 * threads and Unity's main thread. Any thread can queue actions with QueueOnMainThread, either to
 * run on the next frame or after a delay, and Loom's Update runs them under a lock on each queue.
 * RunAsync puts actions in a queue that Update moves onto the ThreadPool, one per frame, while
 * fewer than maxThreads are running. Loom must exist in a playing scene, or be created through
 * Current, before queued work runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using LoveCatcher;
using Config;



public class GameState
{
    //login state
    public ServerState LoginState;
    public ServerState SubState;
    //for transition 
    public FlowState CurLoginFlowState;

    /// <summary>
    /// Created on the first GetInstance call; the private constructor leaves that as the only way
    /// to obtain one.
    /// </summary>
    private static GameState m_gameStateInstance = null;

    private GameState()
    {
        CurLoginFlowState = FlowState.LoginingState;//初始后台登陆状态

        SubState = ServerState.None;//初始化接入服务器状态

    }

    public static GameState GetInstance()
    {
        if (m_gameStateInstance == null)
        {
            m_gameStateInstance = new GameState();
        }
        return m_gameStateInstance;
    }


}


/// <summary>
/// 这个类必须存在于场景中，将其他线程的带上mian thread执行
/// </summary>
public class Loom : MonoBehaviour
{
    /// <summary>
    /// Update starts a pooled action only while numThreads is below this, so with the default 1
    /// background actions run one after another.
    /// </summary>
    public static int maxThreads = 1;
    /// <summary>
    /// Incremented in Update before queuing and decremented in RunAction's finally block, so an
    /// action that throws still frees its slot.
    /// </summary>
    static int numThreads = 0;
    private static Loom _current;
    /// <summary>
    /// Reading Current may create the host GameObject, so the first read must happen on the main
    /// thread while playing.
    /// </summary>
    public static Loom Current
    {
        get
        {
            Initialize();
            return _current;
        }
    }
    private static bool initialized;
    // Time.time of the latest frame, kept for threads that may not read the engine clock.
    private static float frameTime;
    private int count;
    public struct DelayedQueueItem
    {
        public float time;
        public System.Action action;
    }
    /// <summary>
    /// A Loom already placed in the scene registers itself here, so Initialize does not build a
    /// second one.
    /// </summary>
    private void Awake()
    {
        _current = this;
        initialized = true;
    }

    public static void Initialize()
    {
        if (!initialized)
        {
            if (!Application.isPlaying)  //这要判断是否运行,编辑器状态直接返回
                return;
            initialized = true;
            var g = new GameObject("Loom");
            _current = g.AddComponent<Loom>();
            // Process-wide ThreadPool limits, set once when Loom creates itself.
            System.Threading.ThreadPool.SetMaxThreads(20, 20);
            System.Threading.ThreadPool.SetMinThreads(10, 10);

        }
    }


    public static void QueueOnMainThread(System.Action action)
    {
        QueueOnMainThread(action, 0f);
    }

    /// <summary>
    /// A nonzero delay is measured from frameTime, the last frame's Time.time: frameTime 12.0 and
    /// time 0.5 runs on the first Update with Time.time at or past 12.5.
    /// </summary>
    public static void QueueOnMainThread(System.Action action, float time)
    {
        if (time != 0f)
        {
            lock (Current._delayed)
            {
                Current._delayed.Add(new DelayedQueueItem { time = frameTime + time, action = action });
            }
        }
        else
        {
            lock (Current._actions)
                Current._actions.Enqueue(action);
        }
    }




    private Queue<System.Action> _actions = new Queue<System.Action>();
    private List<DelayedQueueItem> _delayed = new List<DelayedQueueItem>();
    /// <summary>
    /// Scratch list reused each frame so due items can run after the lock on _delayed is released.
    /// </summary>
    List<DelayedQueueItem> _currentDelayed = new List<DelayedQueueItem>();

    /// <summary>
    /// Filled by RunAsync and drained in Update; this queue is not locked.
    /// </summary>
    Queue<System.Action> AsyncActions=new Queue<System.Action>();
    public static void RunAsync(System.Action a)
    {
        Initialize();            
        Current.AsyncActions.Enqueue(a);    
    }

    static void RunAction(object action)
    {
        try
        {
            ((System.Action)action)();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        finally
        {
            System.Threading.Interlocked.Decrement(ref numThreads);
        }

    }
    /// <summary>
    /// Drops pending main-thread and delayed actions; queued async actions are kept.
    /// </summary>
    public static void Clear()
    {
        if (Loom._current != null)
        {
            Loom._current._actions.Clear();
            Loom._current._delayed.Clear();
        }
    }

    /// <summary>
    /// Clearing the static state lets the next Current read create a fresh Loom.
    /// </summary>
    void OnDisable()
    {
        if (_current == this)
        {
            _current = null;
            initialized = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        frameTime = Time.time;
        if (_actions.Count > 0)
        {
            lock (_actions)
            {
                // Only actions counted here run this frame; the lock is reentrant, so an action
                // that queues another on the main thread adds it for the next frame.
                count = _actions.Count;
                while (count-- > 0)
                {
                    _actions.Dequeue()();
                }
            }
        }
        if (_delayed.Count > 0)
        {
            lock (_delayed)
            {
                _currentDelayed.Clear();
                _currentDelayed.AddRange(_delayed.Where(d => d.time <= Time.time));
                foreach (var item in _currentDelayed)
                    _delayed.Remove(item);
            }
            // Due actions run outside the lock so they can queue new delayed work.
            foreach (var delayed in _currentDelayed)
            {
                delayed.action();
            }
        }
        if (AsyncActions.Count > 0 && numThreads < maxThreads)
        {
            // At most one async action is handed to the pool per frame.
            System.Threading.Interlocked.Increment(ref numThreads);
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(RunAction), AsyncActions.Dequeue());
        }
    }
}
