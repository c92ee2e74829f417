/*
 * Keeps a Unity collider on the object, sized from colliderSize, and adds a box or sphere
 * component the first time one is needed. The Enabled setter, visibility changes and sprite sheet
 * readiness each either resize the collider or shrink it to zero size rather than removing it.
 */
using UnityEngine;

public abstract class NuGUIInputObject : NuGUIGraphicObject
{
	public enum ColliderType
	{
		Square,
		Circle,
		None,
	}
	public Vector2 colliderSize;
	public ColliderType colliderType = ColliderType.Circle;
	public bool enabled = true;
	public bool hideColliderWhenInvisible = true;

	public bool Enabled
	{
		get { return enabled; }
		set
		{
			enabled = value;
			if (enabled)
				UpdateCollider();
			else
				DisableCollider();
		}
	}

	protected override void OnVisible()
	{
		base.OnVisible();
		// When this flag is off, visibility changes leave the collider exactly as it was.
		if (hideColliderWhenInvisible)
		{
			if (visible && enabled)
				UpdateCollider();
			else
				DisableCollider();
		}
	}

	protected override void OnSpriteSheetReady(NuGUISpriteSheet spriteSheet)
	{
		base.OnSpriteSheetReady(spriteSheet);
		// A zero axis falls back to the graphic's width or height, so an unset colliderSize
		// matches the sprite.
		if (colliderSize.x == 0)
			colliderSize.x = width;
		if (colliderSize.y == 0)
			colliderSize.y = height;
		if (visible && enabled)
			UpdateCollider();
	}

	private void CreateCollider()
	{
		switch (colliderType)
		{
			case ColliderType.Square: gameObject.AddComponent("BoxCollider"); break;
			case ColliderType.Circle: gameObject.AddComponent("SphereCollider"); break;
			//nothing to create for no collider
		}
	}

	private void UpdateCollider()
	{
		//rebuild
		if (collider == null)
			CreateCollider();

		switch (colliderType)
		{
			case ColliderType.Square:
				BoxCollider box = (BoxCollider)collider;
				box.size = new Vector3(colliderSize.x,colliderSize.y, 0);
				break;
			case ColliderType.Circle:
				SphereCollider sphere = (SphereCollider)collider;
				//use the biggest x or y to set the collider size
				if (colliderSize.x > colliderSize.y)
					sphere.radius = colliderSize.x / 2;
				else
					sphere.radius = colliderSize.y / 2;
				break;
			//no collider
			case ColliderType.None:
				break;
		}
	}
	
	private void DisableCollider()
	{
		// The collider is created even when disabling, so a disabled object keeps a zero-sized
		// collider.
		if (collider == null)
			CreateCollider();
		
		switch (colliderType)
		{
			case ColliderType.Square:
				BoxCollider box = (BoxCollider)collider;
				box.size = new Vector3(0, 0, 0);
				break;
			case ColliderType.Circle:
				SphereCollider sphere = (SphereCollider)collider;
				sphere.radius = 0;
				break;
		}
	}
}
