using UnityEngine;

/// <summary>
/// Holds no state or behaviour, so adding it to an object changes nothing.
/// </summary>
public class ResourceNameConvert : MonoBehaviour 
{
	public ResourceNameConvert()
	{
	}

	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
