/*
 * Pulses the material of this object's UITexture by writing a sine-shaped value to "_TimeValue"
 * every frame, and cycles a colour list into "_Color", moving to the next colour each time a pulse
 * cycle completes. Start runs init, which resets the counters, makes sure there is at least one
 * colour and caches the UITexture. Update waits until that texture has a draw call before it
 * touches the material. With UseCurve the phase comes from an AnimationCurve sampled over elapsed
 * time; otherwise it comes from tick, which grows by tickInterval degrees per frame.
 */
using UnityEngine;

public class FootBoard : MonoBehaviour {

    [Range(0.1f, 2.0f)]
    public float tickInterval = 1; 
    [Range(0.0f, 1.0f)]
    public float AlphaMinValue;
    
    public bool UseCurve;
    public AnimationCurve curve = new AnimationCurve();
    public Color[] color;
    private float timeCurve;
    private int ColorIndex;
    private int MaxColorIndex;
    private UITexture uiTexture;
    private bool initFrame;

    void Start()
    {
        init();
    }

    void init()
    {
        timeCurve = 0.0f;
        ColorIndex = 0;
        MaxColorIndex = 0;
        if (color != null && color.Length > 0)
        {
            MaxColorIndex = color.Length;
        }
        else
        {
            // With an empty or null list a single black colour is used and MaxColorIndex stays 0,
            // so each wrap takes ColorIndex to 1, which is >= 0, and it resets to reuse color[0].
            color = new Color[1];
            color[0] = new Color(0, 0, 0); ;
        }
        uiTexture = transform.GetComponent<UITexture>();

        initFrame = false;
    }

    void Update()
    {
        
        if (uiTexture != null && uiTexture.drawCall != null)
        {
            // The starting colour is pushed once, on the first frame a draw call exists, because
            // the material is only reachable through drawCall.dynamicMaterial.
            if (initFrame == false)
            {
                initFrame = true;
                uiTexture.drawCall.dynamicMaterial.SetColor("_Color", color[ColorIndex]);
            }

            if (UseCurve == true)
            {
                float curveValue = curve.Evaluate(timeCurve);
                // Curve output 0..1 spans -180..180 degrees, so the sine is 0 at both ends, -1 at
                // 0.25 and 1 at 0.75; for example, a curve value of 0.75 gives angle 90 and alpha
                // 1.
                float angle = Mathf.Lerp(-180, 180, curveValue);
             
                // In curve mode the pulse follows the curve value mapped to an angle.
                float alpha = Mathf.Sin(angle * Mathf.Deg2Rad);

                // The negative half of the wave is raised to AlphaMinValue, so the written value
                // stays between AlphaMinValue and 1.
                if (Mathf.Sin(angle * Mathf.Deg2Rad) < AlphaMinValue)
                {
                    alpha = AlphaMinValue;
                }

                uiTexture.drawCall.dynamicMaterial.SetFloat("_TimeValue", alpha);
                timeCurve += Time.smoothDeltaTime;
                // Curve time wraps to the first key once it reaches the last key's time; a curve
                // with fewer than two keys never wraps, so the colour never changes in this mode.
                if (curve.length >= 2)
                {
                    if (timeCurve >= curve[curve.length - 1].time)
                    {
                        timeCurve = curve[0].time;
                        ColorIndex++;
                        if (ColorIndex >= MaxColorIndex)
                        {
                            ColorIndex = 0;
                        }
                        uiTexture.drawCall.dynamicMaterial.SetColor("_Color", color[ColorIndex]);
                    }
                }
            }
            else
            {
                // The rate depends on frame rate: at 1 a cycle takes 360 frames. Example: tick
                // 359.5 with interval 1 becomes 360.5, whose phase 0.5 is below the previous
                // 359.5.
                float prevPhase = tick % 360;
                tick += tickInterval;
                float alpha = Mathf.Sin((tick % 360) * Mathf.Deg2Rad);

                if (Mathf.Sin((tick % 360) * Mathf.Deg2Rad) < AlphaMinValue)
                {
                    alpha = AlphaMinValue;
                }

                uiTexture.drawCall.dynamicMaterial.SetFloat("_TimeValue", alpha);
                // The colour changes once each time tick passes a multiple of 360, for any
                // tickInterval.
                if ((tick % 360) < prevPhase)
                {
                    ColorIndex++;
                    if (ColorIndex >= MaxColorIndex)
                    {
                        ColorIndex = 0;
                    }
                    uiTexture.drawCall.dynamicMaterial.SetColor("_Color", color[ColorIndex]);
                }
            }
        }
    }
    /// <summary>
    /// Per instance, so each board advances its own pulse on each Update.
    /// </summary>
    float tick = 0;
}
