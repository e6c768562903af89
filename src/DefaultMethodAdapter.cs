/// <summary>
/// Registers what the script assembly needs from the host; subclasses add their delegates.
/// </summary>
public class DefaultMethodAdapter
{
    public virtual void DelegaterRegister(ILRuntime.Runtime.Enviorment.AppDomain appDomain)
    {
        LogUtils.LogCLRRedirection(appDomain);
    }
}
