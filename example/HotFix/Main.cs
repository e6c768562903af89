using UnityEngine;

namespace HotFix
{
    /// <summary>
    /// The client's first script, named by the Start scene's BaseBehaviour.
    /// </summary>
    public class Main : HotFixAbsClass
    {
        private GameObject mHost;

        public override void Instantiate(HotFixedObject obj)
        {
            mHost = obj.datas[0].o;
        }

        public override void Awake()
        {
            LogUtils.Log("HotFix.Main Awake on " + mHost.name);
        }

        public override void Start()
        {
            LogUtils.Log("HotFix.Main Start");
        }
    }
}
