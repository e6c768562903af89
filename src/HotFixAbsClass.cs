/*
 * Base type that runtime scripts derive from. Instantiate is required and receives the host's
 * data, while each lifecycle hook does nothing by default.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class HotFixAbsClass
{
    public abstract void Instantiate(HotFixedObject obj);

    public virtual void Awake()
    {

    }

    public virtual void Start()
    {

    }

    public virtual void Update()
    {

    }

    public virtual void OnDestory()
    {

    }

    public virtual void LateUpdate()
    {

    }

    public virtual void FixedUpdate()
    {

    }

    public static void ListenerEvent(GameObject go, EventTriggerType eventType, UnityEngine.Events.UnityAction<BaseEventData> callback)
    {
        var eventTrigger = go.GetComponent<EventTrigger>();
        if (eventTrigger == null)
        {
            eventTrigger = go.AddComponent<EventTrigger>();
        }
        // Reuses an existing entry for this event type, so repeated calls stack listeners on one
        // entry instead of adding duplicate entries.
        var entry = eventTrigger.triggers.Find(item => item.eventID == eventType);
        if (entry == null)
        {
            entry = new EventTrigger.Entry();
            eventTrigger.triggers.Add(entry);
        }
        entry.eventID = eventType;
        entry.callback.AddListener(callback);
    }
}
