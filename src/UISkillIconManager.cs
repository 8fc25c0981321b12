/*
 * Looks up three child UISkillIcon buttons, Button_Hero_Skill_1 to Button_Hero_Skill_3, in Awake,
 * hides itself in Start, and binds a hero's skills to them in Init. The first two buttons get the
 * hero's skill slots 0 and 1. The third gets slot 2 plus the hero's talent skill ID as its passive
 * code.
 */
using UnityEngine;

public class UISkillIconManager : MonoBehaviour {

    public UISkillIcon[] m_objSkillIcon;

    void Awake()
    {
        // This replaces any array assigned in the inspector with exactly three looked-up entries.
        m_objSkillIcon = new UISkillIcon[3];
        for (int i = 0; i < 3; i++)
        {
            m_objSkillIcon[i] = UnityUtil.FindChildComponent<UISkillIcon>(this.gameObject, "Button_Hero_Skill_" + (i + 1).ToString());
        }
    }

    // Use this for initialization
    void Start () {
        // The whole object starts deactivated, so the buttons stay hidden until it is activated
        // again.
        this.gameObject.SetActive(false);
    }

    public void Init(Entity ettHero)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i < 2)
            {
                m_objSkillIcon[i].SetSkillData(ettHero.GetSkillInformation(i), ettHero.ePlayerType);
            }
            else
            {
                // During a tutorial the talent ID is first overwritten with the hero table's first
                // passive skill, so the third button shows that passive.
                if( TutorialManager.Get() != null && TutorialManager.Get().isPlay() == true )
                {
                    heroInfo info = new heroInfo();
                    TableManager.Get().m_HeroInfoTable.GetData(ettHero.lEntityCode, out info);
                    if( info.passiveSkill != null && info.passiveSkill.Count > 0 )
                    {
                        ettHero.m_talentSkillID = info.passiveSkill[ 0] ;
                    }
                }
                m_objSkillIcon[i].SetSkillData(ettHero.GetSkillInformation(i), ettHero.ePlayerType, ettHero.m_talentSkillID);
            }
        }
    }

}
