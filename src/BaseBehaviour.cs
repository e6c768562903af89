/*
 * Hosts a script class that is created at runtime by name, and relays Unity's lifecycle callbacks
 * to it. Awake, or the first read of HotFixClass, resolves the class named in gameObjectList
 * through MethodManager's AppDomain. It then prepends an entry for this object and component to
 * the data array, hands over the whole HotFixedObject, and calls the script's Awake. Start,
 * Update, LateUpdate, FixedUpdate and OnDestroy are forwarded only once an instance exists.
 */
using System;
using UnityEngine;

[System.Serializable]
public class HotFixedObject
{
    [System.Serializable]
    public class HotFixedData
    {
        public string objname;
        public GameObject o;
        public UnityEngine.Component compoent;
    }
    [System.Serializable]
    public class HotFixedValue
    {
        public string strKey;
        public string strValue;
    }

    public string hotFixedClassName;
    public HotFixedData[] datas;
    public HotFixedValue[] values;
}

public class BaseBehaviour :MonoBehaviour
{
    public HotFixedObject gameObjectList;
    private HotFixAbsClass hotFixClass;

    public HotFixAbsClass HotFixClass
    {
        get
        {
            // If creation failed earlier, each read of the property retries through Init.
            if (hotFixClass == null)
            {
                Init();
            }
            return hotFixClass;
        }
    }

    public void Init()
    {
        Awake();
    }

	// Use this for initialization
	void Awake () {
        // The null check on hotFixClass stops a second Awake, whether from Init or from Unity,
        // from creating another instance and prepending the host entry twice.
        if (gameObjectList != null && !string.IsNullOrEmpty(gameObjectList.hotFixedClassName) && hotFixClass == null)
        {
            hotFixClass = MethodManager.Singleton.AppDomain.Instantiate<HotFixAbsClass>(gameObjectList.hotFixedClassName);
            if (hotFixClass != null)
            {
                HotFixedObject.HotFixedData[] newDatas = null;
                HotFixedObject.HotFixedData gameData = new HotFixedObject.HotFixedData();
                gameData.o = this.gameObject;
                gameData.compoent = this;
                gameData.objname = this.gameObject.name;
                // Index 0 always holds the host. For example, two inspector entries become three,
                // with the original two shifted to indices 1 and 2.
                if(gameObjectList.datas == null || gameObjectList.datas.Length == 0)
                {
                    newDatas = new HotFixedObject.HotFixedData[1];
                    newDatas[0] = gameData;
                }else
                {
                    newDatas = new HotFixedObject.HotFixedData[gameObjectList.datas.Length + 1];
                    newDatas[0] = gameData;
                    for (int i = 0; i < gameObjectList.datas.Length; i++)
                        newDatas[i + 1] = gameObjectList.datas[i];
                }
                gameObjectList.datas = newDatas;

                // Instantiate receives the data before Awake runs, so the script can already read
                // its references inside Awake.
                hotFixClass.Instantiate(gameObjectList);
                hotFixClass.Awake();
            }
        }
    }

    void Start()
    {
        if (hotFixClass != null)
            hotFixClass.Start();
    }
    
	// Update is called once per frame
	void Update () {
        if (hotFixClass != null)
            hotFixClass.Update();
    }

    void LateUpdate()
    {
        if (hotFixClass != null)
            hotFixClass.LateUpdate();
    }

    void OnDestroy()
    {
        if (hotFixClass != null)
            hotFixClass.OnDestory();
    }

    void FixedUpdate()
    {
        if (hotFixClass != null)
            hotFixClass.FixedUpdate();
    }
}
