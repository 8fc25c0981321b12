/*
 * Plays the entries of listShakeData in order: each one waits its start delay, then moves
 * camTransform's local position to a random point within a sphere of radius shakeAmount every
 * frame for its duration. When an entry's time runs out, the position is put back, the next entry
 * is loaded and the delay timer restarts. After the last entry the component disables itself.
 * Example: an entry of 0.5 delay, 1 duration and 0.7 amount idles for half a second, then jitters
 * up to 0.7 units for one second.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    [System.Serializable]
    public struct ShakeData
    {
        public float ShakeDuration;
        public float shakeStartDelay;
        public float shakeAmount;
    }

    public ShakeData[] listShakeData;
    private int CurShakeIndex;
    private float shakeStartDelay = 0.5f;

    public Transform camTransform;

    // How long the object should shake for.
    private float shakeDuration;
    private float ProcessTime = 0;

    // Amplitude of the shake. A larger value shakes the camera harder.
    private float shakeAmount = 0.7f;




    private bool bSaveOrigin;
    private Vector3 originalPos;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable()
    {
        CurShakeIndex = 0;
        bSaveOrigin = false;
        ProcessTime = 0;
        // Needs at least one entry, since index 0 is read here; each enable restarts the sequence
        // from the first entry.
        SetData(listShakeData[CurShakeIndex]);
    }

    void SetData(ShakeData data)
    {
        shakeDuration = data.ShakeDuration;
        shakeStartDelay = data.shakeStartDelay;
        shakeAmount = data.shakeAmount;
    }

    void Update()
    {
        ProcessTime += Time.deltaTime;
        if (ProcessTime < shakeStartDelay)
        {
            return;
        }
        if (shakeDuration > 0)
        {
            // The origin is captured once per enable, on the first shaking frame, so every later
            // entry shakes around that same position.
            if (!bSaveOrigin)
            {
                originalPos = camTransform.localPosition;
                bSaveOrigin = true;
            }

            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            shakeDuration -= Time.deltaTime;
        }
        else 
        {
            if (CurShakeIndex < listShakeData.Length - 1)
            {
                CurShakeIndex++;
            }
            else 
            {
                this.enabled = false;
            }
            
            camTransform.localPosition = originalPos;

            SetData(listShakeData[CurShakeIndex]);
            ProcessTime = 0;
        }
    }
}
