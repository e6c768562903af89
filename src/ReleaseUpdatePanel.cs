/*
 * Release-update dialog. SetUpdate puts the server version in the title and the notes in the body,
 * then wires two buttons. The update button opens the setup link with Application.OpenURL. The
 * exit button runs OnExit, or quits the app when OnExit is null, and its label reads either quit
 * or later to match.
 */
using static Client.NativePlugins;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ReleaseUpdatePanel : BaseLancherUI
{
    [SerializeField] private UIButtonExtension mUpdateBtn = default;
    [SerializeField] private UIButtonExtension mExitBtn = default;
    [SerializeField] private Text mExitText = default;
    [SerializeField] private Text mTittle = default;
    [SerializeField] private Text mContent = default;

    public void SetUpdate(string url,string serverVersion,string content,Action OnExit )
    {
        if (mUpdateBtn != null)
        {
            mUpdateBtn.onClick.RemoveAllListeners();
            mUpdateBtn.onClick.AddListener(() => 
            {
                // The link is escaped once, so spaces still open and escapes the server made stay as they are.
                Application.OpenURL(new Uri(url).AbsoluteUri);
            });
        }
        
        if (mExitBtn != null)
        {
            mExitBtn.onClick.RemoveAllListeners();
            mExitBtn.onClick.AddListener(()=> 
            {
                // Lancher passes null for launchType 1, so in that case this button can only quit.
                if (OnExit == null)
                {
                    device.QuitApp();
                    return;
                }

                OnExit?.Invoke();
            });
        }

        if (mTittle!=null)
        {
            mTittle.text = string.Format("【新版本{0}说明】\n", serverVersion);
        }

        if (mContent != null)
        {
            mContent.text = content;
        }

        if (mExitText!=null)
        {
            mExitText.text = OnExit == null ? "退出应用" : "稍后升级";
        }
    }
}
