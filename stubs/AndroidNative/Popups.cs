// Stand-in for Android Native Plugin: the native alert and the mail sheet. Nothing is shown; each call is
// written to the log, and an alert keeps its texts.
using UnityEngine;

public class AndroidMessage
{
    public string title { get; private set; }
    public string message { get; private set; }
    public string ok { get; private set; }

    public static AndroidMessage Create(string title, string message)
    {
        return Create(title, message, "Ok");
    }

    public static AndroidMessage Create(string title, string message, string ok)
    {
        Debug.Log("Alert: " + title + ": " + message);
        return new AndroidMessage { title = title, message = message, ok = ok };
    }
}

public static class AndroidSocialGate
{
    public static void SendMail(string chooserTitle, string body, string subject, string recipients, Texture texture)
    {
        Debug.Log("Mail to " + recipients + ": " + subject);
    }
}
