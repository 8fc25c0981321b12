/*
 * Holds the UI hierarchy paths, child names and resource paths that the PVE screens look up by
 * string. Entries with slashes are walked one segment at a time by Transform.Find. Bare names are
 * matched only against the direct children of whatever transform the lookup starts from, as
 * PVEPause and PVEStageNext do from their own transforms. A lookup that misses returns null, and
 * those two classes chain GetComponent straight onto it, so a renamed object or an edited string
 * throws a NullReferenceException when they wake. The fields are static and writable, so any
 * reassignment changes the lookup for every later caller.
 */
using UnityEngine;

public class PVEPath
{
    //레벨업 UI
    public static string _leveluplabel              = "Label_Level_Up";
    /// <summary>
    /// Like the other bare names in this class, this resolves relative to the transform that Find
    /// is called on, not from a scene root.
    /// </summary>
    public static string _levelupnumber             = "Label_Level_Up_Num";
    public static string _levelupsprite             = "Sprite_Deco";

    //결과 UI
    public static string _resultbuttonnext          = "Group_Button/Button_Next";
    /// <summary>
    /// The result buttons share the Group_Button prefix with the pause buttons, so the transform
    /// the lookup starts from decides which panel's button is found.
    /// </summary>
    public static string _resultbuttonok            = "Group_Button/Button_Ok";
    public static string _resultbuttonagain         = "Group_Button/Button_Again";
    public static string _resultbuttoncamp          = "Group_Button/Button_Camp";
    /// <summary>
    /// Unlike the Group_Button entries above, these begin at PVE_Result, so they resolve from the
    /// object that holds PVE_Result as a child.
    /// </summary>
    public static string _resultexplabel            = "PVE_Result/Group_Victory/Group_Exp/Label_Level_Num";
    public static string _resultexpsprite           = "PVE_Result/Group_Victory/Group_Exp/Sprite_Exp_Gauge";
    public static string _resultitemgrid            = "Group_Item_Ver/GetItemGroup/Group_Item";
    public static string _resultcoinlabel           = "Group_Item_Ver/Group_Item_Coin/Group_Coin/Label_Coin";

    //인게임 UI
    public static string _tweentime                 = "InGame_UI/Anchor_Top/Group_Time_Bar";
    /// <summary>
    /// Label_Time also appears as _stepTimeLabelString under the bottom skill-info timer; only the
    /// starting transform tells the two labels apart.
    /// </summary>
    public static string _timeleftlabel             = "InGame_UI/Anchor_Top/Group_Time_Bar/Label_Time";
    public static string _timetext                  = "InGame_UI/Anchor_Top/Group_Time_Bar/Label_Text";

    public static string _gamestartbutton           = "InGame_UI/Anchor_Top/Gruop_Button/Button_Start_Ok";
    public static string _gamestartnone             = "InGame_UI/Anchor_Top/Gruop_Button/Button_Start_No";

    public static string _stepname                  = "InGame_UI/Anchor_Top_Rignt/Group_Step_Gauge/Label_Step_Name";
    public static string _stepgauge                 = "InGame_UI/Anchor_Top_Rignt/Group_Step_Gauge/Sprite_Step_Gauge";
    public static string _stepmypos                 = "InGame_UI/Anchor_Top_Rignt/Group_Step_Gauge/Sprite_My_Position";


    /// <summary>
    /// Has no path segments, so it is found only as a direct child of the hero item the lookup
    /// starts from.
    /// </summary>
    public static string _herounable                = "Group_Unable";                       //사용불가

    public static string _herolevelobject           = "Group_Level";                        //레벨
    public static string _herolevellabel            = "Group_Level/Label_Level";            //레벨레이블

    public static string _herotypeobject            = "Group_Type";                         //타입오브젝트

    /// <summary>
    /// Points at a different child from _heroportrait, which names Sprite_Character.
    /// </summary>
    public static string _heroportrait2              = "Sprite_Hero_Character";              //영웅초상화
    public static string _herounableport             = "Sprite_Hero_UnAble";                  //사용불가
    

    /// <summary>
    /// Ends in an underscore, so it is not a complete child name; Transform.Find matches names
    /// literally, so the lookup succeeds only once the rest of the name is appended.
    /// </summary>
    public static string _heropossible              = "InGame_UI/Anchor_Top_Left/Group_Hero_Gauge/Group_Heart_Full/Sprite_Hero_Heart_"; //영웅기능횟수 스프라이트

    public static string _costobject                = "InGame_UI/Anchor_Bottom/Group_Cost";                                             //코스트
    public static string _costlabel                 = "InGame_UI/Anchor_Bottom/Group_Cost/Label_Cost_Num";

    public static string _stepreadyobject           = "InGame_UI/Anchor_Center/Group_Ready";                                            //준비오브젝트
    /// <summary>
    /// The start and ready sprite names are bare, so they resolve only when Find is called on their
    /// direct parent.
    /// </summary>
    public static string _stepstartsprite           = "Sprite_Start";                                                                   //시작스프라이트
    public static string _stepreadysprite           = "Sprite_Ready";                                                                   //준비스프라이트
    /// <summary>
    /// PVEStageNext calls Find with this on its own transform, so Button_Next must be a direct
    /// child of the object carrying that component.
    /// </summary>
    public static string _nextstep                  = "Button_Next";                                                                    //다음

    /// <summary>
    /// Also ends in an underscore, so on its own it names no object and needs a suffix before Find
    /// can match it.
    /// </summary>
    public static string _bottomheroitem            = "InGame_UI/Anchor_Bottom/Button_Hero_Frame_";
    /// <summary>
    /// The same string is stored separately in _textname; the two fields are independent, so
    /// changing one leaves the other as it is.
    /// </summary>
    public static string _itemnamelabel             = "Label_Name";
    public static string _itemcountlabel            = "Label_Count";
    public static string _itemlevellabel            = "Label_Level";
    public static string _itemmaterialsprite        = "Sprite_Material";

    /// <summary>
    /// The timer group is a full path but its label is a bare name, so finding the label takes a
    /// second Find on the group's transform.
    /// </summary>
    public static string _groupStepTimerString = "InGame_UI/Anchor_Bottom/Anchor_Bottom_SkillInfo/Group_Time_Bar";
    public static string _stepTimeLabelString = "Label_Time";

    public static string _skillExplanString = "InGame_UI/Anchor_Bottom/Anchor_Bottom_SkillInfo/Button_SkillInfo";
    /// <summary>
    /// Both arrow names are bare, so each must be a direct child of the object the lookup starts
    /// from.
    /// </summary>
    public static string _skillExplanSprOpenString = "Sprite_Arrow_Open";
    public static string _skillExplanSprCloseString = "Sprite_Arrow_Close";

    public static string _deployButtonString = "InGame_UI/Anchor_Bottom/Anchor_Bottom_SkillInfo/Button_Position";

    //장비 리소스
    public static string _rscequip = "UI/PVEUI/Item_Equipment";
    /// <summary>
    /// Names the same asset file as _rscequip under a shorter folder prefix, so renaming the asset
    /// means editing both strings.
    /// </summary>
    public static string _rscequip_assetbundle = "UI/Item_Equipment";
    //텍스트박스
    public static string _textboxalpha              = "Group_TextBox";
    /// <summary>
    /// The right, right-small, left and left-small boxes all sit under Group_TextBox, the same
    /// object _textboxalpha names.
    /// </summary>
    public static string _textrightobject           = "Group_TextBox/Anchor_Bottom_Right/Group_Right";
    public static string _textrightsmall_object     = "Group_TextBox/Anchor_Bottom_Right/Group_Right_Small";
    public static string _textleftobject            = "Group_TextBox/Anchor_Bottom_Left/Group_Left";
    public static string _textleftsmall_object      = "Group_TextBox/Anchor_Bottom_Left/Group_Left_Small";

    public static string _texttext                  = "Label_Text";
    public static string _textname                  = "Label_Name";
    public static string _textbutton                = "Sprite_Button_Next";
    public static string _textcharacter             = "Sprite_Character";
    /// <summary>
    /// Composite format string: string.Format fills {0}, so formatting with 12 gives
    /// Texture/HeroPortrait/12.
    /// </summary>
    public static string _heroTextureRes            = "Texture/HeroPortrait/{0}";

    public static string _textbackblack             = "Group_TextBox/Sprite_Black";
    public static string _textskipBtn               = "Group_TextBox/Anchor_Top_Rignt/SkipButton";

    //일시정지 UI
    public static string _pausesoundon              = "Group_Button/Button_Sound/Button_Sound_ON";
    /// <summary>
    /// The music and effect toggles end in identically named children, so only the Button_Sound or
    /// Button_Effect_Sound segment separates them.
    /// </summary>
    public static string _pausesoundoff             = "Group_Button/Button_Sound/Button_Sound_OFF";

    public static string _pauseeffectsoundon        = "Group_Button/Button_Effect_Sound/Button_Sound_ON";
    public static string _pauseeffectsoundoff       = "Group_Button/Button_Effect_Sound/Button_Sound_OFF";

    public static string _pausevibe                 = "Group_Button/Button_Vibrate";
    /// <summary>
    /// Both vibrate paths run through _pausevibe, the group that PVEPause deactivates as a whole at
    /// the end of its initialization.
    /// </summary>
    public static string _pausevibeon               = "Group_Button/Button_Vibrate/Button_Vibrate_ON";
    public static string _pausevibeoff              = "Group_Button/Button_Vibrate/Button_Vibrate_OFF";

    /// <summary>
    /// PVEPause looks up Sprite_ON under each of its three ON buttons and Sprite_OFF under each of
    /// its three OFF buttons, so every one of those buttons needs a direct child with exactly this
    /// name.
    /// </summary>
    public static string _pausespriteon             = "Sprite_ON";
    public static string _pausespriteoff            = "Sprite_OFF";
    /// <summary>
    /// The continue and give-up buttons are found only to attach click handlers; PVEPause keeps no
    /// field for them.
    /// </summary>
    public static string _pausecontinue             = "Group_Button/Button_Continue";
    public static string _pausegiveup               = "Group_Button/Button_Give_Up";

    //메세지 UI
    public static string _notice                    = "Group_Top_Notice";
    public static string _noticelabel               = "Group_Top_Notice/Label_Notice";

    //결과
    public static string _victoryobject             = "PVE_Result/Group_Victory";
    /// <summary>
    /// The victory and defeat groups are siblings under PVE_Result, and their buttons below repeat
    /// the same Left and Right grouping with different button names.
    /// </summary>
    public static string _defeatobject              = "PVE_Result/Group_Defeat";

    public static string _victoryrewardLabel        = "PVE_Result/Group_Victory/Group_Reward/Label";
    public static string _victoryrewardLabelNumber  = "PVE_Result/Group_Victory/Group_Reward/Label_Piece";

    public static string _victory_reward            = "PVE_Result/Group_Victory/Group_Reward";
    public static string _victory_reward_equip      = "PVE_Result/Group_Victory/Group_Reward/Group_Equipment";
    public static string _victory_rewad_item        = "PVE_Result/Group_Victory/Group_Reward/Group_Item";

    public static string _itemitemsprite            = "Sprite_Item";

    public static string _victoryButtonNext          = "PVE_Result/Group_Victory/Group_Button_Right/Button_Next";
    public static string _victoryButtonCamp         = "PVE_Result/Group_Victory/Group_Button_Left/Button_Camp";

    public static string _defeatButtonAgain           = "PVE_Result/Group_Defeat/Group_Button_Right/Button_Again";
    public static string _defeatButtonCamp            = "PVE_Result/Group_Defeat/Group_Button_Left/Button_Camp";

    //인게임 UI
    public static string _ingametopsteptitle = "InGame_UI/Anchor_Top_Left/Group_Step_Title/Label_Step_Title";

    /// <summary>
    /// Shares the Anchor_Top_Rignt segment with the step gauge paths above, so all of them depend
    /// on that exact object name.
    /// </summary>
    public static string _gamepause = "InGame_UI/Anchor_Top_Rignt/Group_Button/Button_Pause";

    //인게임 영웅 UI
    public static string _heroitem = "InGame_UI/Anchor_Top_Left/Group_MyHero/Group_Character_Frame/Group_Frame_";
    public static string _herotypesprite = "Group_Type/Sprite_Type_Class";
    public static string _herodeath = "Group_Death";
    public static string _heroeffect = "Sprite_Effect";
    public static string _heroportrait = "Sprite_Character";

    //인게임 UI 알림
    public static string _mininotice = "InGame_UI/Anchor_Center/Group_Mini_Notice";
    public static string _mininoticelabel = "InGame_UI/Anchor_Center/Group_Mini_Notice/Label_Notice";

    //스탭알림
    public static string _stepnotice = "InGame_UI/Anchor_Center/Group_Step_Notice";
    /// <summary>
    /// Reaches two levels below the step notice group, through Sprite_Step, to the number sprite.
    /// </summary>
    public static string _stepnoticeSprite = "InGame_UI/Anchor_Center/Group_Step_Notice/Sprite_Step/Sprite_Num";

    //유닛코스트
    public static string _herocost = "InGame_UI/Anchor_Bottom_Left/Group_Cost";
    /// <summary>
    /// Resolves under Anchor_Bottom_Left, while _costlabel resolves under Anchor_Bottom, so the two
    /// cost labels are separate objects.
    /// </summary>
    public static string _herocostlabel = "InGame_UI/Anchor_Bottom_Left/Group_Cost/Label_Cost_Num";

    //미장착아이템
    public static string _unitnone = "InGame_UI/Anchor_Bottom_Left/Group_Empty/Card_Unit_None_";

    //스킬
    public static string _heroskillitem = "InGame_UI/Anchor_Bottom_Right/GroupSkill/Button_Hero_Skill_";         //버튼
    /// <summary>
    /// Names the group that holds the skill buttons, one level above them.
    /// </summary>
    public static string _heroskilltween = "InGame_UI/Anchor_Bottom_Right/GroupSkill";                          //트임셋팅

    //유닛아이템
    public static string _unitgrid = "InGame_UI/Anchor_Bottom_Left/Group_Unit_Scroll/Parent_Prefab_Scroll_UnitList";
    public static string _skilldesc = "InGame_UI/Anchor_Bottom_Right/SkillInfoLabelGroup";
    /// <summary>
    /// The skill entries from here to _skillcooltime are relative names; those starting with Mask/
    /// sit one level down inside a Mask child.
    /// </summary>
    public static string _skillrink = "Sprite_Hero_Rink_Skill";
    public static string _skillchar = "Mask/Sprite_Hero_Character";
    public static string _skillcharbg = "Mask/Sprite_Hero_Character_BG";
    public static string _skillgauge = "Sprite_Hero_Gauge";
    public static string _skillclickeffect = "Mask/Sprite_Button_Effect";
    public static string _skillcooltime = "Mask/Sprite_CoolTime";
    public static string _unitclick = "Sprite_Click_Effect";
    /// <summary>
    /// The unit-card names are relative to one card; _unittypesprite holds the same string as
    /// _herotypesprite.
    /// </summary>
    public static string _unitnum = "Label_Num";
    public static string _unittypesprite = "Group_Type/Sprite_Type_Class";
    public static string _unitcostlabel = "Group_Cost/Label_Cost";
    public static string _unitcharsprite = "Group_Unit_Character/Sprite_Unit_Char";
    /// <summary>
    /// Like the equipment paths, the unit item asset has a UI/PVEUI form and a shorter UI form for
    /// the asset bundle case.
    /// </summary>
    public static string _unititemobjectpath = "UI/PVEUI/Button_Unit_Item";
    public static string _unititemobjectpath_assetbundle = "UI/Button_Unit_Item";
    public static string _unitenable = "ImpossibleBG";
    public static string _unitexist = "Group_Dath";
    /// <summary>
    /// A bare name, found only among the direct children of the transform the lookup starts from.
    /// </summary>
    public static string _unitdeployarea = "UnitDeployPlan";
}
