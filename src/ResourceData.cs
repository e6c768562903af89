/*
 * Keeps the local record of hot-update resources as a JSON list of name, MD5 and size entries.
 * Load reads the whole list from the version file; Update then merges one entry by name and
 * rewrites the file at once, so the record on disk follows each change.
 */
using LitJson;
using System.Collections.Generic;

/// <summary>
/// 资源信息
/// </summary>
public class ResInfo
{
    public string name;
    public string md5;
    public long size;

    /// <summary>
    /// 构造方法
    /// </summary>
    public ResInfo()
    {
        this.name = string.Empty;
        this.md5 = string.Empty;
        this.size = 0;
    }
    public ResInfo(string name, string md5, long size)
    {
        this.name = name;
        this.md5 = md5;
        this.size = size;
    }

    /// <summary>
    /// 清洗
    /// </summary>
    public void Clear()
    {
        name = string.Empty;
        md5 = string.Empty;
        size = 0;
    }
    public override string ToString()
    {
        return StringUtils.LinkText(this.name, "\r\n", this.md5, "\r\n", this.size.ToString());
    }
}


/// <summary>
/// 热更版本数据
/// </summary>
public class ResourceData
{
    public List<ResInfo> ResourceDatas { get; private set; }

    /// <summary>
    /// 加载版本数据
    /// </summary>
    public void Load(string methodName)
    {
        // The parsed list replaces ResourceDatas; a null result is only logged, leaving the
        // property null.
        ResourceDatas = JsonMapper.ToObject<List<ResInfo>>(FileUtils.ReadAllText(MethodManager.GetResPath(Global.strVersion)));
        if (ResourceDatas == null)
        {
            LogUtils.Log("Load version file error!");
            return;
        }
    }
    /// <summary>
    /// 更新版本数据
    /// </summary>
    public void Update(ResInfo resinfo)
    {
        // Names are matched exactly; an unknown name appends the passed object itself, and a known
        // one copies only md5 and size into the existing entry.
        ResInfo target = ResourceDatas.Find(item => { return item.name == resinfo.name; });
        if (target == null)
        {
            ResourceDatas.Add(resinfo);
        }
        else
        {
            target.md5 = resinfo.md5;
            target.size = resinfo.size;
        }
        Save();
    }
    /// <summary>
    /// 保存版本数据
    /// </summary>
    private void Save()
    {
        FileUtils.WriteAllText(PathUtils.CombinePath(MethodManager.ResourcePath, Global.strVersion), JsonMapper.ToJson(ResourceDatas));
    }
}
