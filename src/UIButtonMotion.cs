/*
 * Plays a fading highlight over a button each time a press is released. OnPress looks for a child
 * named by effectName and creates it from a prefab under Resources if it is absent. It then
 * matches that overlay to the button's own sprite, using the "_On" variant of the sprite name, and
 * restarts its alpha tween. Start caches the button sprite and its depth, which every press relies
 * on. OnEnable and OnDisable destroy the effect objects held from earlier presses.
 */
using UnityEngine;

public class UIButtonMotion : MonoBehaviour {
    public float Duration = 1f;
    private UISprite dsp = null;
    private int myDepth = 0;
    public float StartDelay = 0f;

    private string effectName = "UIButtonClickEff";
    private GameObject effect;
    private Transform tempobj = null;
    private GameObject tempobj2 = null;

    /// <summary>
    /// OnPress expects a sprite on this same object and reads its depth, type, atlas, name and size
    /// on every release.
    /// </summary>
    void Start () {
        if (base.gameObject != null) {
            dsp = base.gameObject.GetComponent<UISprite>();
            if (dsp != null)
                myDepth = dsp.depth;
        }
    }
    void OnEnable () {
        Destroy(effect);
        Destroy(tempobj);
        Destroy(tempobj2);
    }

    void OnDisable () {
        Destroy(effect);
        Destroy(tempobj);
        Destroy(tempobj2);
    }

    protected virtual void OnPress (bool isPressed) {
        // Only a release (isPressed false) shows the effect; pressing down does nothing.
        if (!isPressed) {
            tempobj = transform.Find(effectName);
            if (tempobj == null) {
                GameObject prefas = Resources.Load("DefaultResources/UI/"+effectName) as GameObject;
                tempobj2 = Instantiate(prefas) as GameObject;
                tempobj2.transform.parent = transform;
                tempobj2.transform.localScale = new Vector3(1, 1, 1);
                tempobj2.transform.localPosition = Vector3.zero;
                tempobj2.gameObject.SetActive(true);
                // Instantiate names copies with a "(Clone)" suffix, so renaming to effectName is
                // what lets transform.Find reuse this overlay on later releases instead of
                // creating another.
                tempobj2.name = effectName;
                
                // Labels sitting directly above the button (depth myDepth + 1) are pushed up one
                // level so the overlay can take that depth between them. For example, myDepth 5
                // gives the overlay 6, and such a label moves from 6 to 7. This runs only when the
                // overlay is first created.
                for (int i = 0; i < transform.childCount; i++) {
                    Transform childTransform = transform.GetChild(i);
                    UILabel label = childTransform.GetComponent<UILabel>();
                    if (label != null && label.depth == (myDepth + 1)) {
                        label.depth = myDepth + 2;
                    }
                }

                UISprite tempSprite = tempobj2.GetComponent<UISprite>();
                tempSprite.type = dsp.type;
                tempSprite.depth = myDepth + 1;
                tempSprite.atlas = dsp.atlas;
                tempSprite.spriteName = dsp.spriteName + "_On";
                tempSprite.width = dsp.width;
                tempSprite.height = dsp.height;

                TweenAlpha tweenalpha = tempobj2.GetComponent<TweenAlpha>();
                // Resetting before PlayForward restarts the fade from its beginning on every
                // release, even if the previous fade is still running.
                tweenalpha.ResetToBeginning();
                tweenalpha.duration = Duration;
                tweenalpha.delay = StartDelay;
                tweenalpha.PlayForward();
            }
            else {
                // An existing overlay is reused but refreshed from the button sprite, so changes
                // to the button's sprite since the last press carry over.
                effect = tempobj.gameObject;
                effect.transform.parent = transform;
                effect.transform.localScale = new Vector3(1, 1, 1);
                effect.transform.localPosition = Vector3.zero;
                effect.gameObject.SetActive(true);
                effect.name = effectName;

                UISprite tempSprite = effect.GetComponent<UISprite>();
                tempSprite.depth = myDepth + 1;
                tempSprite.type = dsp.type;
                tempSprite.atlas = dsp.atlas;
                tempSprite.spriteName = dsp.spriteName + "_On";
                tempSprite.width = dsp.width;
                tempSprite.height = dsp.height;

                TweenAlpha tweenalpha = effect.GetComponent<TweenAlpha>();
                tweenalpha.ResetToBeginning();
                tweenalpha.duration = Duration;
                tweenalpha.delay = StartDelay;
                tweenalpha.PlayForward();
            }
        }
    }
}
