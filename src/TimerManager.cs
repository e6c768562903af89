/// <summary>
/// Timer service; the script assembly's timers are kept on its side.
/// </summary>
public class TimerManager : IManager
{
    public void UnInit()
    {
    }
}
