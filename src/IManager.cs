/// <summary>
/// A service kept by ManagerCenter.
/// </summary>
public interface IManager
{
    void UnInit();
}
