/*
 * Scales its GameObject once at start by blending how a RectTransform's width and height compare
 * with a reference rectangle, then clamping the result.
 */
using UnityEngine;

public class UIResizer : MonoBehaviour {
    // Scale ratio. (Size 1 = 100%)
    public float scaleReference = 1.0f;
    public float scaleUpLimit = 1.0f;
    public float scaleDownLimit = 0.8f;

    public float WidthHeightScale;

    // Target resolution
    public Rect referenceRect;
    public RectTransform currentRect;

    // Use this for initialization
    void Start () {
        float ScaleMultiWidth = currentRect.rect.width / referenceRect.width; 
        float ScaleMultiHeight = currentRect.rect.height / referenceRect.height;

        // WidthHeightScale weights the blend, with 0 using only the width ratio and 1 only the
        // height ratio. With 0.5 and ratios 1.2 and 0.8, the blend is 0.6 + 0.4 = 1.0.
        float WidthPercentage = (1 - WidthHeightScale) * ScaleMultiWidth;
        float HeightPercentage = (WidthHeightScale) * ScaleMultiHeight;

        float scaleFinal = (WidthPercentage + HeightPercentage) * scaleReference;
        
        // Min applies the upper limit and Max the lower, so if the limits cross, scaleDownLimit
        // wins.
        scaleFinal = Mathf.Min(scaleUpLimit,scaleFinal);
        scaleFinal = Mathf.Max(scaleDownLimit, scaleFinal);

        gameObject.transform.localScale = scaleFinal * Vector3.one;
    }
}
