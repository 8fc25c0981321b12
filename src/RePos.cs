/*
 * Positions this object horizontally next to a target label or sprite. It reads the target's width
 * and pivot to find the target's left or right edge, then sets this object's localPosition to the
 * target's localPosition plus that edge offset and pos, so y and z match the target's. The work is
 * done in fun. The two positions are combined as local coordinates, so the result lines up only
 * when both objects share a parent space.
 */
using UnityEngine;

public class RePos : MonoBehaviour {

    /// <summary>
    /// Only LEFT and RIGHT are acted on; NONE, CENTER, TOP and BOTTOM match no case in fun and
    /// leave the position unchanged.
    /// </summary>
    public enum Dir
    {
        NONE        = 0         ,
        LEFT        = 1         ,
        RIGHT       = 2         ,
        CENTER      = 3         ,
        TOP         = 4         ,
        BOTTOM      = 5         ,
    }
    
    /// <summary>
    /// Any value other than LABEL or SPRITE leaves bConfirm false, so fun moves nothing.
    /// </summary>
    public enum ObjType
    {
        NONE        = 0         ,        
        LABEL       = 1         ,
        SPRITE      = 2         ,
    }


    public Dir m_dir;
    public ObjType m_objType;               // Label, Sprite,... etc.
    public GameObject m_target;             //! ┤Ф└О ╬х║кауех╞о
    /// <summary>
    /// This offset is added along x in every case except a Left pivot with Dir.LEFT, where it is
    /// subtracted, so there a positive value moves the object further left.
    /// </summary>
    public float pos;                       // offset


	// Use this for initialization
	void Start () {
        
	}

    void Awake()
    {

    }

    void fun()
    {
        int tWidth = 0;
        bool bConfirm = false;
        // The pivot stays Center when the target has no UIWidget. Pivots other than Center, Right
        // and Left, such as TopLeft, match no case below, so nothing moves.
        UIWidget.Pivot eTargetPivot = UIWidget.Pivot.Center;

        if (m_target != null)
        {
            if (m_objType == ObjType.LABEL)
            {
                UILabel tempLable = m_target.GetComponent<UILabel>();
                if (tempLable != null)
                {
                    tWidth = tempLable.width;
                }
                tWidth = m_target.GetComponent<UILabel>().width;

                if (m_target.GetComponent<UIWidget>() != null)
                {
                    eTargetPivot = m_target.GetComponent<UIWidget>().pivot;
                }
                bConfirm = true;
            }
            else if (m_objType == ObjType.SPRITE)
            {
                UISprite tempSprite = m_target.GetComponent<UISprite>();
                if (tempSprite != null)
                {
                    tWidth = tempSprite.width;
                }

                if (m_target.GetComponent<UIWidget>() != null)
                {
                    eTargetPivot = m_target.GetComponent<UIWidget>().pivot;
                }
                bConfirm = true;
            }

            if (bConfirm)
            {
                switch (eTargetPivot)
                {
                    // [ TOP_CENTER ]
                    // [    * * *   ]
                    // [ BOTTOM_CENTER ]
                    case UIWidget.Pivot.Center:
                        {
                            switch (m_dir)
                            {
                                case Dir.RIGHT:
                                    // tWidth is an int, so halving truncates: a target at x 100
                                    // with width 81 and pos 10 puts this object at 100 + 40 + 10 =
                                    // 150.
                                    Vector3 pos_right = new Vector3(tWidth/2+pos, 0.0f, 0.0f);
                                    gameObject.transform.localPosition = m_target.transform.localPosition + pos_right;
                                    break;
                                case Dir.LEFT :
                                    Vector3 pos_left = new Vector3((-tWidth/2)+pos, 0.0f, 0.0f);
                                    gameObject.transform.localPosition = m_target.transform.localPosition + pos_left;
                                    break;
                            }
                            break;
                        }

                    // [ TOP_RIGHT      ]
                    // [             * ]
                    // [ BOTTOM_RIGHT   ]
                    case UIWidget.Pivot.Right:
                        {
                            // With a Right pivot the target's x is already its right edge, so
                            // RIGHT adds only pos and LEFT steps back the full width.
                            switch (m_dir)
                            {
                                case Dir.RIGHT:
                                    Vector3 pos_right = new Vector3(pos, 0.0f, 0.0f);
                                    gameObject.transform.localPosition = m_target.transform.localPosition + pos_right;
                                    break;
                                case Dir.LEFT:
                                    Vector3 pos_left = new Vector3(-tWidth+pos, 0.0f, 0.0f);
                                    gameObject.transform.localPosition = m_target.transform.localPosition + pos_left;
                                    break;
                            }
                            break;
                        }

                    // [ TOP_LEFT      ]
                    // [ *            ]
                    // [ BOTTOM_LEFT   ]
                    case UIWidget.Pivot.Left:
                        {
                            // With a Left pivot the target's x is its left edge, so RIGHT steps
                            // forward the full width and LEFT works from the edge itself.
                            switch (m_dir)
                            {
                                case Dir.RIGHT:
                                    Vector3 pos_right = new Vector3(tWidth+pos, 0.0f, 0.0f);
                                    gameObject.transform.localPosition = m_target.transform.localPosition + pos_right;
                                    break;
                                case Dir.LEFT:
                                    Vector3 pos_left = new Vector3(-pos, 0.0f, 0.0f);
                                    gameObject.transform.localPosition = m_target.transform.localPosition + pos_left;
                                    break;
                            }
                            break;
                        }
                }
            }
        }
    }  
	
	void Update () {
    }
}
