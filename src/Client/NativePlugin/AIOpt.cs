// Options of the speech engine's aiengine_opt call (the native stand-in uses the same number).
namespace Client.NativePlugin
{
    public enum AIOpt
    {
        AIOPT_GET_SN = 6
    }
}
