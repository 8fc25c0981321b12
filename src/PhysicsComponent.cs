/*
 * Resolves 2D collisions between game objects on integer world coordinates, for circle and
 * axis-aligned rectangle bodies. Each body has a category it belongs to and a mask of categories
 * it reacts to. CheckCollision is called on a pair: it filters by active state, mask and FIXED
 * types, notifies both owners through CollisionEventListener and, unless either body is a
 * COLLIDER, pushes them apart. UpdateComponent copies the body position onto its owner each tick
 * when auto-sync is on, so pushes from CheckCollision reach the owner on the next update. It also
 * refreshes the active flag from the owner's IGNORE_COLISION mez.
 */
using System;
using UnityEngine;


public class PhysicsComponent : GameWorldObjectComponent
{
	/// <summary>
	/// Each value is a single bit, so categories combine with | into a mask; ALL sets every bit
	/// except the sign bit.
	/// </summary>
	[Flags]
	public enum CATEGORY
		{
			NONE				= 0,
			MAP_OBJECT			= 1 << 0,
			PLAYER1_GROUND	    = 1 << 1,
			PLAYER1_FLY			= 1 << 2,
			PLAYER2_GROUND		= 1 << 3,
			PLAYER2_FLY			= 1 << 4,
			LAYER5				= 1 << 5,
			LAYER6			    = 1 << 6,
			LAYER7				= 1 << 7,
			ALL					= 0x7FFFFFFF
		}
	
	public enum SHAPE {CIRCLE, RECT}
	/// <summary>
	/// FIXED bodies are never moved by a circle push and two FIXED bodies are never tested;
	/// COLLIDER bodies only raise events; SEMI_FIXED and DYNAMIC are treated alike by
	/// CheckCollision.
	/// </summary>
	public enum TYPE {FIXED, SEMI_FIXED, DYNAMIC, COLLIDER}

	public const GameWorldObject.COMPONENT eComponentType = GameWorldObject.COMPONENT.PHYSICS;
	// 소속 될 카테고리
	private PhysicsComponent.CATEGORY m_Category;
	// 자신이 충돌할 카테고리
	private PhysicsComponent.CATEGORY m_layerMaskFlags;

// variable
	private GameWorldPosition	m_position;
	private int	m_nRadius;
	private int m_nWidth;
	private int m_nHeight;
	private readonly SHAPE		m_eShape;
	private TYPE				m_eType;
	private bool				m_bAutoSync;
	private int m_nWeight;

	private bool 				m_bActiveCollision;

	/// <summary>
	/// Cached result of casting the owner to Entity, refreshed in each UpdateComponent.
	/// </summary>
	private Entity ettOwner;

	// constructor
	public PhysicsComponent( int nRadius, int nWeight, GameWorldObject objOwner )
	{
		// Circle body: position and type keep their defaults and the collision flag starts false,
		// so CreateEntityPhysicsComponent sets all three afterwards.
		m_nRadius	= nRadius;
		m_eShape	= PhysicsComponent.SHAPE.CIRCLE;
		m_objOwner  = objOwner;
		m_bAutoSync = true;

		this.m_nWeight = nWeight;
	}

	/// <summary>
	/// Owner, radius, weight and type are never stored, so a body built here has no owner.
	/// </summary>
	public PhysicsComponent(int x, int y, int w, int h)
	{
		m_position = new GameWorldPosition(x, y);
		m_bActiveCollision = true;
		m_nWidth = w;
		m_nHeight = h;
		m_eShape	= PhysicsComponent.SHAPE.RECT;
		m_bAutoSync = true;
	}

	public override GameWorldObject.COMPONENT GetCompoenetType()
	{
		return GameWorldObject.COMPONENT.PHYSICS;
	}

// func
	public void		SetCategory( CATEGORY eCategory )			{	m_Category = eCategory; }	

	public CATEGORY		layerMaskFlags				{ get { return m_layerMaskFlags; } }

	public void			AddLayer(CATEGORY eLayer) { m_layerMaskFlags |= eLayer; }
	/// <summary>
	/// Clears only the given bits; other bits in the mask stay set.
	/// </summary>
	public void			RemoveLayer(CATEGORY eLayer) { if ((m_layerMaskFlags & eLayer) != 0) { m_layerMaskFlags &= ~eLayer; } }
	public void			ResetLayer() { m_layerMaskFlags = CATEGORY.NONE; }
	
	/// <summary>
	/// True when the two values share any bit, e.g. mask MAP_OBJECT|PLAYER1_GROUND against
	/// PLAYER1_GROUND; NONE never matches anything.
	/// </summary>
	public bool			CheckLayer(CATEGORY eCategory) { bool bRet = false; if ((eCategory & m_layerMaskFlags) != 0) { bRet = true; } return bRet; }
	public static bool	CheckLayer( CATEGORY eCategory, CATEGORY eLayerFlag ) { bool bRet = false; if ((eCategory & eLayerFlag) != 0) { bRet = true; } return bRet; }



// 속성
	public GameWorldPosition	Position				{ get { return m_position; } set { m_position = value; } }
	/// <summary>
	/// Unity's x and z axes map to world X and Y; the height y is dropped.
	/// </summary>
	public void SetPosition(Vector3 pos)			{
		m_position.nX = GameWorldUtil.GetInt(pos.x);
		m_position.nY = GameWorldUtil.GetInt(pos.z);
	}

	public int				nRadius					{ get { return m_nRadius; } }
	public SHAPE			eShape					{ get { return m_eShape; } }
	public TYPE				eType					{ get { return m_eType; } set { m_eType = value; } }
	public bool				bAutoSync				{ get { return m_bAutoSync; } }
	public bool				bActive					{ get { return m_bActiveCollision; } }

	public void SetActive(bool bActive)				{ m_bActiveCollision = bActive; }

// 기능
	public void CheckCollision(ref PhysicsComponent phyNear )
	{
		if (m_bActiveCollision == false || phyNear.bActive == false)
			return;

		// Only this body's mask is tested against the other's category, so the result can depend
		// on which body of the pair makes the call.
		if (this.CheckLayer(phyNear.m_Category) == false)
			return;

		// A pair of FIXED bodies is skipped entirely, with no event raised.
		if (this.eType == TYPE.FIXED && phyNear.eType == TYPE.FIXED)
			return;

		if ( this.eShape == SHAPE.CIRCLE && phyNear.eShape == SHAPE.CIRCLE )
		{
			int nDist = GameWorldPosition.Distance(this.Position, phyNear.Position);
			// Overlap is the sum of the radii minus the centre distance, e.g. radii 300 and 200 at
			// distance 400 give 100; zero or less means touching or apart.
			int nOverlapDist = (m_nRadius + phyNear.m_nRadius) - nDist;
			
			if ( 0 < nOverlapDist )
			{
				// Both owners are notified before any push, COLLIDER pairs included.
				this.m_objOwner.CollisionEventListener(phyNear.m_objOwner);
				phyNear.m_objOwner.CollisionEventListener(this.m_objOwner);

				if (eType == TYPE.COLLIDER || phyNear.eType == TYPE.COLLIDER)
					return;

				// A FIXED body stays put and pushes the other the full overlap, along the
				// direction from the fixed centre to the other.
				if (this.eType == TYPE.FIXED && phyNear.eType != TYPE.FIXED)
				{
					GameWorldPosition gameWorldPosition = (phyNear.Position - this.Position);
					// Coincident centres give no direction, so a random offset is used instead.
					if (gameWorldPosition == GameWorldPosition.zero)
					{
						// can't move 
						int nRandX = GameWorldUtil.Get().GetRandomRange(0, 2000) - 1000;	// -1000 ~ 1000
						int nRandY = GameWorldUtil.Get().GetRandomRange(0, 2000) - 1000;	// -1000 ~ 1000
						gameWorldPosition = new GameWorldPosition(nRandX, nRandY);
					}

					phyNear.Position += (gameWorldPosition.normalized * nOverlapDist);
				}
				else if (phyNear.eType == TYPE.FIXED && this.eType != TYPE.FIXED)
				{
					GameWorldPosition gameWorldPosition = (this.Position - phyNear.Position);
					if (gameWorldPosition == GameWorldPosition.zero)
					{
						// can't move 
						int nRandX = GameWorldUtil.Get().GetRandomRange(0, 2000) - 1000;	// -1000 ~ 1000
						int nRandY = GameWorldUtil.Get().GetRandomRange(0, 2000) - 1000;	// -1000 ~ 1000
						gameWorldPosition = new GameWorldPosition(nRandX, nRandY);
					}

					this.Position += (gameWorldPosition.normalized * nOverlapDist);
				}
				else
				{
					// The weights split the overlap, with 100000 as the whole: this body's share
					// is the other's weight over the total. With weights 1 (this) and 3 (other),
					// this moves about three quarters of the overlap, so the lighter body moves
					// more.
					int nMyRatio = GameWorldUtil.GetDivideRatio(phyNear.m_nWeight, phyNear.m_nWeight + this.m_nWeight);
					int nEtRatio = 100000 - nMyRatio;

					int nMyDist = GameWorldUtil.GetMultipleRatio(nOverlapDist, nMyRatio);
					int nEtDist = GameWorldUtil.GetMultipleRatio(nOverlapDist, nEtRatio);

					GameWorldPosition gameWorldPosition = (this.Position - phyNear.Position);
					if (gameWorldPosition == GameWorldPosition.zero)
					{
						int nRandX = GameWorldUtil.Get().GetRandomRange(0, 2000) - 1000;	// -1000 ~ 1000
						int nRandY = GameWorldUtil.Get().GetRandomRange(0, 2000) - 1000;	// -1000 ~ 1000
						gameWorldPosition = new GameWorldPosition(nRandX, nRandY);
					}

					// Each axis of the offset that is below 6000 in magnitude is raised to ±6000
					// before normalising, with zero counted as positive; e.g. (100, 8000) becomes
					// (6000, 8000).
					int nMinMoveDistance = 6000;
					if (0 <= gameWorldPosition.nX && gameWorldPosition.nX < nMinMoveDistance)
						gameWorldPosition.nX = nMinMoveDistance;
					else if (0 > gameWorldPosition.nX && gameWorldPosition.nX > -nMinMoveDistance)
						gameWorldPosition.nX = -nMinMoveDistance;

					if (0 <= gameWorldPosition.nY && gameWorldPosition.nY < nMinMoveDistance)
						gameWorldPosition.nY = nMinMoveDistance;
					else if (0 > gameWorldPosition.nY && gameWorldPosition.nY > -nMinMoveDistance)
						gameWorldPosition.nY = -nMinMoveDistance;

					// After its push, this body is snapped to the nearest walkable FIXED-path
					// position only when that spot is farther than its radius away.
					this.Position += (gameWorldPosition.normalized * nMyDist);
					if(GameWorld.Get().CheckWalkablePosition(this.Position, GameWorldMap.PATH_TYPE.FIXED) == false)
					{
						GameWorldPosition cPosition = GameWorld.Get().GetNearestWalkablePosition(this.Position, this.Position, GameWorldMap.PATH_TYPE.FIXED);
						float fDistance = GameWorldPosition.Distance(cPosition, Position);
						if (fDistance > m_nRadius)
						{
							//내 위치 : 포인트 내 언저리로 밀어냄.
							this.Position = cPosition;
						}
					}

					// The direction for the other body is recomputed from this body's new
					// position, without the 6000 minimum.
					gameWorldPosition = (phyNear.Position - this.Position);
					phyNear.Position += (gameWorldPosition.normalized * nEtDist);
					// Same walkability check for the other body after its share of the push.
					if(GameWorld.Get().CheckWalkablePosition(phyNear.Position, GameWorldMap.PATH_TYPE.FIXED) == false)
					{
						GameWorldPosition cPosition = GameWorld.Get().GetNearestWalkablePosition(phyNear.Position, phyNear.Position, GameWorldMap.PATH_TYPE.FIXED);
						float fDistance = GameWorldPosition.Distance(cPosition, Position);
						if (fDistance > phyNear.m_nRadius)
						{
							phyNear.Position = cPosition;
						}
					}
				}
			}
		}
		else if ((this.eShape == SHAPE.CIRCLE && phyNear.eShape == SHAPE.RECT) || (this.eShape == SHAPE.RECT && phyNear.eShape == SHAPE.CIRCLE))	
		{
			// "center" is always the rect's centre. The half extents come from the rect's size.
			GameWorldPosition center, circlePosition;
			// Assigns the circle and rect roles whichever body calls.
			PhysicsComponent phyCircle = (this.eShape == SHAPE.CIRCLE) ? this : phyNear;
			PhysicsComponent phyRect = (this.eShape == SHAPE.CIRCLE) ? phyNear : this;
			
			if (this.eShape == SHAPE.CIRCLE)
			{
				circlePosition = this.Position;
				center = phyNear.Position;
			}
			else
			{
				circlePosition = phyNear.Position;
				center = this.Position;
			}

			// line속의 해당 점
			GameWorldPosition nearPosition = GameWorldPosition.zero;
			// Clamping each axis to the rect's half extents gives the rect point nearest the
			// circle centre; integer halving rounds odd sizes down, e.g. width 301 gives 150.
			nearPosition.nX = Mathf.Clamp(circlePosition.nX, (center.nX - phyRect.m_nWidth / 2), (center.nX + phyRect.m_nWidth / 2));
			nearPosition.nY = Mathf.Clamp(circlePosition.nY, (center.nY - phyRect.m_nHeight / 2), (center.nY + phyRect.m_nHeight / 2));
			
			// line속 해당 점과 cirecle 과의 거리
			int nDist		= GameWorldPosition.Distance(circlePosition, nearPosition);

			// 검출
			if (nDist < phyCircle.m_nRadius)
			{
				// Reached only when the gap is strictly below the radius; exactly touching raises
				// no event.
				this.m_objOwner.CollisionEventListener(phyNear.m_objOwner);
				phyNear.m_objOwner.CollisionEventListener(this.m_objOwner);

				if (eType == TYPE.COLLIDER || phyNear.eType == TYPE.COLLIDER)
					return;

				// The clamp returns the centre itself when it lies inside the rect, leaving no
				// push direction. The corner in the centre's quadrant is chosen first, and then
				// only the axis with the shorter way out is kept. E.g. rect at (0,0) sized
				// 1000×400 with the centre at (100,50): corner (500,200), offset (400,150), so the
				// point becomes (100,200) on the top edge.
				if(nearPosition == circlePosition)
				{
					// 선안에 있을 때
					GameWorldPosition temp = nearPosition - center;
					// A zero offset counts as negative and picks the left or bottom edge.
					if (temp.nX > 0)
					{
						nearPosition.nX = center.nX + (phyRect.m_nWidth / 2);
					}
					else
					{
						nearPosition.nX = center.nX - (phyRect.m_nWidth / 2);
					}

					if (temp.nY > 0)
					{
						nearPosition.nY = center.nY + (phyRect.m_nHeight / 2);
					}
					else
					{
						nearPosition.nY = center.nY - (phyRect.m_nHeight / 2);
					}

					// 이동되는 비율이 작은쪽으로 정한다.
					GameWorldPosition addPos = nearPosition - circlePosition;
					if(Mathf.Abs(addPos.nX) < Mathf.Abs(addPos.nY))
					{
						nearPosition.nY = circlePosition.nY;
					}
					else
					{
						nearPosition.nX = circlePosition.nX;
					}
					circlePosition = nearPosition + addPos.normalized;
				}

				// 이동
				GameWorldPosition strPos = circlePosition - nearPosition;
				// The push distance is the radius minus nDist, the gap to the nearest point. Only
				// the circle body is moved, and not when it is FIXED.
				circlePosition += (strPos.normalized * (phyCircle.m_nRadius - nDist));
				if (phyCircle.eType != TYPE.FIXED)
					phyCircle.Position = circlePosition;
			}
		}
		else if (this.eShape == SHAPE.RECT && phyNear.eShape == SHAPE.RECT)
		{
// not implement
		}
	}


	// -----------------------------------------------------
	// Factory Function
	// -----------------------------------------------------
	public static PhysicsComponent CreateEntityPhysicsComponent( GameWorldObject objOwner, int nRadius, int nWeight, TYPE Type )
	{
		// Copies the owner's position, sets the type and turns collision on, which the circle
		// constructor leaves off.
		PhysicsComponent phys = new PhysicsComponent(nRadius, nWeight, objOwner);
		phys.Position = objOwner.Position;
		phys.eType = Type;
		phys.m_bActiveCollision = true;

		return phys;
	}

	static private PhysicsComponent CreatePhysicsComponent( int w, int h )
	{
		return new PhysicsComponent(50, 0, null);
	}


	/// <summary>
	/// The owner is synced before the active flag is refreshed, so a mez change takes effect for
	/// the next CheckCollision.
	/// </summary>
	public override void UpdateComponent( int nDelataMilliSec )
	{
		if (m_bAutoSync && m_objOwner != null)
		{
			// Skipped while there is no owner.
			m_objOwner.Position = Position;
		}

		if (m_objOwner != null)
		{
			// The cast repeats every tick; a non-Entity owner always gets collision on, and a body
			// without an owner keeps whatever flag it has.
			ettOwner = m_objOwner as Entity;
			if (ettOwner != null && ettOwner.CheckMez(Entity.MEZ.IGNORE_COLISION))
			{
				m_bActiveCollision = false;
			}
			else
			{
				m_bActiveCollision = true; 
			}
		}
	}
}
