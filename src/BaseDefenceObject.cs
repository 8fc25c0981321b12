/*
 * Puts a square collider of side nCollSize at a given position, registers itself with the
 * GameWorld and reports collisions. When an Entity whose player type differs from the local user's
 * collides with it, a PVE_DEFENCEOBJECT_COLLIDER_ENTER notification is posted with that entity and
 * the index set through SetGameIndex.
 */
using UnityEngine;
using System;


public class BaseDefenceObject : GameWorldObject {

	/// <summary>
	/// Stays 0 until SetGameIndex is called, and that value is what every collision notification
	/// reports.
	/// </summary>
	private int m_thisObjectGameIndex;

	public BaseDefenceObject(GameWorldPosition pos, int nCollSize, ZALRANEXPlayerType ePlayertype) {
		Position = pos;
		PhysicsComponent a = PhysicsComponent.CreateEntityPhysicsComponent (this, nCollSize, nCollSize, PhysicsComponent.TYPE.COLLIDER);
		m_ePlayerType = ePlayertype;
		a.SetCategory (PhysicsComponent.CATEGORY.MAP_OBJECT);
		a.AddLayer(PhysicsComponent.CATEGORY.PLAYER1_GROUND | PhysicsComponent.CATEGORY.PLAYER2_GROUND);
		AddComponent (a);
		// The object is registered while it is still being constructed, so a new instance is in
		// the world as soon as the constructor returns.
		GameWorld.Get().AddGameWorldObject(this);
	}

	public override GameWorldObject.Type GetGameWorldObjectType() { return GameWorldObject.Type.GameObject; }

	public override void UpdateGameWorld(int nDeltaMilliSec) {

	}

	public void SetGameIndex(int index){
		m_thisObjectGameIndex = index;
	}

	public override void CollisionEventListener (GameWorldObject objCollision)
	{
		Entity entity = objCollision as Entity;

		if (entity != null && (entity.GetPlayerType () != GameWorld.Get ().eUserPlayerType)) {
			GameWorldEventManager.Get ().PostNotification (
				WORLD_EVENT_TYPE.PVE_DEFENCEOBJECT_COLLIDER_ENTER, // 충돌이 시작됨
				entity, // 충돌 주체
				m_thisObjectGameIndex // 충돌된 방어 오브젝트의 표 인덱스
			);
		}
	}
}
