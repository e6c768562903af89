/*
 * Checks how script classes are hosted. Load starts the managers and MethodManager's interpreter
 * domain, then loads this test assembly into it, so HostedScript can be named as a script class
 * whose overrides write "hosted ..." log lines. The tests drive a BaseBehaviour through engine
 * frames and compare the logged lifecycle, check that ListenerEvent merges listeners per event
 * type, invoke every registered delegate convertor with generated arguments, and call log
 * redirections directly through a hand-built interpreter stack. Each test runs inside a Sandbox,
 * and Dispose clears LogUtils afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Domain = ILRuntime.Runtime.Enviorment.AppDomain;

/// <summary>
/// A script class for BaseBehaviour, created from a copy of this assembly: it reports through the log.
/// </summary>
public class HostedScript : HotFixAbsClass
{
    /// <summary>
    /// Logs each data entry's objname in order, so the test can see which entries the host passed
    /// and in what order.
    /// </summary>
    public override void Instantiate(HotFixedObject obj) { Debug.Log("hosted data " + string.Join(",", obj.datas.Select(d => d.objname))); }
    public override void Awake() { Debug.Log("hosted Awake"); }
    public override void Start() { Debug.Log("hosted Start"); }
    public override void Update() { Debug.Log("hosted Update"); }
    public override void LateUpdate() { Debug.Log("hosted LateUpdate"); }
    public override void FixedUpdate() { Debug.Log("hosted FixedUpdate"); }
    public override void OnDestory() { Debug.Log("hosted OnDestory"); }
}

/// <summary>
/// BaseBehaviour and HotFixAbsClass on MethodManager's AppDomain, and what MethodManager.Init registers there.
/// </summary>
public class ScriptHostingTests : IDisposable
{
    // Starts the managers and the script domain as the program does, then loads this assembly as a script assembly.
    private static Domain Load()
    {
        ManagerCenter.Singleton.Init(Global.strMethodName, false);
        var domain = MethodManager.Singleton.Init().AppDomain;
        // The domain receives the assembly's bytes from memory, so HostedScript inside it is
        // interpreted rather than run as compiled code.
        domain.LoadAssembly(new MemoryStream(File.ReadAllBytes(typeof(HostedScript).Assembly.Location)));
        return domain;
    }

    // Calls a registered redirection as the interpreter would, with the argument on its stack.
    private static unsafe void Redirect(Domain domain, MethodInfo method, object arg)
    {
        // One slot is enough because the single argument sits at the bottom; PushObject returns
        // the pointer just past it, and mStack holds the managed object that slot refers to.
        var stack = new StackObject[1];
        var mStack = new List<object>();
        fixed (StackObject* bottom = stack)
        {
            // A redirection returns the new stack top; after consuming its one argument and
            // returning nothing, that top must be bottom again.
            Assert.True(domain.RedirectMap[method](new ILIntepreter(domain), ILIntepreter.PushObject(bottom, mStack, arg), mStack, null, false) == bottom);
        }
    }

    private static object Sample(Type type, int i)
    {
        // Gives each parameter a value tied to its index: for index 2 a string is "s2", a bool is
        // true, an enum is the member with value 3, an int is 3; other value types get their
        // default and reference types null.
        return type == typeof(string) ? "s" + i : type == typeof(bool) ? i % 2 == 0 : type.IsEnum ? Enum.ToObject(type, i + 1)
            : type.IsPrimitive ? Convert.ChangeType(i + 1, type) : type.IsValueType ? Activator.CreateInstance(type) : null;
    }

    public void Dispose()
    {
        LogUtils.Clear();
    }

    [Fact]
    public void BaseBehaviourCreatesTheNamedScriptHandsItsDataAndForwardsTheLifecycle()
    {
        using (var sandbox = new Sandbox())
        {
            Load();
            var go = new GameObject("host");
            // The object stays inactive while the component is added, so Awake runs only on
            // activation, after gameObjectList is set.
            go.SetActive(false);
            var host = go.AddComponent<BaseBehaviour>();
            host.gameObjectList = new HotFixedObject { hotFixedClassName = "HostedScript", datas = new[] { new HotFixedObject.HotFixedData { objname = "extra" } } };
            go.SetActive(true);
            EngineHost.Frame();
            // Destroy takes effect at the end of the next frame, so that frame still runs
            // FixedUpdate, Update and LateUpdate before OnDestory.
            UnityEngine.Object.Destroy(go);
            EngineHost.Frame();

            // Only HostedScript's lines are kept, with the seven-character "hosted " prefix cut
            // off.
            Assert.Equal("data host,extra Awake Start FixedUpdate Update LateUpdate FixedUpdate Update LateUpdate OnDestory",
                string.Join(" ", sandbox.Logs.Where(l => l.StartsWith("hosted ")).Select(l => l.Substring(7))));
            // The logged "host,extra" together with these checks shows that the host puts an entry
            // for its own GameObject and component in front of the configured data.
            Assert.Same(go, host.gameObjectList.datas[0].o);
            Assert.Same(host, host.gameObjectList.datas[0].compoent);
        }
    }

    [Fact]
    public void ListenerEventKeepsOneTriggerEntryPerEventType()
    {
        using (new Sandbox())
        {
            var go = new GameObject("button");
            var heard = new List<string>();
            HotFixAbsClass.ListenerEvent(go, EventTriggerType.PointerClick, e => heard.Add("a"));
            HotFixAbsClass.ListenerEvent(go, EventTriggerType.PointerClick, e => heard.Add("b"));
            HotFixAbsClass.ListenerEvent(go, EventTriggerType.Drag, e => heard.Add("c"));

            // The two PointerClick registrations share one entry, so there are two entries, and
            // invoking the first runs both listeners in registration order.
            var triggers = go.GetComponent<EventTrigger>().triggers;
            Assert.Equal("PointerClick,Drag", string.Join(",", triggers.Select(t => t.eventID)));
            triggers[0].callback.Invoke(new BaseEventData());
            Assert.Equal(new[] { "a", "b" }, heard);
        }
    }

    [Fact]
    public void InitRegistersConvertorsThatCallTheScriptActionWithItsArguments()
    {
        using (new Sandbox())
        {
            var delegates = Load().DelegateManager;
            // The convertor keys are delegate types; nested types have "+" in their full names, so
            // the prefixes ending in "+" match delegates declared inside a class.
            string names = string.Join(" ", delegates.Convertors.Keys.Select(t => t.FullName));
            foreach (var family in new[] { "VideoPlayer+", "BestHTTP.WebSocket.", "agora_gaming_rtc.", "AVProVideo.", "MediaLibrary+" })
            {
                Assert.Contains(family, names);
            }
            foreach (var type in delegates.Convertors.Keys)
            {
                var heard = new List<object[]>();
                // For each delegate type, builds a lambda with the same parameter types that
                // records all its arguments, boxed, as one array in heard.
                var ps = type.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
                var record = Expression.Call(Expression.Constant(heard), "Add", null, Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
                // Expression.GetActionType needs at least one type, so a parameterless delegate
                // gets plain Action.
                var action = Expression.Lambda(ps.Length == 0 ? typeof(Action) : Expression.GetActionType(ps.Select(p => p.Type).ToArray()), record, ps).Compile();
                object[] args = ps.Select((p, i) => Sample(p.Type, i)).ToArray();

                // The convertor must produce the exact delegate type, and invoking it must reach
                // the action once (Single) with the arguments unchanged.
                var converted = delegates.ConvertToDelegate(type, action);
                Assert.IsType(type, converted);
                converted.DynamicInvoke(args);
                // SequenceEqual compares the boxed values with Equals; the type name is the
                // failure message.
                Assert.True(args.SequenceEqual(heard.Single()), type.FullName);
            }
        }
    }

    [Fact]
    public void InitRegistersLogRedirectionsWithTheScriptStackAndTheLeanTweenBindings()
    {
        using (var sandbox = new Sandbox())
        {
            var domain = Load();
            // The redirected LogError writes an E/[ClientLog] prefix, the message after a colon, a
            // dashed line, then script stack lines beginning with "at".
            Redirect(domain, typeof(LogUtils).GetMethod("LogError"), "boom");
            Assert.Matches("^E/\\[ClientLog\\]:.*:boom\n-+\n\\s+at ", sandbox.Logs.Single(l => l.Contains("boom")));
            // A null message still produces the prefix and the dashed line, with nothing after the
            // last colon.
            Redirect(domain, typeof(LogUtils).GetMethod("LogError"), null);
            Assert.Matches("^E/\\[ClientLog\\]:[^\n]*:\n-+\n", sandbox.Logs.Last());

            // With isDebugBuild off, Log and LogWarning write nothing while LogException still
            // logs; finally restores the flag even if a call throws.
            Debug.isDebugBuild = false;
            try
            {
                Redirect(domain, typeof(LogUtils).GetMethod("Log"), "quiet");
                Redirect(domain, typeof(Debug).GetMethod("LogWarning", new[] { typeof(object) }), "quiet");
                Redirect(domain, typeof(LogUtils).GetMethod("LogException"), "fault");
            }
            finally
            {
                Debug.isDebugBuild = true;
            }
            Assert.Equal(0, sandbox.Count("quiet"));
            // The exception entry carries the upper-cased message before the same ClientLog
            // prefix.
            Assert.Matches("^System.Exception: FAULT/\\[ClientLog\\]:.*:fault\n-+\n", sandbox.Logs.Single(l => l.Contains("fault")));

            var tween = typeof(DentedPixel.LTEditor.LeanTweenVisual);
            // Only the presence of the two LeanTweenVisual redirections is checked, not their
            // behaviour.
            Assert.Contains(tween.GetMethod("buildAllTweensAgainNow"), domain.RedirectMap.Keys);
            Assert.Contains(tween.GetMethod("play"), domain.RedirectMap.Keys);
        }
    }
}
