// Small replacement of NGUI's EventDelegate (NGUI is not available here): the callback type.
public class EventDelegate
{
    public delegate void Callback();
}
