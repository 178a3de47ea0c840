// Stand-in for the native share plug-in: the device share sheet is not rebuilt; the text handed
// to it is printed as `share: TEXT`.
using UnityEngine;

public class NativeShare : MonoBehaviour
{
    public static NativeShare instance;

    void Awake()
    {
        instance = this;
    }

    public void ShareScreenshot(string text)
    {
        Engine.Print("share: " + text);
    }
}
