/*
 * Runs a click-driven worker whose objects of interest wait in objectQueue. ObjectInteracted
 * decides whether a clicked object is queued, and PlaceObjectInQueue emits a can or cannot
 * reaction. On each frame where the player is not walking, or is rallying while work is queued,
 * Update takes the queue head as currentObjectOfInterest. GoTo then either walks to the object's
 * closest pathing pad or acts on the spot, and PathStopped calls Act on arrival. Act starts the
 * ActAnimation stages and sends ActOnObject to the target; the stage handlers end in PopFromQueue,
 * which clears currentObjectOfInterest so Update can start the next item. Patient events can
 * interrupt a walk or drop pocketed items, and a walk-skill score scales movement speed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(PackedSprite))] 
[RequireComponent(typeof(PathFollower))] 
[RequireComponent(typeof(Seeker))] 
abstract public class Player : Walkable
{
    /// <summary>
    /// Sent with every static event below so listeners can tell which kind of player raised it.
    /// </summary>
    public enum PlayerType
    {
        Doctor,
        Nurse
    }
    public delegate void PlayerHander(Player player, PlayerType type);
    /// <summary>
    /// Static events, so one subscription hears every player. Spawned fires at the end of Awake,
    /// pushed on a successful PlaceObjectInQueue, removed only when PopFromQueue actually removes
    /// an entry, and cleared from ClearQueue; the remove-instance and shift methods raise none.
    /// </summary>
    public static event PlayerHander OnPlayerSpawned;
    public static event PlayerHander OnPlayerActionPushedToQueue;
    public static event PlayerHander OnPlayerActionRemovedFromQueue;
    public static event PlayerHander OnPlayerActionQueueCleared;


    /// <summary>
    /// Walk skill points map linearly onto a speed bonus of up to 75 percent at 100 points (see
    /// CalculateMultiplierWalkSkill).
    /// </summary>
    private const int maxPointsWalkSkill = 100;
    private const float maxBonusWalkSkill = 0.75f;

    public PlayerType playerType = PlayerType.Doctor;

    /// <summary>
    /// When true, finishing or losing a bed action with an empty queue sends the player to the
    /// nearest rally point.
    /// </summary>
    public bool usesRallyPoints = false;
    public GameObject talkBubblePrefab;
    private TalkBubble talkBubble;

    /// <summary>
    /// While true, Update starts no new queue item; an action already under way carries on.
    /// </summary>
    public bool queuePaused = false;

    public Vector3 talkBubbleOffset = Vector3.zero;
    public Vector3 reactionOffset = Vector3.zero;

    /// <summary>
    /// PlayerQueueEnabler overwrites hasQueue and queueSize at runtime; queueSize is the cap that
    /// PlaceObjectInQueue checks.
    /// </summary>
    public bool hasQueue = true;
    public int queueSize = 8;

    /// <summary>
    /// Set in Act from the target's tag, and read after a pop to decide whether to rally.
    /// </summary>
    protected bool lastObjectWasABed = false;
    /// <summary>
    /// Index 0 is the item being worked on or about to start; it stays in the list until
    /// PopFromQueue removes it.
    /// </summary>
    protected List<GameObject> objectQueue = new List<GameObject>(8);
    /// <summary>
    /// Null means the player is free; Update fills it from the queue head and PopFromQueue clears
    /// it.
    /// </summary>
    protected GameObject currentObjectOfInterest = null;

    /// <summary>
    /// Assigned in GoTo only when a pathing pad and a PhysicalObject are found. The stage moves Off
    /// to Start in Act, Start to Loop in OnAnimationComplete, and Loop to End in
    /// ActOnObjectComplete.
    /// </summary>
    protected ActAnimation currentActAnimation;
    protected ActAnimation.StageEnum currentActAnimationStage;

    /// <summary>
    /// Set from usesRallyPoints when heading to a rally point and cleared when Update starts a
    /// queued item; while set, Update may cut a rally walk short.
    /// </summary>
    protected bool isRallying;
    protected List<Transform> rallyPoints;

    private int pointsWalkSkill;
    private float multiplierWalkSkill = 1f;

    /// <summary>
    /// Combined with hasQueue in QueueDisabled; a disabled queue still accepts one item when it is
    /// empty.
    /// </summary>
    private bool disableQueue = false;

    private GameObject reactionPrefab;
    /// <summary>
    /// Fixed pool of reaction objects reused in rotation by EmitReaction, so reactions never
    /// allocate after Awake.
    /// </summary>
    private const int numberOfReactions = 8;
    private int currentReaction = 0;
    private PlayerReaction[] reactions = new PlayerReaction[numberOfReactions];
    
    
    public enum Reaction{
        cannot = 0,
        can = 1,
        alert = 2,
        confused = 3
    };

    protected List<PocketableItem> pockets = new List<PocketableItem>(MAX_POCKETS);
    public const int MAX_POCKETS = 4;

    public const string ANIM_SHRUG = "shrug";
    public const string ANIM_WAVE = "wave";

    protected LocalizationManager localizationManager;
    protected ScoreMultiplier scoreMultiplier;
    private bool responsive = true;

    /// <summary>
    /// False only when PlaceObjectInQueue refused the click; ignored clicks (not responsive,
    /// non-actable, certain bed cases) count as accepted.
    /// </summary>
    private bool lastInteractionAccepted = false;

    /// <summary>
    /// Subclasses decide; false makes ObjectInteracted accept the click without queueing it, and
    /// makes GoTo go straight to ActOnObjectComplete.
    /// </summary>
    protected abstract bool ObjectOfInterestIsActable(GameObject objectOfInterest);

    public abstract void AttendToBed(Bed bed);

    /// <summary>
    /// Set-up order is reaction pool, localization, talk bubble, rally points, then walk skill. The
    /// spawn event is raised last so listeners see a fully set-up player.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        responsive = true;

        scoreMultiplier = ScoreMultiplier.instance;

        reactionPrefab = PrefabManager.instance.Find("reaction");

        // Each reaction is parented to the player at reactionOffset, left disabled and marked
        // reusable for the EmitReaction rotation.
        for(int i = 0; i < numberOfReactions; i++){
            GameObject go = Instantiate(reactionPrefab, me.position + reactionOffset, Quaternion.identity) as GameObject;
            go.transform.parent = me;

            PlayerReaction pr = go.GetComponent<PlayerReaction>();
            pr.enabled = false;
            pr.Reusable = true;

            reactions[i] = pr;
        }

  
        localizationManager = LocalizationManager.instance;

        // Fallback lookup: the PrefabManager entry first, then the first child AssetPrefabLoader
        // whose id matches.
        if (!talkBubblePrefab)
        {
            PrefabManager prefabManager = PrefabManager.instance;
            if (prefabManager)
            {
                talkBubblePrefab = prefabManager.Find("talkbubble");
            }

            if (!talkBubblePrefab)
            {
                foreach (AssetPrefabLoader apl in GetComponentsInChildren<AssetPrefabLoader>())
                {
                    if (apl.id == "talkbubble")
                    {
                        talkBubblePrefab = apl.Load();
                        break;
                    }
                }
            }
        }

        // If no prefab was found, talkBubble stays null and the Say methods do nothing.
        if (talkBubblePrefab)
        {
            GameObject go = Instantiate(talkBubblePrefab, Vector3.zero, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
            go.transform.localPosition = this.talkBubbleOffset;

            talkBubble = go.GetComponent(typeof(TalkBubble)) as TalkBubble;
        }

        // Rally points are matched by the GameObject tag, not by playerType: tag "Nurse" takes
        // nurse points, tag "Player" takes doctor points, and any other tag gets none.
        UnityEngine.Object [] rps = FindObjectsOfType(typeof(RallyPoint));
        rallyPoints = new List<Transform>(rps.Length);
        foreach (RallyPoint rp in rps)
        {
            if ((rp.forWhat == RallyPoint.ForEnum.Nurse && this.tag == "Nurse")
                    ||
                    (rp.forWhat == RallyPoint.ForEnum.Doctor && this.tag == "Player"))
            {
                rallyPoints.Add(rp.transform);
            }
        }

        RecallPointsWalkSkill();

        if (OnPlayerSpawned != null)
        {
            OnPlayerSpawned(this, this.playerType);
        }
    }

    /// <summary>
    /// Subscriptions are paired with OnDisable so a disabled player stops receiving the static
    /// Patient and PauseManager events.
    /// </summary>
    protected virtual void OnEnable()
    {
        Patient.OnPatientDied += OnPatientDied;
        Patient.OnPatientCardiacArrest += OnPatientCardiacArrest;
        Patient.OnPatientTransformed += OnPatientTransformed;
        PauseManager.OnPaused += HandlePauseManagerOnPaused;
        PauseManager.OnResumed += HandlePauseManagerOnResumed;
    }

    protected virtual void OnDisable()
    {
        Patient.OnPatientDied -= OnPatientDied;
        Patient.OnPatientCardiacArrest -= OnPatientCardiacArrest;
        Patient.OnPatientTransformed -= OnPatientTransformed;
        PauseManager.OnPaused -= HandlePauseManagerOnPaused;
        PauseManager.OnResumed -= HandlePauseManagerOnResumed;
    }

    void HandlePauseManagerOnResumed (PauseManager manager)
    {
        sprite.UnpauseAnim();

        walkAudioSource.volume = walkAudioSourceOriginalVolume;
    }
    
    /// <summary>
    /// The current walk volume is saved before muting so resume can restore it.
    /// </summary>
    void HandlePauseManagerOnPaused (PauseManager manager)
    {
        sprite.PauseAnim();

        walkAudioSourceOriginalVolume = walkAudioSource.volume;
        walkAudioSource.volume = 0f;
    }
    
    /// <summary>
    /// Round robin over the pool: after the call that uses slot 7, currentReaction reaches 8 and
    /// wraps to 0, so the ninth reaction reuses the first object.
    /// </summary>
    public void EmitReaction(Reaction reaction){

        PlayerReaction pr = reactions[currentReaction];
        
        pr.React(reaction);
        
        currentReaction++;
        
        if(currentReaction == numberOfReactions){
            currentReaction = 0;
        }
    }

    public bool Responsive
    {
        get
        {
            return responsive;
        }
        set
        {
            responsive = value;
        }
    }

    /// <summary>
    /// True when the player has no queue or the flag is set; the setter only changes the flag, so
    /// hasQueue false keeps it true.
    /// </summary>
    public bool QueueDisabled
    {
        get
        {
            return !hasQueue || disableQueue;
        }
        set
        {
            disableQueue = value;
        }
    }

    public void Say(LocalizedTags.Text tag)
    {
        if ((localizationManager != null) && (talkBubble != null))
        {
            talkBubble.Say(localizationManager.Get(tag));
        }
    }

    public void Say(LocalizedTags.Text tag, float duration)
    {
        if ((localizationManager != null) && (talkBubble != null))
        {
            talkBubble.Say(localizationManager.Get(tag), duration);
        }
    }

    public void SayInterrupt()
    {
        if (talkBubble != null)
        {
            talkBubble.Hide();
        }
    }

    /// <summary>
    /// A transformed patient is handled exactly like a dead one.
    /// </summary>
    protected virtual void OnPatientTransformed(Patient patient)
    {
        OnPatientDied(patient);
    }

    protected virtual void OnPatientDied(Patient patient)
    {
        RemovePocketableItemsForPatient(patient);
    }

    /// <summary>
    /// Drops the first pocketed item whose bed holds this patient; when none matches, Remove(null)
    /// leaves the list unchanged. It then stops a walk only if the player is heading to that
    /// patient's bed.
    /// </summary>
    public void RemovePocketableItemsForPatient(Patient patient)
    {
        PocketableItem itemToRemove = null;

        foreach (PocketableItem item in pockets)
        {
            if ((item.bed != null) && (item.bed.Occupant == patient))
            {
                itemToRemove = item;
                break;
            }
        }

        pockets.Remove(itemToRemove);

        if((patient.Bed != null) && 
            (path.command == PathFollower.Command.Walk) && 
            (patient.Bed.transform.gameObject == currentObjectOfInterest)
            ){
            DisruptCurrentAction();
        }
    }

    /// <summary>
    /// Interrupts only a walk toward this bed; an action already playing at the bed is left alone.
    /// </summary>
    public void DisruptTripIfGoingTo(Bed bed){
        if((path.command == PathFollower.Command.Walk) && 
            (bed.transform.gameObject == currentObjectOfInterest)
            ){
            DisruptCurrentAction();
        }
    }

    /// <summary>
    /// Every pocketed item tied to the old bed is repointed, not just the first.
    /// </summary>
    public void PatientChangedBed(Bed oldBed, Bed newBed)
    {
        foreach (PocketableItem item in pockets)
        {
            if (item.bed == oldBed)
            {
                item.bed = newBed;
            }
        }
    }

    /// <summary>
    /// Like DisruptTripIfGoingTo, this stops a walk toward the patient's bed but not an action
    /// already at it.
    /// </summary>
    protected virtual void OnPatientCardiacArrest(Patient patient)
    {
        if ((path.command == PathFollower.Command.Walk) && 
            (patient.Bed.transform.gameObject == currentObjectOfInterest)
            ){
            DisruptCurrentAction();
        }
    }

    /// <summary>
    /// Returns the live list, so outside edits skip the size check and the queue events.
    /// </summary>
    public List<GameObject> Queue
    {
        get
        {
            return objectQueue;
        }
    }

    /// <summary>
    /// Removes a single occurrence and raises no event. The queue can hold an object more than
    /// once, for example [bed, machine, bed], because PlaceObjectInQueue only blocks repeating the
    /// tail.
    /// </summary>
    public void RemoveFirstInstanceFromQueue(GameObject obj)
    {
        int index = -1;
        for (int i = 0; i < objectQueue.Count; i++)
        {
            if (objectQueue[i] == obj)
            {
                index = i;
                break;
            }
        }

        if (index > -1)
        {
            objectQueue.RemoveAt(index);
        }
    }

    /// <summary>
    /// Same as RemoveFirstInstanceFromQueue but searches from the tail, so [bed, machine, bed]
    /// becomes [bed, machine].
    /// </summary>
    public void RemoveLastInstanceFromQueue(GameObject obj)
    {
        int index = -1;
        for (int i = objectQueue.Count - 1; i >= 0; i--)
        {
            if (objectQueue[i] == obj)
            {
                index = i;
                break;
            }
        }

        if (index > -1)
        {
            objectQueue.RemoveAt(index);
        }
    }

    public int QueueCount
    {
        get
        {
            return objectQueue.Count;
        }
    }

    public bool QueueIsFull
    {
        get
        {
            return objectQueue.Count == queueSize;
        }
    }

    /// <summary>
    /// Empties both pockets and queue; only the queue clear raises an event.
    /// </summary>
    public void Clear()
    {
        pockets.Clear();
        ClearQueue();
    }

    public void ClearQueue()
    {
        objectQueue.Clear();
        if (OnPlayerActionQueueCleared != null)
        {
            OnPlayerActionQueueCleared(this, this.playerType);
        }
    }

    /// <summary>
    /// Clears currentObjectOfInterest even when the queue is already empty, which is what lets
    /// Update pick the next head.
    /// </summary>
    protected void PopFromQueue()
    {
        if (objectQueue.Count > 0)
        {
            objectQueue.RemoveAt(0);
            if (OnPlayerActionRemovedFromQueue != null)
            {
                OnPlayerActionRemovedFromQueue(this, this.playerType);
            }
        }

        currentObjectOfInterest = null;
    }

    /// <summary>
    /// Inserts at the head with no size check, duplicate check or event.
    /// </summary>
    public void ManualShiftIntoQueue(GameObject obj)
    {
        objectQueue.Insert(0, obj);
    }

    public bool HasMachineInActionQueue(Machine machine)
    {
        if (machine != null)
        {
            foreach (GameObject go in objectQueue)
            {
                if (go == machine.gameObject)
                {
                    return true;
                }
            }
        }
        
        return false;
    }
    
    public bool HasTrashCanInActionQueue(TrashCan trashCan)
    {
        foreach (GameObject go in objectQueue)
        {
            if (go == trashCan.gameObject)
            {
                return true;
            }
        }
        
        return false;
    }
    
    public bool HasBedInActionQueue(Bed bed)
    {
        foreach (GameObject go in objectQueue)
        {
            if (go == bed.gameObject)
            {
                return true;
            }
        }
        
        return false;
    }

    /// <summary>
    /// Matches any queued object by its "Bed" tag rather than a specific bed.
    /// </summary>
    public bool HasBedInActionQueue()
    {
        foreach (GameObject go in objectQueue)
        {
            if (go.tag == "Bed")
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Throws if no rally point matched this player's tag, because rallyPoints[0] is read first.
    /// isRallying is set even when no walk starts: with points at 15 and 40 units, the closest is
    /// within 20 and the player stays put.
    /// </summary>
    public virtual void GoToNearestRallyPoint()
    {
        isRallying = usesRallyPoints;
        float closestDistance = float.PositiveInfinity;
        float distance;
        Transform closestRallyPoint = rallyPoints[0];
        foreach (Transform rp in rallyPoints)
        {
            distance = Vector3.Distance(rp.position, me.position);
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestRallyPoint = rp;
            }
        }

        if (closestDistance > 20f)
        {
            WalkTo(closestRallyPoint);
        }
    }

    /// <summary>
    /// On success, the bubble's x scale is copied from the player. Because the bubble is a child, a
    /// mirrored player (x of -1) gives a bubble x of -1, and -1 × -1 = 1 keeps its text readable.
    /// On failure, the current item is dropped so the queue does not stall.
    /// </summary>
    public override bool PlayAnimation(string id)
    {
        bool returnValue = base.PlayAnimation(id);

        if (returnValue == true)
        {
            if (talkBubble)
            {
                Vector3 localScale = me.localScale;
                Vector3 localTalkBubbleScale = talkBubble.transform.localScale;
                localTalkBubbleScale.x = localScale.x;
                talkBubble.transform.localScale = localTalkBubbleScale;
            }
        }
        else
        {
            PopFromQueue();
        }

        return returnValue;
    }

    /// <summary>
    /// Drives the sprite directly instead of through PlayAnimation, setting the player's x scale
    /// from the definition's xScale. A missing definition stops the animation and drops the current
    /// queue item.
    /// </summary>
    public void PlayShrugAnimation()
    {
        string id = ANIM_SHRUG;

        if (animations.ContainsKey(id))
        {
            AnimationDefinition animDef = animations[id];

            Vector3 localScale = me.localScale;
            localScale.x = animDef.xScale;

            transform.localScale = localScale;

            sprite.PlayAnim(animDef.animationName, animDef.startFrame);

            if (talkBubble)
            {
                Vector3 localTalkBubbleScale = talkBubble.transform.localScale;
                localTalkBubbleScale.x = localScale.x;
                talkBubble.transform.localScale = localTalkBubbleScale;
            }
        }
        else
        {
            Debug.LogWarning("unable to locate animation definition by id: " + id);

            // make a graceful recovery
            StopAnimation();
            PopFromQueue();
        }
    }

    /// <summary>
    /// Only the Start and End stages react to a finished clip. Loop keeps playing until
    /// ActOnObjectComplete moves it to End. Without an act animation, any finished clip pops the
    /// queue.
    /// </summary>
    protected override void OnAnimationComplete(SpriteBase sprite)
    {
        if (currentActAnimation != null)
        {
            switch (currentActAnimationStage)
            {
                case ActAnimation.StageEnum.Start:
                    if ((currentActAnimation.loop != null) && 
                        (currentActAnimation.loop.Length > 0)
                        )
                    {
                        PlayAnimationLoop();
                    }
                    else
                    {
                        CompleteAnimation();
                    }
                    break;
                case ActAnimation.StageEnum.End:
                    CompleteAnimation();
                    break;
            }
        }
        else
        {
            PopFromQueue();
        }
    }

    void PlayAnimationLoop()
    {
        currentActAnimationStage = ActAnimation.StageEnum.Loop;
        PlayAnimation(currentActAnimation.loop);
    }

    /// <summary>
    /// After popping, the player rallies only for a finished bed action with nothing left queued;
    /// otherwise it idles when the queue is empty.
    /// </summary>
    void CompleteAnimation()
    {
        PopFromQueue();

        if (usesRallyPoints && lastObjectWasABed && (this.objectQueue.Count == 0))
        {
            GoToNearestRallyPoint();
        }
        else
        {
            if (this.objectQueue.Count == 0)
            {
                PlayAnimation(ANIM_IDLE);
            }
        }
    }

    /// <summary>
    /// Every path sets lastInteractionAccepted, which callers read afterwards through
    /// WasLastInteractionAccepted.
    /// </summary>
    protected virtual void ObjectInteracted(GameObject gobj)
    {
        lastInteractionAccepted = false;
        if (responsive)
        {
            // With an empty queue, actable objects are queued, and non-actable clicks are accepted
            // without joining the queue.
            if (objectQueue.Count == 0)
            {
                if (ObjectOfInterestIsActable(gobj))
                {
                    lastInteractionAccepted = PlaceObjectInQueue(gobj);
                }
                else
                {
                    lastInteractionAccepted = true;
                }
            }
            else
            {
                //cannot to displayed and interaction blocked when we try to click on a bed,
                //while the move to bed is in progress or action is pending there.
                if (gobj.tag == "Bed")
                {
                    //gotta check if we try to walk to bed that current doctor&nurse are going/busy with.
                    //if it is a different bed, it is acceptable in all cases. Otherwise, this functionality
                    //must be restricted to certain behavior depending on the selected role
                    Bed bed = gobj.GetComponent<Bed>();

                    // With work pending, a doctor queues a further bed only when IsFull is true
                    // and a nurse only when IsEmpty is false; otherwise the click is accepted
                    // without queueing.
                    if (this is Doctor)
                    {
                        if (bed.IsFull)
                        {
                            lastInteractionAccepted = PlaceObjectInQueue(gobj);
                        }
                        else
                        {
                            //to prevent cannot to be displayed for doctor when badge scratcher is queued
                            //and he is following to click on anything.
                            lastInteractionAccepted = true;
                        }
                    }
                    else if (this is Nurse)
                    {
                        if (bed.IsEmpty)
                        {
                            //for nurse it will be probably more reasonable exactly same thing that's happening below.
                            //so we won't need akward exceptional behavior for cannot() function.
                            lastInteractionAccepted = true;
                        }
                        else
                        {
                            lastInteractionAccepted = PlaceObjectInQueue(gobj);
                        }
                    }
                    else
                    {
                        lastInteractionAccepted = PlaceObjectInQueue(gobj);
                    }
                }
                else
                {
                    lastInteractionAccepted = PlaceObjectInQueue(gobj);
                }
            }
        }
        else
        {
            lastInteractionAccepted = true;
        }
    }
    
    public bool WasLastInteractionAccepted
    {
        get
        {
            return lastInteractionAccepted;
        }
    }

    /// <summary>
    /// Refuses when the queue is at queueSize, when the object equals the current tail, or when the
    /// queue is disabled and not empty. For example, with queueSize 2 and [bed], the same bed gets
    /// cannot, a machine gives [bed, machine], and any third click gets cannot.
    /// </summary>
    public bool PlaceObjectInQueue(GameObject gobj)
    {
        int count = objectQueue.Count;
        if (count < queueSize)
        {
            if ((count == 0) || 
                (objectQueue[count - 1] != gobj)
                )
            {
                if ((!QueueDisabled) ||
                    (QueueDisabled && (count == 0))
                    )
                {
                    objectQueue.Add(gobj);
                    EmitReaction(Reaction.can);
                    if (OnPlayerActionPushedToQueue != null)
                    {
                        OnPlayerActionPushedToQueue(this, this.playerType);
                    }
                    return true;
                }
                else
                {
                    EmitReaction(Reaction.cannot);
                }
            }
            else
            {
                EmitReaction(Reaction.cannot);
            }
        }
        else
        {
            EmitReaction(Reaction.cannot);
        }

        return false;
    }

    protected virtual void GoTo(GameObject objectOfInterest)
    {
        if (objectOfInterest == null)
        {
            return;
        }

        // The 20-unit radius below matches GoToNearestRallyPoint; inside it, the player acts
        // without walking.
        if (ObjectOfInterestIsActable(objectOfInterest))
        {
            // if the object is a VisitableObject, we need to find a pathing pad closest to us.
            VisitableObject vObj = objectOfInterest.GetComponent(typeof(VisitableObject)) as VisitableObject;
            if (vObj != null)
            {
                PathingPad pad = vObj.FindClosestPathPad(me.position);

                Transform targetTransform;
                if (pad == null)
                {
                    //just walk to the object itself if we couldn't find a close pad.
                    targetTransform = vObj.transform;
                }
                else
                {
                    //walk to the closest pad
                    targetTransform = pad.transform;

                    PhysicalObject physicalObject = objectOfInterest.GetComponent(typeof(PhysicalObject)) as PhysicalObject;
                    if (physicalObject != null)
                    {
                        // The act animation depends on which pad was chosen; the Off stage marks
                        // it as not yet started for Act.
                        currentActAnimation = physicalObject.ActAnimation(pad, this);
                        currentActAnimationStage = ActAnimation.StageEnum.Off;
                    }
                }

                if (Vector3.Distance(me.position, targetTransform.position) <= 20f)
                {
                    // close enough to simply act with no walking necessary
                    Act(currentObjectOfInterest);
                }
                else
                {
                    // walk there
                    WalkTo(targetTransform);
                }
            }
            else
            {
                // we don't have a specified closest pad, so just act at the
                // object of interest which is expected to be close
                Act(objectOfInterest);
            }
        }
        else
        {
            // Non-actable objects finish at once, which pops them from the queue.
            ActOnObjectComplete(objectOfInterest);
        }
    }

    /// <summary>
    /// Arrival at the walk target triggers the action on the current object.
    /// </summary>
    protected override void PathStopped()
    {
        base.PathStopped();
        Act(currentObjectOfInterest);
    }

    /// <summary>
    /// Registers the action with the score multiplier, runs the bed hook, and starts the act
    /// animation only from the Off stage. It then messages the target, which may change the queue.
    /// </summary>
    protected virtual void Act(GameObject objectOfInterest)
    {
        Bed bed = null;
        if (objectOfInterest != null)
        {
			scoreMultiplier.RegisterPlayerAction(this, objectOfInterest);
			
            lastObjectWasABed = (objectOfInterest.tag == "Bed");
            if (lastObjectWasABed)
            {
                bed = objectOfInterest.GetComponent<Bed>();
                ActOnBedStarted(bed);
            }

            if (currentActAnimation != null && currentActAnimationStage == ActAnimation.StageEnum.Off)
            {
                currentActAnimationStage = ActAnimation.StageEnum.Start;
                
                PlayAnimation(currentActAnimation.start);
                
                if (lastObjectWasABed && bed.Occupant != null && bed.Occupant.id.StartsWith("zom"))
                {
                    // next statement handles zombie spawn muzzleflash anim synchronisation in quick shots
                    SendMessage("MuzzleFlash", 2, SendMessageOptions.DontRequireReceiver);
                }
            }
            
            // this allows the action to modify the queue, such that it would be appropriate that THIS brings an action
            // into the queue that this act (this method) could destroy.
            objectOfInterest.SendMessage("ActOnObject", gameObject);
        }
        else
        {
            // A null target leaves the player idle.
            PlayAnimation(ANIM_IDLE);
        }
    }

    protected virtual void ActOnBedStarted(Bed bed)
    {
    }

    /// <summary>
    /// Does nothing when no item is current. Otherwise it pops the head and rallies if the
    /// interrupted item was a bed and nothing else is queued.
    /// </summary>
    protected virtual void DisruptCurrentAction()
    {
        if (currentObjectOfInterest != null)
        {
            PopFromQueue();
            if (lastObjectWasABed && usesRallyPoints)
            {
                if (objectQueue.Count == 0)
                {
                    GoToNearestRallyPoint();
                }
            }
        }
    }

    /// <summary>
    /// In the Loop stage this only starts the End clip, and OnAnimationComplete pops later. In
    /// other stages it pops now. Idle plays only when the queue is then empty.
    /// </summary>
    protected virtual void ActOnObjectComplete(GameObject objectOfInterest)
    {
        if (currentActAnimation != null && currentActAnimationStage == ActAnimation.StageEnum.Loop)
        {
            currentActAnimationStage = ActAnimation.StageEnum.End;
            PlayAnimation(currentActAnimation.end);
        }
        else
        {
            PopFromQueue();

            if (lastObjectWasABed && usesRallyPoints)
            {
                if (objectQueue.Count == 0)
                {
                    GoToNearestRallyPoint();
                }
            }
        }

        if (objectQueue.Count == 0)
        {
            PlayAnimation(ANIM_IDLE);
        }
    }

    /// <summary>
    /// Walk-skill multiplier applied to movement speed; it is refreshed through CommitSpeed
    /// whenever the points change.
    /// </summary>
    public override float ConstantSpeedModifier
    {
        get
        {
            return multiplierWalkSkill;
        }
    }
    
    /// <summary>
    /// Runs when the player is not walking, or while rallying with queued work, so a new click can
    /// interrupt a rally walk.
    /// </summary>
    protected virtual void Update()
    {
        if ((path.command != PathFollower.Command.Walk) || 
            (isRallying && this.objectQueue.Count > 0)
            )
        {
            this.currentFacing = Def.Facing.Undefined;
            if ((currentObjectOfInterest == null) && (objectQueue.Count > 0))
            {
                if (!queuePaused)
                {
                    currentObjectOfInterest = objectQueue[0];

                    // check for obnoxious null objects in queue
                    while ((currentObjectOfInterest == null) && (objectQueue.Count > 0))
                    {
                        PopFromQueue();
                        if (objectQueue.Count > 0)
                        {
                            currentObjectOfInterest = objectQueue[0];
                        }
                    }

                    if (currentObjectOfInterest != null)
                    {
                        isRallying = false;
                        this.GoTo(currentObjectOfInterest);
                    }
                }
            }
        }
    }

    public void RecallPointsWalkSkill()
    {
        // The skill key is chosen by the runtime type Doctor, not by playerType.
        pointsWalkSkill = SkillManager.Recall((this is Doctor) ? "skill-doctor-walk" : "skill-nurse-walk");
        CalculateMultiplierWalkSkill();
    }

    public int PointsWalkSkill
    {
        get
        {
            return pointsWalkSkill;
        }
        set
        {
            pointsWalkSkill = value;
            CalculateMultiplierWalkSkill();
        }
    }

    public void CalculateMultiplierWalkSkill()
    {
        // Example: 40 points give 1 + 40 / 100 × 0.75 = 1.3; the value is not clamped, so 200
        // points give 2.5.
        multiplierWalkSkill = 1f + ((float)pointsWalkSkill / (float)maxPointsWalkSkill * maxBonusWalkSkill);

        CommitSpeed();
    }
}

/// <summary>
/// xScale is written to the player's x scale when the animation is played through
/// PlayShrugAnimation, so its sign sets the facing.
/// </summary>
[Serializable]
public class AnimationDefinition
{
    public string id;
    public string animationName;
    public int startFrame;
    public float xScale = 1f;
}

[Serializable]
public class ActAnimation
{
    public enum StageEnum
    {
        Off,
        Start,
        Loop,
        End
    }

    /// <summary>
    /// start, loop and end are animation ids passed to PlayAnimation; a null or empty loop sends
    /// Start straight to completion.
    /// </summary>
    public string id;
    public string start;
    public string loop;
    public string end;
}
