/*
 * Shows a smoothed frame rate on a UI label. Update adds one instantaneous rate per rendered
 * frame. Once at least frequency real seconds have passed since the window began, FixedUpdate
 * averages those samples and colours the label by the result. It appends the logic frame and
 * lock-step turn when a game world exists, then clears the totals for the next window. Start also
 * writes a version string into the optional second label.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    #region Inspector Settings
    
    public bool updateColor = true;
    public float frequency = 0.5f;
	[SerializeField]
	private UILabel hudText;
	[SerializeField]
	private UILabel infoText;
    #endregion
    #region Private variables
	float accum = 0;
	int frames = 0;
	Color color = Color.white;
	float frequencyStartTime = 0;
    #endregion
    
    #region Unity
    void Start()
    {
        frequencyStartTime = Time.realtimeSinceStartup;
        
		if( hudText == null ) {
			// Disabling the component stops Update and FixedUpdate, so the later writes to hudText
			// never run without a label.
			enabled = false;
        }

		if(infoText != null)
		{
			infoText.text = GlobalUserData.Get().strVersion;
		}
    }
    
    void Update()
    {
		// Time.deltaTime is already scaled by timeScale, so this ratio approximates frames per
		// real second. For example, three frames of 0.02 s at timeScale 1 add 150, and FixedUpdate
		// divides by 3 to show 50.0.
		accum += Time.timeScale / Time.deltaTime;
        ++frames;
    }
    
    // Code goes in FixedUpdate for smoothing
    void FixedUpdate()
    {
        // Update FPS every frequency seconds
		if (Time.realtimeSinceStartup >= frequency + frequencyStartTime)
        {
            // With no usable samples only the window start moves; accum and frames are kept and
            // fold into the next window.
            if (frames > 0 && accum > 0)
            {
				float fps = accum / frames;

				if( fps >= 30 ) {
                    color = Color.green;
                }
                else if( fps > 10 ) {
                    color = Color.red;
                }
				else {
                    color = Color.yellow;
                }
                
                accum = 0;
                frames = 0;
				// Start time of the next measurement
				frequencyStartTime = Time.realtimeSinceStartup;
				
                // Update text
				hudText.color = color;

                hudText.text = fps.ToString("f1");
                if(GameWorld.Get() != null)
                {
                    hudText.text += "\n" + GameWorld.Get().nLogicFrame + "\n" + "lst : " + GameWorld.Get().nCurrentLockStepTurn;
                }

            }
            else
            {
                frequencyStartTime = Time.realtimeSinceStartup;
            }
        }
    }
    #endregion
}
