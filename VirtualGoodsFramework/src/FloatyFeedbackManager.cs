/*
 * Spawns floating feedback effects ("floaties") that travel from an awarder object to a recipient,
 * with one prefab for each feedback type and direction. Awake fills the prefab arrays, from
 * PrefabManager when one exists, and prebuilds a pool of numReusables copies for each prefab
 * present. SpawnFeedback filters by the HospitalManager switches, takes a pooled copy or
 * instantiates a new one, then either starts it at once or appends it to a queue. ProcessQueue,
 * started when the queue gains its first entry, starts queued floaties one at a time,
 * queuePopDelay apart. After Go() each floaty goes straight back into its pool list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FloatyFeedbackManager : MonoBehaviour
{
	#region State & Functionality

	// enumerations
	public enum DirectionEnum { Positive, Negative };
	public enum TypeEnum { Cleanliness, Mood, XP, Currency, LevelUp, XPOpenFeint, Points, Action, CheckupTool, CureTool, Discharge, Trash, Adrenaline };

	/// <summary>
	/// Must equal the number of TypeEnum members (13): it sizes the prefab arrays, and the loops
	/// cast indices 0 to 12 to TypeEnum.
	/// </summary>
	public const int NUM_TYPES = 13;

	// prefabs
	public FloatyFeedback[] positiveFeedbackPrefabs;
	/// <summary>
	/// Both arrays are indexed by (int)TypeEnum; a null entry means no effect exists for that type
	/// and direction.
	/// </summary>
	public FloatyFeedback[] negativeFeedbackPrefabs;

	// queue
	public bool useQueue = true;
	/// <summary>
	/// Seconds between starting successive queued floaties; the first one waits a quarter of this.
	/// </summary>
	public float queuePopDelay = 0.5f;

	/// <summary>
	/// Allocated only when useQueue is true at Awake, otherwise null, which QueueIsEmpty and
	/// SpawnFeedback both test for.
	/// </summary>
	private List<FloatyFeedback> queue;
	/// <summary>
	/// True while ProcessQueue runs, so a second coroutine is not started over the same queue.
	/// </summary>
	private bool queueInProcess = false;

	// reusables
	public bool useReusables = true;
	public int numReusables = 8;

	/// <summary>
	/// Keyed by type; a key exists only for types whose prefab was non-null when Awake built the
	/// pools.
	/// </summary>
	private Dictionary<TypeEnum,List<FloatyFeedback>> reusablePositives;
	private Dictionary<TypeEnum,List<FloatyFeedback>> reusableNegatives;
	
	#endregion
	#region Singleton Implementation
	
	private static FloatyFeedbackManager _instance;
	/// <summary>
	/// Static, so the missing-manager warning is logged at most once.
	/// </summary>
	private static bool warned = false;
	
	public static FloatyFeedbackManager instance
	{
		get
		{
			// Lookup order: the cached instance, then a scene search, then a new component added
			// to the main camera.
			if( _instance == null )
			{
				_instance = FindObjectOfType( typeof( FloatyFeedbackManager ) ) as FloatyFeedbackManager;
				if ( _instance==null && Camera.main!=null )
				{
					if ( Application.isEditor ) Debug.Log( "creating FloatyFeedbackManager on main camera" );
					_instance = Camera.main.gameObject.AddComponent( typeof(FloatyFeedbackManager) ) as FloatyFeedbackManager;
				}

				if ( _instance==null && !warned ) { warned = true; Debug.LogWarning( "unable to locate FloatyFeedbackManager in scene" ); }
			}
			
			return _instance; // is null if can't find one
		}
	}

	#endregion

	#region Initialization

	/// <summary>
	/// With PrefabManager the prefab arrays are filled from it; without it, the inspector-assigned
	/// arrays are kept. The pools are built from whichever arrays are in place.
	/// </summary>
	private void Awake()
	{
		// build a queue if enabled - don't allocate it unless its going to be used
		if ( useQueue ) queue = new List<FloatyFeedback> ( 8 );

		// load prefabs
		PrefabManager pm = PrefabManager.instance;
		if ( pm != null )
		{
			// Fresh arrays of NUM_TYPES slots; each slot index equals the TypeEnum value, e.g.
			// "Coins+" goes to 3 (Currency) and "Lvl+" to 4 (LevelUp). Any name not found leaves
			// its slot null.
			positiveFeedbackPrefabs = new FloatyFeedback[NUM_TYPES];
			negativeFeedbackPrefabs = new FloatyFeedback[NUM_TYPES];

			GameObject go = pm.Find( "Cleanliness+" );
			if ( go != null )
			{
				positiveFeedbackPrefabs[0] = go.GetComponent<FloatyFeedback>();
			}
			go = pm.Find( "Cleanliness-" );
			if ( go != null )
			{
				negativeFeedbackPrefabs[0] = go.GetComponent<FloatyFeedback>();
			}
			go = pm.Find( "Mood+" );
			if ( go != null )
			{
				positiveFeedbackPrefabs[1] = go.GetComponent<FloatyFeedback>();
			}
			go = pm.Find( "Mood-" );
			if ( go != null )
			{
				negativeFeedbackPrefabs[1] = go.GetComponent<FloatyFeedback>();
			}
			go = pm.Find( "XP+" );
			if ( go != null )
			{
				positiveFeedbackPrefabs[2] = go.GetComponent<FloatyFeedback>();
			}
			go = pm.Find( "Coins+" );
			if ( go != null )
			{
				positiveFeedbackPrefabs[3] = go.GetComponent<FloatyFeedback>();
			}
			go = pm.Find( "Coins-" );
			if ( go != null )
			{
				negativeFeedbackPrefabs[3] = go.GetComponent<FloatyFeedback>();
			}
			go = pm.Find( "Lvl+" );
			if ( go != null )
			{
				positiveFeedbackPrefabs[4] = go.GetComponent<FloatyFeedback>();
			}
			go = pm.Find( "XP-OF+" );
			if ( go != null )
			{
				positiveFeedbackPrefabs[5] = go.GetComponent<FloatyFeedback>();
			}
			go = pm.Find( "Points+" );
			if ( go != null )
			{
				positiveFeedbackPrefabs[6] = go.GetComponent<FloatyFeedback>();
			}
			go = pm.Find( "Points-" );
			if ( go != null )
			{
				negativeFeedbackPrefabs[6] = go.GetComponent<FloatyFeedback>();
			}
			go = pm.Find( "Action+" );
			if ( go != null )
			{
				positiveFeedbackPrefabs[7] = go.GetComponent<FloatyFeedback>();
			}
			go = pm.Find( "CheckupTool+" );
			if ( go != null )
			{
				positiveFeedbackPrefabs[8] = go.GetComponent<FloatyFeedback>();
			}
			go = pm.Find( "CureTool+" );
			if ( go != null )
			{
				positiveFeedbackPrefabs[9] = go.GetComponent<FloatyFeedback>();
			}
			go = pm.Find( "Discharge" );
			if ( go != null )
			{
				positiveFeedbackPrefabs[10] = go.GetComponent<FloatyFeedback>();
			}
			go = pm.Find( "TrashPoints+" );
			if ( go != null )
			{
				positiveFeedbackPrefabs[11] = go.GetComponent<FloatyFeedback>();
			}
			go = pm.Find( "Adrenaline+" );
			if ( go != null )
			{
				positiveFeedbackPrefabs[12] = go.GetComponent<FloatyFeedback>();
			}
		}

		if ( useReusables )
		{
			reusablePositives = new Dictionary<TypeEnum,List<FloatyFeedback>>( NUM_TYPES );
			reusableNegatives = new Dictionary<TypeEnum,List<FloatyFeedback>>( NUM_TYPES );

			// Builds numReusables copies at the origin for every present prefab; with the default
			// 8 and five prefabs loaded that is 40 instances. Direction and Type are set on each
			// so it can be returned to the right list later.
			for( int type=0; type < NUM_TYPES; type++ )
			{
				FloatyFeedback prefab = positiveFeedbackPrefabs[type];
				if ( prefab != null )
				{
					List<FloatyFeedback> floaties = new List<FloatyFeedback>( numReusables );
					reusablePositives.Add( (TypeEnum)type, floaties );

					for( int i = 0; i < numReusables; i++ )
					{
						FloatyFeedback floaty = Instantiate( prefab, Vector3.zero, Quaternion.identity ) as FloatyFeedback;
						floaty.Reuse = true;
						floaty.Direction = DirectionEnum.Positive;
						floaty.Type = (TypeEnum)type;
						floaties.Add( floaty );
					}
				}

				prefab = negativeFeedbackPrefabs[type];
				if ( prefab != null )
				{
					List<FloatyFeedback> floaties = new List<FloatyFeedback>( numReusables );
					reusableNegatives.Add( (TypeEnum)type, floaties );

					for( int i = 0; i < numReusables; i++ )
					{
						FloatyFeedback floaty = Instantiate( prefab, Vector3.zero, Quaternion.identity ) as FloatyFeedback;
						floaty.Reuse = true;
						floaty.Direction = DirectionEnum.Negative;
						floaty.Type = (TypeEnum)type;
						floaties.Add( floaty );
					}
				}
			}

			// The totals are computed and logged only in the editor.
			if ( Application.isEditor )
			{
				int totalPositives = 0;
				foreach( TypeEnum t in reusablePositives.Keys )
				{
					if ( reusablePositives[t]!=null )
					{
						totalPositives += reusablePositives[t].Count;
					}
				}
				int totalNegatives = 0;
				foreach( TypeEnum t in reusableNegatives.Keys )
				{
					if ( reusableNegatives[t]!=null )
					{
						totalNegatives += reusableNegatives[t].Count;
					}
				}
				Debug.Log( "built " + totalPositives + " positive and " + totalNegatives + " negative floaty reusables" );
			}
		}
	}

	#endregion

	#region Instantiate Floaties

	public FloatyFeedback SpawnFeedback ( DirectionEnum direction, TypeEnum type, GameObject awarder, GameObject recipient, float delay, bool useQueue )
	{
		// (20120928) check if we should be spawning this game object or not
		bool spawnDesicion = true;
		HospitalManager hm = HospitalManager.instance;
		// Types not listed here (LevelUp, Action, the tools, Trash, Adrenaline) always spawn;
		// Discharge shares the points switch and XPOpenFeint the XP switch. Without a
		// HospitalManager every type spawns.
		if ( hm != null ) switch( type )
		{
		case TypeEnum.Cleanliness: 			spawnDesicion = hm.dirtFloatiesEnabled; break;
		case TypeEnum.Currency: 			spawnDesicion = hm.coinFloatiesEnabled; break;
		case TypeEnum.Mood: 				spawnDesicion = hm.moodFloatiesEnabled; break;
		case TypeEnum.Points: 				spawnDesicion = hm.pointsFloatiesEnabled; break;
		case TypeEnum.Discharge: 			spawnDesicion = hm.pointsFloatiesEnabled; break;
		case TypeEnum.XP: 					spawnDesicion = hm.xpFloatiesEnabled; break;
		case TypeEnum.XPOpenFeint: 			spawnDesicion = hm.xpFloatiesEnabled; break;
		}
		
		if ( spawnDesicion )
		{
			// When the prefab is null, a warning is logged and null is returned.
			FloatyFeedback prefab = (direction==DirectionEnum.Positive)? positiveFeedbackPrefabs[(int)type] : negativeFeedbackPrefabs[(int)type];
			FloatyFeedback floaty = null;
			if ( prefab != null )
			{
				if ( useReusables )
				{
					// Takes the front of the pool; an empty pool falls through to a fresh
					// Instantiate below.
					if ( direction==DirectionEnum.Positive && reusablePositives[type].Count > 0 )
					{
						floaty = reusablePositives[type][0];
						if ( floaty != null )
						{
							reusablePositives[type].RemoveAt(0);
						}
					}
					else if ( direction==DirectionEnum.Negative && reusableNegatives[type].Count > 0 )
					{
						floaty = reusableNegatives[type][0];
						if ( floaty != null )
						{
							reusableNegatives[type].RemoveAt(0);
						}
					}

					// A pooled copy is Reset and moved to the awarder; otherwise a new one is
					// created at the awarder's position.
					if ( floaty != null )
					{
						floaty.Reset();

						// reposition
						floaty.transform.position = awarder.transform.position;
					}
					else
					{
						floaty = (Instantiate( prefab, awarder.transform.position, Quaternion.identity ) as FloatyFeedback);
					}
				}
				else
				{
					floaty = (Instantiate( prefab, awarder.transform.position, Quaternion.identity ) as FloatyFeedback);
				}


				floaty.Delay = delay;
				floaty.Awarder = awarder;
				floaty.Recipient = recipient;

				// Queued only when both the component-wide field and the argument are true; the
				// parameter hides the field, hence this.useQueue.
				if ( this.useQueue && useQueue )
				{
					queue.Add( floaty );
				}
				else
				{
					floaty.Go();
					
					// recycle it right away
					if ( useReusables )
					{
						if ( floaty.Direction==DirectionEnum.Positive )
						{
							reusablePositives[floaty.Type].Add( floaty );
						}
						else
						{
							reusableNegatives[floaty.Type].Add( floaty );
						}
					}
				}
			
				// fire up the queue processing if its empty and there's data and queue is not already processing
				if ( queue != null && queue.Count==1 && !queueInProcess )
				{
					StartCoroutine( ProcessQueue() );
				}
			}
			else
			{
				Debug.LogWarning( "no floaty prefab for type: " + type );
			}
			
			return floaty;
		}

		return null;
	}

	/// <summary>
	/// The shorter overloads default delay to 0 and useQueue to true.
	/// </summary>
	public FloatyFeedback SpawnFeedback ( DirectionEnum direction, TypeEnum type, GameObject awarder, GameObject recipient, float delay )
	{
		return SpawnFeedback ( direction, type, awarder, recipient, delay, true );
	}

	public FloatyFeedback SpawnFeedback ( DirectionEnum direction, TypeEnum type, GameObject awarder, GameObject recipient )
	{
		return SpawnFeedback ( direction, type, awarder, recipient, 0.0f );
	}

	public FloatyFeedback SpawnFeedback ( DirectionEnum direction, TypeEnum type, GameObject awarder, GameObject recipient, bool useQueue )
	{
		return SpawnFeedback ( direction, type, awarder, recipient, 0.0f, useQueue );
	}

	#endregion

	#region Queue Support

	/// <summary>
	/// Waits queuePopDelay/4 (0.125 s at the default 0.5), then starts one floaty every
	/// queuePopDelay until the list is empty.
	/// </summary>
	private System.Collections.IEnumerator ProcessQueue ()
	{
		queueInProcess = true;

		yield return new WaitForSeconds( queuePopDelay/4.0f );

		while( queue.Count > 0 )
		{
			FloatyFeedback floaty = queue[0];
			floaty.Go();

			// trim
			queue.RemoveAt(0);
		
			// recycle it right away
			if ( useReusables )
			{
				if ( floaty.Direction==DirectionEnum.Positive )
				{
					reusablePositives[floaty.Type].Add( floaty );
				}
				else
				{
					reusableNegatives[floaty.Type].Add( floaty );
				}
			}

			// wait for a while then go thru the whole thing again
			yield return new WaitForSeconds( queuePopDelay );
		}

		// Cleared so the next addition to an empty queue starts a new coroutine.
		queueInProcess = false;
	}

	public bool QueueIsEmpty
	{
		get{
			// Also true when the queue was never allocated.
			return queue==null || queue.Count==0;
		}
	}

	#endregion
}
