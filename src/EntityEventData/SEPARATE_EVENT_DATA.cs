/*
 * Value-type payload pairing an event kind with a total time and two positions; a default instance
 * carries event value 0.
 */
using UnityEngine;

namespace EntityEventData
{
    public struct SEPARATE_EVENT_DATA
    {
        public enum EVENT_TYPE
        {
            DASH_OUT,           //  ліёмқё нҒҙлқјмқҙм–ёнҠём—җ л§Ңл“Өм–ҙмЈјм–ҙм•јн•Ё
            BACK_DASH_OUT,      //  лҲ„к°Җ ліҙлӮҙлҠ”м§Җ
            DASH_IN,            //  мғҒлҢҖ нҒҙлқјмқҙм–ёнҠём—җ л§Ңл“Өм–ҙмЈјм–ҙм•ј н•ЁлӢ№мӢңм—җ л°ӣмқҖ.
            KNOCK_BACK,
            /// <summary>
            /// Alias of DASH_OUT, both 0, so they cannot be separate switch cases and ToString of 0
            /// may return either name.
            /// </summary>
            FORCE_ATTACK = DASH_OUT,
        };

        public EVENT_TYPE
            eType;

        public int
            nTotalTime;

        public GameWorldPosition
            posDest;

        public GameWorldPosition
            posLook;

    }
}
