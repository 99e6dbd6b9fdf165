/*
 * Posts log messages as a form field to the /log path of an address built from _ip and _port in
 * Start.
 */
using UnityEngine;

public class XDNetLog : MonoBehaviour 
{
	public string _ip;
	public string _port;

    private static string _static_url;

    void Start()
    {
        _static_url = _ip + ":" + _port;
    }

    public static void Log(string message)
    {
        WWWForm form = new WWWForm();
        form.AddField("message", message);

        Debug.Log("Sending message to '"+_static_url +"/log'");

        new WWW(_static_url + "/log", form);
    }
}
