/*
 * Cycles a sprite through numbered frames. Every tick seconds, Update advances the index and wraps
 * it to zero at count, and BindSprite then names the sprite from the prefix and index.
 */
using UnityEngine;

public class SpriteAnimation : MonoBehaviour 
{
    [SerializeField] private UISprite m_Sprite = null;
    private int m_current_index = 0;
    private float m_elapsed_time = 0;

    public string sprite_prefix = string.Empty;
    public int count = 1;
    public float tick = 0.1f;

    void Awake()
    {
        if (m_Sprite == null)
        {
            m_Sprite = this.transform.GetComponent<UISprite>();
        }
    }

    void Update()
    {
        if (m_Sprite == null)
        {
            return;
        }

        m_elapsed_time += Time.deltaTime;
        if (m_elapsed_time >= tick)
        {
            // Resetting to zero drops any leftover time, so at most one frame advances per Update.
            // The first tick binds index 1, not 0.
            m_elapsed_time = 0;
            m_current_index++;

            if (m_current_index >= count)
            {
                m_current_index = 0;
            }

            BindSprite();
        }
    }

    private void BindSprite()
    {
        if (m_Sprite != null)
        {
            // The index is padded to three digits, so prefix "fx" with index 7 gives "fx_007".
            string spr = string.Format("{0}_{1}", sprite_prefix, m_current_index.ToString("000"));
            m_Sprite.spriteName = spr;
        }
    }
}
