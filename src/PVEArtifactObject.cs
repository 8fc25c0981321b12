/*
 * A scene component that asks the game world to create a base-defence object, then keeps that
 * object tagged with the given game index until the component is destroyed.
 */
using UnityEngine;

public class PVEArtifactObject : MonoBehaviour
{
	private BaseDefenceObject baseDefence;
    
	// Use this for initialization
	void Awake ()
	{
	}

	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OnDestroy()
	{
		baseDefence = null;
	}

	public void CreateBaseDefenceObject(GameWorldPosition pos, int nCollSize, SSGPlayerType ePlayerType,int index)
	{
		baseDefence = GameWorld.Get().CreateBaseDefenceObject (pos, nCollSize, ePlayerType);
		baseDefence.SetGameIndex(index);
	}

	public void RegistEvent()
	{

	}

	public void RemoveEvent()
	{

	}

	public void WorldEventListner()
	{

	}
}
