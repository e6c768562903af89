/*
 * Holds shared constants: invalid-value sentinels for the numeric types, a packet header value,
 * scene and resource file names, two runtime flags and one shared random generator. strMethodName
 * is the only computed member and reads its value by reflection on every access.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;
using System.Reflection;

/// <summary>
/// 全局宏定义
/// </summary>
public static class Global
{
    public const  short			INVALID_SHORT	= -1	;
	public const  ushort		INVALID_USHOT	= 65535 ;
	public const  int			INVALID_INT		= -1    ;
	/// <summary>
	/// The unsigned sentinels are each type's MaxValue, which has every bit set, the same bit
	/// pattern as -1 in the signed types.
	/// </summary>
	public const  uint			INVALID_UINT	= 4294967295;
	public const  long			INVALID_LONG	= -1	;
    public const  ulong		    INVALID_ULONG	= 18446744073709551615;
    public const float			INVALID_FLOAT	= -1    ;

	public const int			SOCKET_FLAG			= 612517207;	//包头验证码
	public const float			IPX_FUCK_VALUE		= 68f;

    public const string strPrepareSceneName = "_Prepare";
    public const string strStartSceneName = "Start";

    public const string strResourceInfo = "resourceinfo";
    public const string strVersion = "version.json";
	public const string strMethod = "method";
    public const string strHotFixFileSuffix = ".bytes";

    public static bool IsDeliverIOS = false;
    public static string GetuiPushClientId = null;

    public static string strMethodName
    {
        get
        {
            // Requires a type named GameConfig with a property methodName in the executing
            // assembly. Convert.ToString turns a null property value into an empty string, so null
            // and empty both reach the error branch below.
            var gameAssembly = Assembly.GetExecutingAssembly();
            string tmp = Convert.ToString(gameAssembly.GetType("GameConfig").GetProperty("methodName").GetValue(gameAssembly, null));

            if (string.IsNullOrEmpty(tmp))
            {
                LogUtils.LogError("UNITY_EDITOR Get MethodName Error! Checkout class \"StringDef\" property \"methodName\"!");
                return string.Empty;
            }
            return tmp;
        }
    }

    /// <summary>
    /// 随机数生成器
    /// </summary>
    public readonly static System.Random Srand = new System.Random();
}
