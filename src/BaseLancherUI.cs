using UnityEngine;

/// <summary>
/// A launcher panel, shown and hidden by Lancher.
/// </summary>
public class BaseLancherUI : MonoBehaviour
{
    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
