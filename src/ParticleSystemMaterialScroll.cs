/*
 * Scrolls texture offsets on the particle renderer's material every frame, with one AnimationData
 * entry per texture property. Each axis advances by its speed times deltaTime, and once the offset
 * read back is above its max it jumps to its min. Example: HorizSpeed 0.5 with a range of 0 to 1
 * moves the offset 0.5 per second and resets it to 0 on the frame after it passes 1.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemMaterialScroll : MonoBehaviour
{
    //텍스쳐 옵셋 애니메이션 정보
    [System.Serializable]
    public struct OffsetAnimationData
    {
        public bool UseMainTexture;
        public string TextureName;
        public float HorizSpeed;        //텍스처 옵셋 가로 속도
        public float VertSpeed;         //텍스처  옵셋 세로 속도
        public float HorizUVMin;        //가로 UV 첫점
        public float HorizUVMax;        //가로 UV 끝점
        public float VertUVMin;         //세로 UV 첫점
        public float VertUVMax;         //세로 UV 끝점
    }

    [TooltipAttribute("UseMainTexture 체크시 메인텍스처 이용. 텍스처 이름은 사용되지 않음.\n Horiz => 가로,  Vert => 세로")]
    public OffsetAnimationData[] AnimationData;
    ParticleSystemRenderer PSRenderer;

    void Awake()
    {
        PSRenderer = GetComponent(typeof(ParticleSystemRenderer)) as ParticleSystemRenderer;
    }

    void Start()
    {
        for (int i = 0; i < AnimationData.Length; i++)
        {
            if (AnimationData[i].UseMainTexture)
            {
                // Main-texture entries get "_MainTex" as their name, though Update reaches them
                // through mainTextureOffset.
                AnimationData[i].TextureName = "_MainTex";
            }
        }
    }


    void Update()
    {
        //텍스처 옵셋 애니메이션
        for (int i = 0; i < AnimationData.Length; i++)
        {
			Vector2 v = Vector2.zero;
            if (AnimationData[i].UseMainTexture)
            {
				v = PSRenderer.material.mainTextureOffset;
			}
            else
            {
				v = PSRenderer.material.GetTextureOffset(AnimationData[i].TextureName);
			}

            // Only the upper bound is tested, so a negative speed lowers the offset without
            // wrapping.
            Vector2 vec2 = new Vector2(
				v.x > AnimationData[i].HorizUVMax ?
				AnimationData[i].HorizUVMin : (v.x + Time.deltaTime * AnimationData[i].HorizSpeed),
				v.y > AnimationData[i].VertUVMax ?
				AnimationData[i].VertUVMin : (v.y + Time.deltaTime * AnimationData[i].VertSpeed));

            if (AnimationData[i].UseMainTexture)
            {
				PSRenderer.material.mainTextureOffset = vec2;
			}
            else
            {
				PSRenderer.material.SetTextureOffset(AnimationData[i].TextureName, vec2);
			}
        }
    }
}
