/// <summary>
/// Creates the managers; ManagerCenter.Init finds the one implementation in this assembly.
/// </summary>
public interface IManagerConstructor
{
    void Init(string methodName, bool editor);
}
