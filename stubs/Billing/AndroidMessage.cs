// Stand-in for the Android billing plugin's native message box: nothing is shown; the last message is kept.
public class AndroidMessage
{
    private readonly string _title;
    private readonly string _message;

    private AndroidMessage(string title, string message)
    {
        _title = title;
        _message = message;
    }

    public string title
    {
        get { return _title; }
    }

    public string message
    {
        get { return _message; }
    }

    public static AndroidMessage Create(string title, string message)
    {
        AndroidMessage shown = new AndroidMessage(title, message);
        BillingHost.LastMessage = shown;
        return shown;
    }
}
