/*
 * Scales this object down on tall, narrow screens, judged from the display's native width divided
 * by its height.
 */
using UnityEngine;

public class GameResize : MonoBehaviour
{
    private float deviceWidth;
    private float deviceHeight;
    private float deviceRes;
    public bool isGameplay;
    public RectTransform currentRect;

    private void Start()
    {
        deviceWidth = Display.main.systemWidth;
        deviceHeight = Display.main.systemHeight;
        deviceRes = deviceWidth / deviceHeight;
        checkResolution();
    }

    private void checkResolution()
    {
        Debug.Log("Width: " + Display.main.systemWidth + " Height: " + Display.main.systemHeight);
        // A 1080 by 2400 display gives 0.45, below 0.5, so the scale becomes 0.8, or 0.875 when
        // isGameplay is set; wider ratios keep scale 1.
        if (deviceRes < 0.5f)
        {
            this.gameObject.transform.localScale = 0.8f * Vector3.one;
            if (isGameplay)
            {
                this.gameObject.transform.localScale = 0.875f * Vector3.one;
            }
        }
        else
        {
            this.gameObject.transform.localScale = 1.0f * Vector3.one;
        }
    }
}
