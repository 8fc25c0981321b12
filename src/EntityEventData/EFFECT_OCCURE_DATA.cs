/*
 * Turns a list of effect IDs into a per-slot description of what to play: for each ID, the
 * constructor looks up an effect type and a sound code through GameWorldUtil, then a sound file
 * name from the sound resource table. The constructor leaves it as a NORMAL effect with no
 * duration or position. A later SetPosition, SetProjectile or SetLine call changes how it is
 * placed by overwriting eType and the duration, target or position that mode uses. Because this is
 * a struct, those setters only change the copy they are called on.
 */
using UnityEngine;

namespace EntityEventData
{
	public struct EFFECT_OCCURE_DATA
	{
		public EFFECT_OCCURE_DATA( long[] listEffectIDs, Entity lookTarget = null )
		{
			// The three arrays always match listEffectIDs in length, so slot i in each one
			// describes listEffectIDs[i].
			this.listEffectTypes = new EFFECT_TYPE[ listEffectIDs.Length ];
			this.soundCode = new long[ listEffectIDs.Length ];
			this.soundFileName = new string[ listEffectIDs.Length ];
			for ( int i = 0; i < listEffectIDs.Length ; i++ )
			{      
                // An ID of 0 marks an empty slot: it gets EFFECT_TYPE.MAX, sound code 0 and an
                // empty name, and no lookup is made.
                if (listEffectIDs[i] != 0)
                {
                    this.listEffectTypes[i] = GameWorldUtil.GetEffectTypeByID(listEffectIDs[i]);
                    soundCode[i] = GameWorldUtil.GetEffectSoundCodeByID(listEffectIDs[i]);
                    // If the sound code is not positive or the table has no row for it,
                    // soundFileName[i] keeps the array default of null, not string.Empty.
                    if (soundCode[i] > 0)
                    {
                        soundRscInfo tbl;
                        if (TableManager.Get().m_SoundRscInfoTable.GetData(soundCode[i], out tbl))
                        {
                            soundFileName[i] = tbl.soundCodeName;
                        }
                    }
                }
			    else
			    {
				    this.listEffectTypes[i] = EFFECT_TYPE.MAX;
				    soundCode[i] = 0;
				    soundFileName[i] = string.Empty;
                }
			}

			this.LookTarget = lookTarget;
			m_nDuration = 0;
			eType = TYPE.NORMAL;
			m_posEffect = GameWorldPosition.zero;
		}

		public void SetPosition( GameWorldPosition pos )
		{
			eType = TYPE.POSITION;
			m_posEffect = pos;
		}

		public void SetProjectile( Entity target, int nDuration, bool bFromCaster )
		{
			if ( bFromCaster )
			{
				eType = TYPE.PROJECTILE_CASTER_TO_TARGET;
			}
			else
			{
				eType = TYPE.PROJECTILE_TARGET_TO_CASTER;
			}
			this.LookTarget = target;
			m_nDuration = nDuration;
		}

		public void SetProjectile( GameWorldPosition position, int nDuration )
		{
			eType = TYPE.PROJECTILE_CASTER_TO_POINT;
			this.m_nDuration = nDuration;
			this.m_posEffect = position;
		}

		public void SetLine( Entity target, int nDuration )
		{
			eType = TYPE.LINE_CASTER;
			this.m_nDuration = nDuration;
			LookTarget = target;
		}

		public EFFECT_TYPE[] listEffectTypes;
		public Entity LookTarget;
		public int m_nDuration;
		public TYPE eType;
		public GameWorldPosition m_posEffect;

        public long[] soundCode;
        public string[] soundFileName;

        public enum TYPE
		{
			NORMAL,
			/// <summary>
			/// CASTER_BONE shares the value 0 with NORMAL, so the two names compare equal.
			/// </summary>
			CASTER_BONE = NORMAL,
			POSITION,
			PROJECTILE_CASTER_TO_TARGET,
			PROJECTILE_CASTER_TO_POINT,
			PROJECTILE_TARGET_TO_CASTER,
			LINE_CASTER
		} ;
	} ;

}
