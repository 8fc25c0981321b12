using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One reward entry showing the name and icon of an earned equipment item.
/// </summary>
public class ResultItemEquip : MonoBehaviour
{
    // 장비 이름
    public UILabel _itemName;
    // 장비 레벨
    public UILabel _itemLevel;
    // 장비 스프라이트
    public UISprite _itemSprite;

    // 내가 얻은 장비 아이템
    int _equID;

    // Use this for initialization
    private void Awake()
    {
        InitializeElement();
    }

    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }

    // 엘리먼트를 초기화 시키고 리스트로 묶어 준다
    public void InitializeElement()
    {
        // 장비명
        _itemName = transform.Find(PVEPath._itemnamelabel).GetComponent<UILabel>();
        // 장비 레벨
        _itemLevel = transform.Find(PVEPath._itemlevellabel).GetComponent<UILabel>();
        // 장비 스프라이트
        _itemSprite = transform.Find(PVEPath._itemitemsprite).GetComponent<UISprite>();
        // Starts empty so nothing shows until SetInfo runs.
        _itemName.text = string.Empty;
        _itemLevel.text = string.Empty;
    }

    // 스프라이트와 이름, 레벨을 설정한다.
    public void SetInfo(int equipID)
    {
        _equID = equipID;
        
        equipInfo info;
        TableManager.Get().m_EquipInfoTable.GetData(_equID, out info);

        // 강화단계는 0으로 고정입니다.
        _itemLevel.text = string.Empty;

        // When the id is not in the table, the sprite and name stay as they were and only the
        // level is cleared.
        if (info != null)
        {
            _itemSprite.spriteName = info.icon;
            
            // The item name is looked up with the equipment id itself as the text key.
            LanguageString strinfo = LocalizationManager.Instance.GetTextAllValue(_equID, LanguageDefine.Type.Item);
            
            _itemName.text = strinfo.name;
        }
    }

}
