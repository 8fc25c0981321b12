/*
 * Shows a message on label, then destroys its own GameObject once elapseTime, 2 seconds by
 * default, counts down to zero.
 */
using UnityEngine;

public class Toast : MonoBehaviour
{
    public UILabel label;

    public float elapseTime = 2.0f;

    public void SetMessage(string message)
    {
        label.text = message;
    }

    public void Update()
    {
        elapseTime -= Time.deltaTime;
        if(elapseTime <= 0.0f)
        {
            Destroy ( transform.gameObject );
        }
    }
}
