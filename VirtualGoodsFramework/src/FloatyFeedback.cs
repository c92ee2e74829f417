/*
 * Drives one floating feedback marker made of text or sprite text, an icon picked by power, extra
 * renderers, particles and audio. The marker is shown after a delay and then moved, scaled and
 * faded over lifetime. Awake records original values and calls Reset, which hides everything and
 * disables the component. The caller then sets Delay, Power, Movement, the text and Awarder or
 * Recipient, and calls Go. In Manual mode Ani.Mate tweens the X and Z properties and Update copies
 * them into the transform; AniMation mode plays the attached Animation, and NoMotion only shows
 * the pieces. Once life reaches twice lifetime, DestroyMe either resets the object for reuse or
 * destroys it.
 */
using UnityEngine;
using System.Collections;

// specific FF bang on this object
public class FloatyFeedback : MonoBehaviour, Positional
{
    // własciwosci
    public enum ModeEnum { Manual, AniMation, NoMotion };
    public enum MovementEnum { Up, Down, ArcUpDownToRight, ArcUpDownToLeft };
    /// <summary>
    /// PowerEnum values 0 to 4 index both icons and audioClips, so those arrays need an entry for
    /// each power that is used.
    /// </summary>
    public enum PowerEnum { Normal, Good, Great, Super, Ultimate };
    public enum StickToEnum { Nobody, Recipient, RecipientLocation, Awarder, AwarderLocation }

    public ModeEnum mode;
    public StickToEnum stickToWhat;
    /// <summary>
    /// Also sets the time to live: outside AniMation mode, Reset makes ttlLife twice this value.
    /// </summary>
    public float lifetime = 1.5f;
    public Vector3 offset = Vector3.zero;           // offset from parent, when reusing
    public float yPosition;
    public Vector3 startScale = Vector3.one;
    public Vector3 targetScale = Vector3.one;
    public float scaleDelay;                        // seconds after start to release, so won't grow as fast
    public float deltaX = 20;
    public float deltaZ = 80;
    public float deltaZArcUp = 20;                  // how far up this'll apex
    public float deltaZArcDown = 110;               // final resting place.  note, up/down Z amounts should sync with up/down relationship of seconds (33/67).
    public float alphaDelay = 0.5f;                            // seconds after start to fade text/icon (not needed with audio which already has all sorts of things going on)
    public MovementEnum movement;
	
    // appearance
    public TextMesh textMesh;                       // displayname, etc
    public MeshRenderer textRenderer;
    public SpriteText spriteText;
    public MeshRenderer iconRenderer;
    public Texture2D[] icons;
    public MeshRenderer[] otherRenderers;
	
    // audio
    public bool playAudio;
    public float audioDelay;
    public AudioSource[] audioClips;
    
    // state
    private float yPositionOrig;
    /// <summary>
    /// Seconds Go waits before any coroutine starts; set through the write-only Delay property.
    /// </summary>
    private float delay;
    private GameObject awarder;
    private GameObject recipient;
    private PowerEnum power = PowerEnum.Normal;
    private FloatyFeedbackManager.DirectionEnum direction;
    private FloatyFeedbackManager.TypeEnum type;
    /// <summary>
    /// When true, expiry calls Reset instead of destroying the object, and Reset destroys the
    /// wrapper parent created by the Awarder or Recipient setter.
    /// </summary>
    private bool reuse;
    /// <summary>
    /// Seconds of life before expiry; life counts up in Update only while the component is enabled.
    /// </summary>
    private float ttlLife;
    private float life;
    /// <summary>
    /// Tween targets for Manual mode, exposed as X and Z; Update writes them into the position.
    /// </summary>
    private float x;
    private float z;
    private Transform me;
    private Color textColorOrig;
    private Color iconColorOrig;
    
    void Awake()
    {
        yPositionOrig = yPosition;
        // The original colors come from the shared materials so that Reset can restore the
        // instance materials after a fade.
        if ( textRenderer != null ) { textColorOrig = textRenderer.sharedMaterial.color; }
        if ( iconRenderer != null ) { iconColorOrig = iconRenderer.sharedMaterial.color; }
        Reset();
    }

    public void Reset()
    {
        // Disabled so that Update neither counts life nor moves the object until Go.
        enabled = false;
        
        // me is cached here, so Reset must run before the Awarder and Recipient setters use it;
        // Awake makes sure it does.
        me = transform;
        life = 0.0f;

        // destroy it's dedicated parent, if it was previously used
        if ( reuse && me.parent != null ) { Destroy( me.parent.gameObject ); me.parent = null; }
        
        // randomize Y a bit so no z-fighting
        yPosition = Random.Range(yPositionOrig - 1, yPositionOrig + 1);
        
        // The fade coroutines change the instance material colors, so both colors are restored
        // here for the next use.
        if ( textRenderer != null ) { textRenderer.enabled = false; textRenderer.material.color = textColorOrig; }
        else if ( spriteText != null ) { spriteText.renderer.enabled = false; }
        
        if ( particleEmitter != null ) { particleEmitter.emit = false; particleEmitter.enabled = false; }
        // The icon is set from the current power, which keeps its value across reuse.
        if ( iconRenderer != null ) { if ( icons.Length > 0 ) { iconRenderer.material.mainTexture = icons[(int)power]; } iconRenderer.enabled = false; iconRenderer.material.color = iconColorOrig; }
        foreach ( MeshRenderer rend in otherRenderers ) { rend.enabled = false; }

        // Only the non-animated modes get a lifetime and a position. With position (100,0,40) and
        // offset (0,5,3), x is 100 and z is 43, and Y takes the randomized yPosition instead of
        // the offset's Y.
        if ( mode != ModeEnum.AniMation )
        {
            ttlLife = lifetime * 2.0f;

            Vector3 pos = transform.position + offset;
            x = pos.x;
            z = pos.z;
            pos.y = yPosition;
            transform.position = pos;
            
            // Scale restarts at startScale, which AnimateScale then multiplies in a second time.
            transform.localScale = startScale;
        }
        
        if ( animation != null ) { animation.enabled = true; }
        // Every AudioSource on the object is re-enabled, whether or not audioClips lists it.
        foreach ( AudioSource audioSrc in GetComponents<AudioSource>() ) { audioSrc.enabled = true; }
    }

    public FloatyFeedbackManager.DirectionEnum Direction { get { return direction; } set { direction = value; } }
    public FloatyFeedbackManager.TypeEnum Type { get { return type; } set { type = value; } }
    public bool Reuse { get { return reuse; } set { reuse = value; } }
    public float Delay { set { delay = value; } }
    /// <summary>
    /// Setting Awarder moves this object under a new "-" wrapper placed at the awarder plus offset.
    /// In Awarder mode the wrapper is parented to the awarder and follows it; in AwarderLocation
    /// mode it stays fixed in the world. Other stick modes only store the reference.
    /// </summary>
    public GameObject Awarder
    {
        get { return awarder; }
        set 
        {
            awarder = value;
            
            switch(stickToWhat)
            {
            case StickToEnum.Awarder:
            {
                GameObject ga = new GameObject("-");
                ga.transform.position = value.transform.position + offset;
                me.parent = ga.transform;
                ga.transform.parent = value.transform;
                
                break;
            }
            case StickToEnum.AwarderLocation:
                GameObject gal = new GameObject("-");
                gal.transform.position = value.transform.position + offset;
                me.parent = gal.transform;
                break;
            }
        }
    }
    /// <summary>
    /// Uses the same wrapper scheme as Awarder, keyed on the Recipient stick modes. Since
    /// stickToWhat names only one side, at most one of the two setters creates a parent.
    /// </summary>
    public GameObject Recipient
    {
        get { return recipient; }
        set 
        { 
            recipient = value;

            switch(stickToWhat)
            {
            case StickToEnum.Recipient:
            {
                GameObject gr = new GameObject("-");
                gr.transform.position = value.transform.position + offset;
                me.parent = gr.transform;
                gr.transform.parent = value.transform;
                
                break;
            }
            case StickToEnum.RecipientLocation:
                GameObject grl = new GameObject("-");
                grl.transform.position = value.transform.position + offset;
                me.parent = grl.transform;
                break;
            }
        }
    }
    /// <summary>
    /// Great is the only power that switches the particle emitter on; the icon changes immediately
    /// for any power.
    /// </summary>
    public PowerEnum Power
    {
        get { return power; }
        set 
        { 
            power = value;
            if ( value == PowerEnum.Great && particleEmitter != null) { particleEmitter.enabled = true; }
            if ( iconRenderer != null && icons.Length > 0 ) { iconRenderer.material.mainTexture = icons[(int)value]; }
        }
    }
    
    /// <summary>
    /// Changes the icon without changing power, so audio still follows the stored power, and the
    /// next Reset restores the icon for that power.
    /// </summary>
    public void OverrideIcon(PowerEnum power)
    {
        if ( iconRenderer != null && icons.Length > 0 ) { iconRenderer.material.mainTexture = icons[(int)power]; }
    }
    
    public MovementEnum Movement { set { movement = value; } } 

    public void SetText(string text)
    {
        // Text goes to the TextMesh when one is set, otherwise to the SpriteText.
        if ( textMesh != null ) { textMesh.text = text; }
        else if ( spriteText != null ) { spriteText.Text = text; }
    }
    
    public void Go()
    {
        // AniMation mode leaves the component disabled, and the Animation clip drives the motion
        // instead.
        enabled = (mode == ModeEnum.AniMation ? false : true);
        
        switch ( mode )
        {
        case ModeEnum.Manual:
            // Indexes audioClips by power after a length check, like PlayAudio.
            if ( playAudio && audioClips.Length > (int)power && audioClips[(int)power] != null ) { StartCoroutine( Audio(delay + audioDelay) ); }
            // All the Manual tweens wait for the same delay and are timed against lifetime, so X,
            // Z, scale and the fades all end about lifetime seconds later.
            StartCoroutine( AnimateX(delay) );
            StartCoroutine( AnimateZ(delay) );
            StartCoroutine( AnimateScale(delay) );
            if ( textRenderer != null ) { StartCoroutine( AnimateAlphaText(delay) ); }
            if ( iconRenderer != null ) { StartCoroutine( AnimateAlphaIcon(delay) ); }
            break;
        case ModeEnum.AniMation: 
            StartCoroutine( Animate(delay) ); 
            break;
        case ModeEnum.NoMotion:   
            StartCoroutine( _Show(delay) ); 
            break;
        }
    }
    
    // SHOW INTERNALS
    private void Show()
    {
        // The text renderer takes precedence over SpriteText, the same order SetText uses.
        if ( textRenderer != null ) { textRenderer.enabled = true; }
        else if ( spriteText != null ) { spriteText.renderer.enabled = true; }
        if ( iconRenderer != null ) { iconRenderer.enabled = true; }
        foreach ( MeshRenderer rend in otherRenderers ) { rend.enabled = true; }
    }
    
    private IEnumerator _Show(float delay)
    {
        if ( delay > 0 ) { yield return new WaitForSeconds(delay); } // initial delay
        
        Show();
    }
    
    // ANIMATION INTERNALS
    private IEnumerator Animate(float delay)
    {
        if ( delay > 0 ) { yield return new WaitForSeconds(delay); } // initial delay

        Show();
        // Needs an Animation component on this object; this mode does not use the X, Z or scale
        // tweens.
        animation.Play();
    }

    // AUDIO INTERNALS
	private IEnumerator Audio(float delay)
    {
        if ( delay > 0 ) { yield return new WaitForSeconds(delay); } // initial delay
        
        // Plays the clip for the power set when the delay ends, not the power set when Go was
        // called.
        audioClips[(int)power].Play();
    }
    
    private void PlayAudio()
    {
        if ( playAudio && audioClips.Length > (int)power ) { audioClips[(int)power].Play(); }
    }
    
    // MANUAL INTERNALS
    private void DestroyMe()
    {
        // With reuse, the object resets in place. Otherwise the parent is destroyed and takes this
        // child with it, or only this object is destroyed when it has no parent.
        if ( reuse ) { Reset(); }
        else if ( me.parent != null && me.parent.gameObject ) { Destroy( me.parent.gameObject ); }
        else { Destroy( gameObject ); }
    }

    // XZ
    private IEnumerator AnimateX(float delay)
    {
        if ( delay > 0 ) { yield return new WaitForSeconds(delay); } // initial delay
        
        Show();
        
        // Only the arc movements move sideways; Up and Down keep X fixed.
        if ( movement != MovementEnum.Up && movement != MovementEnum.Down )
        {
            Hashtable props = new Hashtable(4);
            props.Add("easing", Ani.AnimationEasingType.LinearEasing);
            props.Add("direction", Ani.EasingType.In);
            
            switch(movement)
            {
            case MovementEnum.ArcUpDownToRight:
                props.Add("X", x + deltaX);
                break;
            case MovementEnum.ArcUpDownToLeft:
                props.Add("X", x - deltaX);
                break;
            }

            // Ani.Mate tweens this object's X property, and Update copies that value into the
            // position every frame.
            yield return Ani.Mate.To(this, lifetime, props);
        }
    }

    // Z moves further than X
    private IEnumerator AnimateZ(float delay)
    {
        if ( delay > 0 ) { yield return new WaitForSeconds(delay); } // initial delay
        
        Hashtable props = new Hashtable(4);
        props.Add("easing", Ani.AnimationEasingType.CubicEasing);
        props.Add("direction", Ani.EasingType.Out);
        
        if ( movement == MovementEnum.Up )
        {
            props.Add("Z", z + deltaZ);
            yield return Ani.Mate.To(this, lifetime, props);
        }
        else if ( movement == MovementEnum.Down )
        {
            props.Add("Z", z - deltaZ);
            yield return Ani.Mate.To(this, lifetime, props);
        }
        else // arc up, then down
        {
            // The arc spends the first third of lifetime easing out to the apex and the remaining
            // two thirds easing in to the drop. With lifetime 1.5 and the defaults, that is 0.5 s
            // up to z + 20, then 1.0 s down to z − 110.
            switch(movement){case MovementEnum.ArcUpDownToRight:case MovementEnum.ArcUpDownToLeft:props.Add("Z", z + deltaZArcUp);break;}
            yield return Ani.Mate.To(this, lifetime * 0.33333334f, props);

            // The hashtable is reused, so easing and direction have to be added again after Clear.
            props.Clear();
            props.Add("easing", Ani.AnimationEasingType.CubicEasing);
            props.Add("direction", Ani.EasingType.In);
            switch(movement){case MovementEnum.ArcUpDownToRight:case MovementEnum.ArcUpDownToLeft:props.Add("Z", z - deltaZArcDown);break;}
            yield return Ani.Mate.To(this, lifetime * 0.6666667f, props);
        }
    }
    
    // FX
    private IEnumerator AnimateScale(float delay)
    {
        if ( delay > 0 ) { yield return new WaitForSeconds(delay); } // initial delay
        
        // Scales relative to the current scale, which Reset set to startScale. For example,
        // startScale 0.5 and targetScale 1 give a start of 0.25 and an end of 0.75.
        Vector3 start = Vector3.Scale(startScale, transform.localScale);
        Vector3 end = Vector3.Scale(startScale + targetScale, transform.localScale);
        transform.localScale = start;
        
        Hashtable props = new Hashtable(4);
        props.Add("localScale", end);
        props.Add("easing", Ani.AnimationEasingType.LinearEasing);
        if ( scaleDelay > 0 ) { props.Add("delay", scaleDelay); }
        
        // The tween waits scaleDelay and then grows for the rest of lifetime, so it ends at
        // lifetime.
        yield return Ani.Mate.To(transform, lifetime - scaleDelay, props);
    }
    
    private IEnumerator AnimateAlphaText(float delay)
    {
        if ( delay > 0 ) { yield return new WaitForSeconds(delay); } // initial delay
        
        // The target is the shared color with alpha 0, applied to the instance material so other
        // users of the shared material do not fade.
        Color color = textRenderer.sharedMaterial.color;
        color.a = 0;

        Hashtable props = new Hashtable(4);
        props.Add("color", color);
        props.Add("easing", Ani.AnimationEasingType.LinearEasing);
        props.Add("direction", Ani.EasingType.Out);
        if ( alphaDelay > 0 ) { props.Add("delay", alphaDelay); }
        
        // The fade starts alphaDelay in and ends at lifetime; with the defaults that is 1.5 − 0.5
        // = 1.0 s of fading.
        yield return Ani.Mate.To(textRenderer.material, lifetime - alphaDelay, props);
    }
    
    private IEnumerator AnimateAlphaIcon(float delay)
    {
        if ( delay > 0 ) { yield return new WaitForSeconds(delay); } // initial delay
        
        Color color = iconRenderer.sharedMaterial.color;
        color.a = 0;

        Hashtable props = new Hashtable(4);
        props.Add("color", color);
        props.Add("easing", Ani.AnimationEasingType.LinearEasing);
        props.Add("direction", Ani.EasingType.Out);
        if ( alphaDelay > 0 ) { props.Add("delay", alphaDelay); }
        
        yield return Ani.Mate.To(iconRenderer.material, lifetime - alphaDelay, props);
    }

    void Update()
    {
        // in manual mode, move it by hand
        if ( mode == ModeEnum.Manual )
        {
            // Manual mode overwrites X and Z every frame from the tweened fields and keeps the Y
            // set by Reset.
            Vector3 pos = me.position;
            pos.x = x;
            pos.z = z;
            me.position = pos;
        }
        
        // Expiry comes at ttlLife. With the default lifetime of 1.5 that is 3 s, so the object
        // sits still for about 1.5 s after its motion ends.
        life += Time.deltaTime;

        // self-destroy (or reset, when reusing) once expired
        if ( life >= ttlLife ) { DestroyMe(); }
    }
    
    void LateUpdate()
    {
        // In AniMation mode this pins world Y to yPosition after the frame's animation has been
        // applied.
        if ( mode == ModeEnum.AniMation )
        {
            Vector3 pos = me.position;
            pos.y = yPosition;
            me.position = pos;
        }
    }

    // PROPS
    public float X { get { return x; } set { x = value; } }
    public float Y { get { return yPosition; } set { yPosition = value; } }
    public float Z { get { return z; } set { z = value; } }
    
    /// <summary>
    /// Sends the data by SendMessage to every component on this GameObject that defines
    /// OnFloatyMetaDataApplied, such as FloatyFeedbackActionConfigurator. With the default options,
    /// Unity logs an error if no component receives it.
    /// </summary>
    public void ApplyMetaData(object[] data)
    {
        SendMessage("OnFloatyMetaDataApplied", data);
    }
}
