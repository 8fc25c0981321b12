using UnityEngine;
using UnityEngine.UI;

public class DialogUI : MonoBehaviour
{	
    private static DialogUI m_Instance;

    public PveTextBox textBox;

    public static DialogUI Get()
	{
		return m_Instance;
	}	
			    
    void Awake()
    {
		// First instance wins; later ones keep their own text box but are not returned by Get().
		if( m_Instance == null )
		{
			m_Instance = this;
		}

        // Throws if the child "CommunityTextBox" is missing.
        textBox = transform.Find("CommunityTextBox").GetComponent<PveTextBox>();
    }

    // Use this for initialization
    void Start () {}

    // Update is called once per frame
    void Update () {}
}
