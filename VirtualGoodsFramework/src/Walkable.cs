/*
 * Base for sprite characters that walk along paths. Awake caches the PackedSprite, Seeker and
 * PathFollower, builds an id-to-definition lookup for animations and spawns a shadow. WalkTo asks
 * the Seeker for a path, and at each next path point the direction to the waypoint picks one of
 * eight walk animations. Walk audio follows path completion, error and stop. Speed is the base
 * value read in Awake times ConstantSpeedModifier, which subclasses may override, with timed
 * additive boosts on top.
 */
using UnityEngine;

public abstract class Walkable : MonoBehaviour
{
	public const string ANIM_IDLE = "idle";
	public const string ANIM_WALK_N = "walk_n";
	public const string ANIM_WALK_E = "walk_e";
	public const string ANIM_WALK_S = "walk_s";
	public const string ANIM_WALK_W = "walk_w";
	public const string ANIM_WALK_NE = "walk_ne";
	public const string ANIM_WALK_NW = "walk_nw";
	public const string ANIM_WALK_SE = "walk_se";
	public const string ANIM_WALK_SW = "walk_sw";

	/// <summary>
	/// Ids must be unique, since Awake adds them with Dictionary.Add, which throws on a duplicate
	/// key.
	/// </summary>
	public AnimationDefinition[] animationDefinitions;
	public GameObject shadowPrefab;
	public TrailRenderer speedBoostTrailRenderer;
    public AudioSource walkAudioSource;

    protected float walkAudioSourceOriginalVolume;
	protected Transform me;
	protected PackedSprite sprite;
	protected Seeker seeker;
	protected PathFollower path;
	/// <summary>
	/// Base speed, read once in Awake; later speeds are computed from it rather than from the
	/// current path speed.
	/// </summary>
	protected float speed;
	protected System.Collections.Generic.Dictionary<string, AnimationDefinition> animations = new System.Collections.Generic.Dictionary<string, AnimationDefinition>(32);
	protected Def.Facing currentFacing = Def.Facing.Undefined;

	/// <summary>
	/// PackedSprite and PathFollower must be on this object, since both are used here without a
	/// null check.
	/// </summary>
	protected virtual void Awake ()
	{
		me = transform;
		sprite = GetComponent(typeof(PackedSprite)) as PackedSprite;
		seeker = GetComponent(typeof(Seeker)) as Seeker;
		path = GetComponent(typeof(PathFollower)) as PathFollower;
		speed = path.speed;
		sprite.SetAnimCompleteDelegate(OnAnimationComplete);
		foreach (AnimationDefinition animation in animationDefinitions)
		{
			animations.Add(animation.id, animation);
		}
		if (!shadowPrefab) {
			PrefabManager prefabManagerInst = PrefabManager.instance;
			if (prefabManagerInst) {
				shadowPrefab = prefabManagerInst.Find("playershadow");
			}
    	}
		if (shadowPrefab) {
			GameObject go = Instantiate(shadowPrefab, me.position, Quaternion.identity) as GameObject;
			PlayerShadow ps = go.GetComponent(typeof(PlayerShadow)) as PlayerShadow;
            if (ps != null)
            {
                ps.whatToFollow = me;
            }
		}
	}

	/// <summary>
	/// The target's position is read once, so a target that moves afterwards is not followed.
	/// </summary>
	public void WalkTo (Transform to)
	{
		if (path.command == PathFollower.Command.Walk) {
			path.Stop(true);
		}
		seeker.StartPath(me.position, to.position);
	}

	public void Halt ()
	{
		path.Stop(true);
        if (walkAudioSource && walkAudioSource.isPlaying)
        {
            walkAudioSource.Stop();
        }
		sprite.PlayAnim(ANIM_IDLE);
		// Clearing the facing makes the next path step replay a walk animation, even in the same
		// direction as before.
		currentFacing = Def.Facing.Undefined;
	}

    protected void PlayWalkAudio()
    {
        if (walkAudioSource && !walkAudioSource.isPlaying)
        {
            walkAudioSource.Play();
        }
    }

    protected void StopWalkAudio()
    {
        if (walkAudioSource && walkAudioSource.isPlaying)
        {
            walkAudioSource.Stop();
        }
    }

	public void PathError (Vector3[] newPoints)
	{
        StopWalkAudio();
		Debug.LogError("pathing error");
	}

	public void PathComplete (Vector3[] newPoints)
	{
        PlayWalkAudio();
	}

    /// <summary>
    /// Overrides should call the base to keep stopping walk audio.
    /// </summary>
    protected virtual void PathStopped ()
	{
        StopWalkAudio();
	}

	/// <summary>
	/// An unknown or empty id stops the current animation and returns false. Otherwise only the x
	/// of localScale is replaced before playing from the defined start frame.
	/// </summary>
	public virtual bool PlayAnimation (string id)
	{
		if (id != null && id.Length > 0) {
			if (animations.ContainsKey(id)) {
				AnimationDefinition animation = animations[id];
				Vector3 scale = me.localScale;
				scale.x = animation.xScale;
				transform.localScale = scale;
				sprite.PlayAnim(animation.animationName, animation.startFrame);
				return true;
			}
			else if (Debug.isDebugBuild){
				Debug.LogWarning("unable to locate animation definition by id: " + id);
			}
			StopAnimation();
			return false;
		}
		if (Debug.isDebugBuild) {
			Debug.LogWarning("animation definition id cannot be null or length 0");
		}
		StopAnimation();
		return false;
	}

	public void StopAnimation ()
	{
		sprite.StopAnim();
	}

	protected virtual void OnAnimationComplete (SpriteBase sprite)
	{
	}

	void OnFindNextPathPoint()
	{
		FaceTravelingDirection();
	}

	protected void FaceTravelingDirection ()
	{
		// Height is flattened, and the vector points from the waypoint back to the character, so
		// signs are reversed: a waypoint at +5 on z gives z = -1 and facing N.
		Vector3 nextWaypoint = path.NextWaypointPosition;
		nextWaypoint.y = me.position.y;
		Vector3 direction = (me.position - nextWaypoint).normalized;
		Def.Facing facing = Def.Facing.Undefined;
		if (direction.z < -0.75 && Mathf.Abs(direction.x) < 0.3) {
			facing = Def.Facing.N;
		}
		else if (direction.z > 0.75 && Mathf.Abs(direction.x) < 0.3) {
			facing = Def.Facing.S;
		}
		else if (direction.x < -0.75 && Mathf.Abs(direction.z) < 0.3) {
			facing = Def.Facing.E;
		}
		else if (direction.x > 0.75 && Mathf.Abs(direction.z) < 0.3) {
			facing = Def.Facing.W;
		}
		else if (direction.x < 0 && direction.z < 0) {
			facing = Def.Facing.NE;
		}
		else if (direction.x > 0 && direction.z > 0) {
			facing = Def.Facing.SW;
		}
		else if (direction.x < 0 && direction.z > 0) {
			facing = Def.Facing.SE;
		}
		else if(direction.x > 0 && direction.z < 0) {
			facing = Def.Facing.NW;
		}
		// Playing only on a change keeps the animation from restarting at every waypoint. A
		// waypoint on the character's position normalizes to zero and yields Undefined, which
		// plays nothing and clears the stored facing.
		if (facing != currentFacing) {
			switch (facing) {
				case Def.Facing.N:
					PlayAnimation(ANIM_WALK_N);
				break;
				case Def.Facing.E:
					PlayAnimation(ANIM_WALK_E);
				break;
				case Def.Facing.S:
					PlayAnimation(ANIM_WALK_S);
				break;
				case Def.Facing.W:
					PlayAnimation(ANIM_WALK_W);
				break;
				case Def.Facing.NE:
					PlayAnimation(ANIM_WALK_NE);
				break;
				case Def.Facing.NW:
					PlayAnimation(ANIM_WALK_NW);
				break;
				case Def.Facing.SE:
					PlayAnimation(ANIM_WALK_SE);
				break;
				case Def.Facing.SW:
					PlayAnimation(ANIM_WALK_SW);
				break;
			}
			currentFacing = facing;
		}
	}

	public virtual float ConstantSpeedModifier {get {return 1f;}}

	public virtual void CommitSpeed ()
	{
		path.speed = speed * ConstantSpeedModifier;
	}

	/// <summary>
	/// Boosts add to the current speed and restart the timer: base 4, modifier 1 and multiplier 0.5
	/// give 6, a second call gives 8, and the reset restores 4.
	/// </summary>
	public virtual void AlterMovementSpeed (float additiveMultiplier, float duration)
	{
		path.speed += speed * ConstantSpeedModifier * additiveMultiplier;
		if (speedBoostTrailRenderer) {
			speedBoostTrailRenderer.enabled = true;
		}
		CancelInvoke("ResumeOriginalMovementSpeed");
		// Invoke and CancelInvoke find the reset by its name string, so renaming it breaks both.
		Invoke("ResumeOriginalMovementSpeed", duration);
	}

	void ResumeOriginalMovementSpeed ()
	{
		path.speed = speed * ConstantSpeedModifier;
		if (speedBoostTrailRenderer) {
			speedBoostTrailRenderer.enabled = false;
		}
	}
}
