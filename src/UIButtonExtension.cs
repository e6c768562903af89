/// <summary>
/// The project's button.
/// </summary>
public class UIButtonExtension : UnityEngine.UI.Button
{
}
