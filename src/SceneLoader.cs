/*
 * Loads the scene named "Scene" asynchronously and writes the load progress into a text mesh each
 * frame. The component keeps itself alive across the scene change, then destroys its own
 * GameObject once loading is done. A second coroutine can animate a dotted label.
 */
using UnityEngine;
using System.Collections;
using NBidi;

public class SceneLoader : MonoBehaviour
{
    public tk2dTextMesh LoadingText;

    // Use this for initialization
    IEnumerator Start()
    {
        // Without this the object would be destroyed by the level change and the loop would stop
        // before it could destroy the object itself.
        DontDestroyOnLoad(this);
        AsyncOperation loading = Application.LoadLevelAsync("Scene");

        while (!loading.isDone)
        {
            // progress is a 0 to 1 fraction, so it is scaled to 0 to 100 and shown with default
            // float formatting, without rounding or a percent sign.
            LoadingText.text = (loading.progress * 100).ToString();
            yield return null;
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Loops until stopped. Every 0.2 seconds i moves through 0 to 4 and then wraps to 0, so the
    /// label shows the base text, then a line with one to four dots. Each string goes through
    /// LogicalToVisual so right-to-left text displays in visual order.
    /// </summary>
    IEnumerator Loading() 
    {
        int i = 0;

        while (true)
        {
            switch (i)
            {
                case 0:
                    LoadingText.text = NBidi.NBidi.LogicalToVisual("بارگزاری");
                    break;
                case 1:
                    LoadingText.text = NBidi.NBidi.LogicalToVisual("بارگزاری\n.");
                    break;
                case 2:
                    LoadingText.text = NBidi.NBidi.LogicalToVisual("بارگزاری\n..");
                    break;
                case 3:
                    LoadingText.text = NBidi.NBidi.LogicalToVisual("بارگزاری\n...");
                    break;
                case 4:
                    LoadingText.text = NBidi.NBidi.LogicalToVisual("بارگزاری\n....");
                    break;
            }
            yield return new WaitForSeconds(0.2f);
            i++;
            if (i == 5)
            {
                i = 0;
            }
        }
    }
}
