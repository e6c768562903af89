using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Keeps the managers; Init starts them through the IManagerConstructor of this assembly.
/// </summary>
public class ManagerCenter
{
    private static ManagerCenter mInstance;
    private readonly List<IManager> mManagers = new List<IManager>();

    public static ManagerCenter Singleton
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ManagerCenter();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Managers of an earlier Init are released first, so a second Init starts afresh.
    /// </summary>
    public void Init(string methodName, bool editor)
    {
        foreach (var manager in mManagers)
        {
            manager.UnInit();
        }
        mManagers.Clear();

        Type type = typeof(ManagerCenter).Assembly.GetTypes().Single(t => typeof(IManagerConstructor).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract);
        var constructor = (IManagerConstructor)Activator.CreateInstance(type, true);
        constructor.Init(methodName, editor);
    }

    public void Add(IManager manager)
    {
        mManagers.Add(manager);
    }

    public T Get<T>() where T : class, IManager
    {
        return mManagers.OfType<T>().FirstOrDefault();
    }
}
