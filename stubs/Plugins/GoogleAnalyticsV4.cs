// Stand-in for the Google Analytics v4 plug-in (GoogleAnalyticsV4, EventHitBuilder): nothing is
// sent; each hit it is given is printed.
using UnityEngine;
using UnityHost;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogScreen(string title) { Engine.Print("GA screen: " + title); }

    public void LogEvent(EventHitBuilder builder)
    {
        Engine.Print("GA event: category=" + builder.GetEventCategory() + " action=" + builder.GetEventAction()
            + " label=" + builder.GetEventLabel() + " value=" + builder.GetEventValue());
    }
}

public class EventHitBuilder
{
    private string _category = "", _action = "", _label = "";
    private long _value;

    public string GetEventCategory() { return _category; }
    public string GetEventAction() { return _action; }
    public string GetEventLabel() { return _label; }
    public long GetEventValue() { return _value; }

    public EventHitBuilder SetEventCategory(string eventCategory) { _category = eventCategory; return this; }
    public EventHitBuilder SetEventAction(string eventAction) { _action = eventAction; return this; }
    public EventHitBuilder SetEventLabel(string eventLabel) { _label = eventLabel; return this; }
    public EventHitBuilder SetEventValue(long eventValue) { _value = eventValue; return this; }
}
