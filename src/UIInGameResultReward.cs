/*
 * Fills the match-result reward panel with three rows: hero-kill honor, hero-kill gold and
 * tower-destroy gold, plus one icon per kill or tower. SetData writes the amounts, shows the
 * amount labels and hides every limit label. Each Set...Limit method then swaps one row over to
 * its limit label, so it has to be called after SetData, or SetData hides the limit label again.
 * Start replays an attached fade-in tween.
 */
using UnityEngine;

public class UIInGameResultReward : MonoBehaviour
{
	public UILabel	labelHeroKillHonorLimit;
    public UILabel	labelHeroKillHonor;
	public GameObject	objHeroKillHonorHotTime;
	public UILabel	labelHeroKillHonorName;
	public UILabel	labelHeroKillGoldLimit;
	public UILabel	labelHeroKillGold;
	public GameObject[]	objKillHeroIcon;

	public UILabel	labelTowerDestroyGoldLimit;
	public UILabel	labelTowerDestroyGold;
	public GameObject[]	objTowerDestroyIcon;

	// Use this for initialization
	void Start ()
	{
        // Restarts the attached TweenAlpha from its beginning; with no tween the panel simply
        // appears as it is.
        TweenAlpha ta = GetComponent<TweenAlpha>();
        if( ta != null )
        {
            ta.ResetToBeginning();
            ta.PlayForward();
        }
	}

    public void SetData( bool bWin, int nKillHeroHonor, bool bKillHeroHonorHotTime, int nKillHeroCnt, int nKillHeroGold, int nDestroyTowerCnt, int nDestroyTowerGold )
    {
        if( bKillHeroHonorHotTime )
        {
            objHeroKillHonorHotTime.SetActive( true );
        }
        else
        {
            objHeroKillHonorHotTime.SetActive( false );
        }
        labelHeroKillHonor.text = string.Format( "+{0}", nKillHeroHonor );
        labelHeroKillHonor.gameObject.SetActive( true );
        labelHeroKillHonorLimit.gameObject.SetActive( false );
        // The honor row title uses text 486 after a win and 487 after a loss.
        if( bWin )
        {
            labelHeroKillHonorName.text = string.Format( LocalizationManager.Instance.GetTextAllValue( 486, LanguageDefine.Type.Common ).name );
        }
        else
        {
            labelHeroKillHonorName.text = string.Format( LocalizationManager.Instance.GetTextAllValue( 487, LanguageDefine.Type.Common ).name );
        }
        // Lights the first nKillHeroCnt icons, capped by the array length; for example 5 kills
        // with 3 icons lights 3. Icons past the count are not switched off here, so they keep
        // their prior state.
        for( int i=0; i<nKillHeroCnt && i<objKillHeroIcon.Length; ++i )
        {
            objKillHeroIcon[i].SetActive( true );
        }
        labelHeroKillGold.text = string.Format( "+{0}", nKillHeroGold );
        labelHeroKillGold.gameObject.SetActive( true );
        labelHeroKillGoldLimit.gameObject.SetActive( false );

        // Same capped lighting for destroyed towers.
        for( int i = 0; i < nDestroyTowerCnt && i < objTowerDestroyIcon.Length; ++i )
        {
            objTowerDestroyIcon[i].SetActive( true );
        }
        labelTowerDestroyGold.text = string.Format( "+{0}", nDestroyTowerGold );
        labelTowerDestroyGold.gameObject.SetActive( true );
        labelTowerDestroyGoldLimit.gameObject.SetActive( false );
    }

    /// <summary>
    /// Replaces only the honor amount with text 490 formatted with nMax; the kill icons are left
    /// alone.
    /// </summary>
    public void SetHonorLimit( int nMax )
    {
        labelHeroKillHonorLimit.gameObject.SetActive( true );
        labelHeroKillHonorLimit.text = string.Format( LocalizationManager.Instance.GetTextAllValue( 490, LanguageDefine.Type.Common ).name, nMax );
        labelHeroKillHonor.gameObject.SetActive( false );
    }

    /// <summary>
    /// Unlike the honor limit, this also hides every kill icon, whatever count SetData lit.
    /// </summary>
    public void SetHeroGoldLimit( int nMax )
    {
        labelHeroKillGoldLimit.gameObject.SetActive( true );
        labelHeroKillGoldLimit.text = string.Format( LocalizationManager.Instance.GetTextAllValue( 490, LanguageDefine.Type.Common ).name, nMax );
        labelHeroKillGold.gameObject.SetActive( false );

        for( int i = 0; i < objKillHeroIcon.Length; ++i )
        {
            objKillHeroIcon[i].SetActive( false );
        }
    }
    
    /// <summary>
    /// Tower version of the gold limit swap; it also hides all tower icons.
    /// </summary>
    public void SetTowerGoldLimit( int nMax )
    {
        labelTowerDestroyGoldLimit.gameObject.SetActive( true );
        labelTowerDestroyGoldLimit.text = string.Format( LocalizationManager.Instance.GetTextAllValue( 490, LanguageDefine.Type.Common ).name, nMax );
        labelTowerDestroyGold.gameObject.SetActive( false );

        for( int i = 0; i < objTowerDestroyIcon.Length; ++i )
        {
            objTowerDestroyIcon[i].SetActive( false );
        }
    }
}
