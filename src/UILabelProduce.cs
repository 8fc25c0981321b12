/*
 * NGUI UILabel that only adds a public long field, m_labelTextKey.
 */
using UnityEngine;

public class UILabelProduce : UILabel
{
    public long m_labelTextKey;
}
