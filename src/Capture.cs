/*
 * Saves a PNG screenshot when the component's editor context-menu item is chosen, naming the file
 * by the local time to the second.
 */
using UnityEngine;

[System.Serializable]
public class Capture : MonoBehaviour
{
    public  string savePath;
    
    public Capture () {
        savePath = string.Empty;
    }

    [ContextMenu ("Capture Screen Shot")]
    public virtual void CaptureScreenShot()
    {
        System.DateTime dateTime = System.DateTime.Now;
        // savePath is prepended as-is with no separator, so it needs its own trailing slash to act
        // as a folder; the result looks like savePath + yyyyMMdd-HHmmss + ".png".
        Application.CaptureScreenshot (savePath + dateTime.ToString("yyyyMMdd-HHmmss") + ".png");
    }
    
    public virtual void Main ()
    {
    }
}
