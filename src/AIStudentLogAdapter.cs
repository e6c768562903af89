/*
 * Routes logging through BuglyAgent: Init sets its debug mode from the build type, registers
 * AddLogInConsole as its log callback and enables exception handling, while Clear unregisters that
 * callback.
 */
using UnityEngine;

public class AIStudentLogAdapter : DefaultLogAdapter
{
    public override void Init()
    {
        if (Debug.isDebugBuild)
        {
            BuglyAgent.ConfigDebugMode(true);
        }
        else
        {
            BuglyAgent.ConfigDebugMode(false);
        }

        BuglyAgent.RegisterLogCallback(new BuglyAgent.LogCallbackDelegate(AddLogInConsole));
        BuglyAgent.EnableExceptionHandler();
    }

    public override void Clear()
    {
        BuglyAgent.UnregisterLogCallback(new BuglyAgent.LogCallbackDelegate(AddLogInConsole));
    }

}
