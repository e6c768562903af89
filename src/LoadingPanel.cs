/*
 * Loading panel that ShowUI never hides. Start sets its default status text, and Lancher calls the
 * setters to change the message and move the progress slider. Each setter does nothing when its
 * component isn't assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : BaseLancherUI
{
    [SerializeField] private Text mText = default;
    [SerializeField] private Slider mSlider = default;

    private void Start()
    {
        if (mText!=null)
        {
            mText.text = "正在更新...";
        }
    }

    public void SetProgress(float value)
    {
        if (mSlider == null)
        {
            return;
        }

        mSlider.value = value;
    }

    public void SetText(string str)
    {
        if (mText == null)
        {
            return;
        }
        mText.text = str;
    }
}
