/*
 * Shows a win count and, in the coin slot, either the coin amount or, when nCoin is negative (the
 * default -1), the 'on' box object instead.
 */
using UnityEngine;

public class UIInGameResultTodayBonusInfoBox : MonoBehaviour
{
	public UILabel labelWin;
	public GameObject objBoxOn;
	public UILabel	labelCoin;

    public void SetData( int nWin, int nCoin = -1 )
    {
        labelWin.text = nWin.ToString();

        if( nCoin < 0 )
        {
            objBoxOn.SetActive( true );
            labelCoin.gameObject.SetActive( false );
        }
        else
        {
            objBoxOn.SetActive( false );
            labelCoin.gameObject.SetActive( true );
            labelCoin.text = nCoin.ToString();
        }
    }
}
