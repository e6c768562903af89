/*
 * On-screen log console drawn with immediate-mode GUI. Awake registers a callback with LogUtils
 * that appends each log record to a static list capped at 200, optionally cutting each record to
 * its first line. OnGUI draws a toggle button in the top-right corner. While the console is shown,
 * it also draws a left-half panel with Clear and close buttons and a mouse-draggable scroll view,
 * colouring each line by its log type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 打印调试日志窗口
/// </summary>
public class ShowLog :SingletonMono<ShowLog>
{
    public static readonly int maxLogCount = 200;
    /// <summary>
    /// Fixed at 1, so buttons are 100 by 70 pixels and text is 14 points.
    /// </summary>
    public static float screenScale
    {
        get
        {
            return 1;
        }
    }
    public static int buttonWidth
    {
        get
        {
            return (int)(100 * screenScale);
        }
    }
    public static int buttonHeight
    {
        get
        {
            return (int)(70 * screenScale);
        }
    }
    public static int fontSize
    {
        get
        {
            return (int)(14 * screenScale);
        }
    }

    /// <summary>
    /// Static, so records are shared by all instances and survive this object being destroyed.
    /// </summary>
    private static List<ConsoleLogData> logs = new List<ConsoleLogData>();
    
    private bool m_IsShowLog = false; // 是否显示log

    private Vector2 m_ScrollPosition = Vector2.zero; //滚动条位置

    public bool filterStack
    {
        get;
        set;
    }

    private Vector2 oldMousePosition = Vector2.zero;

    /// <summary>
    /// 激活控制台
    /// </summary>
    public void Create()
    {
        cachedGameObject.SetActive(true);
    }

    //开始
    void Awake()
    {
        filterStack = true;
        LogUtils.SetAddLogInConsoleDelegate((logData) =>
        {
            // Drops the oldest record before adding, so the list never exceeds 200 entries.
            if (logs.Count >= maxLogCount)
            {
                logs.RemoveAt(0);
            }

            // With filterStack on, a record "msg\nat Foo()" is stored as just "msg", dropping the
            // stack lines.
            if(filterStack && logData.log != null)
            {
                string[] groups = logData.log.ToString().Split('\n');
                logData.log = groups[0];
            }

            logs.Add(logData);
        });
    }

    void OnGUI()
    {
        GUI.skin.button.fontSize = fontSize;
        GUI.skin.label.fontSize = fontSize;
        GUILayout.BeginHorizontal();
        // Pushes the toggle button against the right edge of the screen.
        GUILayout.Space(Screen.width - buttonWidth);
        string txtName = "HideLog";
        if (!m_IsShowLog)
            txtName = "ShowLog";
        if (GUILayout.Button(txtName, GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)))
            m_IsShowLog = !m_IsShowLog;
        GUILayout.EndHorizontal();

        if (m_IsShowLog)
        {
            // Records where a press starts, so the first drag step measures from there rather than
            // from a stale position.
            if (Input.GetMouseButtonDown(0))
                oldMousePosition = Input.mousePosition; // 获取初始位置

            //鼠标按下拖动方式
            if (GUI.RepeatButton(new Rect(
                0,
                buttonHeight,
                Screen.width * 0.5f,
                Screen.height - buttonHeight - 50
                ), ""))
            {
                // GUI y runs downward while Input.mousePosition y runs upward, hence the opposite
                // signs. Moving the mouse up 10 pixels gives v.y = -10 and raises the scroll y by
                // 10.
                var v = oldMousePosition - (Vector2)Input.mousePosition;
                m_ScrollPosition.x += v.x;
                m_ScrollPosition.y -= v.y;
                oldMousePosition = Input.mousePosition;
            }

            //清除
            if (GUI.Button(new Rect(0, 0, buttonWidth, buttonHeight), "Clear"))
            {
                logs.Clear();
            }

            // Places the close button at the panel's right edge; on a 1920-wide screen it spans x
            // 880 to 950.
            if (GUI.Button(new Rect(Screen.width * 0.5f - buttonHeight - 10, 0, buttonHeight, buttonHeight), "X"))
            {
                m_IsShowLog = false;
            }

            m_ScrollPosition = GUILayout.BeginScrollView
            (
              m_ScrollPosition,
              GUILayout.Width(Screen.width * 0.5f),
              GUILayout.Height(Screen.height - buttonHeight - 50)
            );

            Color color = GUI.color;
            for (int i = 0; i < logs.Count; ++i)
            {
                // The last matching check wins, and a type that matches none keeps the previous
                // line's colour.
                if (LogType.Error.Equals(logs[i].type))
                {
                    GUI.color = Color.red;
                }
                if (LogType.Assert.Equals(logs[i].type))
                {
                    GUI.color = Color.red;
                }
                if (LogType.Warning.Equals(logs[i].type))
                {
                    GUI.color = Color.yellow;
                }
                if (LogType.Log.Equals(logs[i].type))
                {
                    GUI.color = Color.green;
                }
                if (LogType.Exception.Equals(logs[i].type))
                {
                    GUI.color = Color.red;
                }
                GUILayout.Label(logs[i].log.ToString());
            }
            // Later drawing, the buttons of the next frame among it, keeps its own colour.
            GUI.color = color;

            GUILayout.EndScrollView();
        }
    }
}
