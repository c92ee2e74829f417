using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using VirtualGoodsFramework;

/// <summary>
/// Maintains the logic for the graveyard scene that spawns (and only spawns)
/// the population as the number of patients that have been healed in total).
/// 
/// Population is a level based function. The first extra grave needs 5 healed patients,
/// and each further grave needs as many more patients as the previous two steps together.
/// 
/// Levels (total healed):
/// 
/// 0: 0, 1: 5, 2: 10, 3: 20, 4: 35, 5: 60,
/// 
/// If you don't reach the next level, you won't get the next set of graves!
/// </summary>
public class Graveyard : MonoBehaviour
{		
	public SpriteText population;										// the text tooltip/label
	
	private GameObject gravePrefab;										// reference to the grave prefab
	private GameObject lootPrefab;										// reference to the loot prefab
	private GraveyardLoot lootTemplate;									// reference to the loot prefab component
	private List<Grave> graves = new List<Grave>( 24 );					// holds the managed graves
	private List<GraveLootDef> availableLoot = new List<GraveLootDef>( 32 );	// holds the available loot
	private SortedList<float, GraveLootDef> lootTable = new SortedList<float, GraveLootDef>( 32 );	// ordered by chance for quick reference
	
	private VirtualGoodsManager vgm;									// cached reference
	
	private bool isFirstTime;											// if it's the first time we we got here
	public Vector3 lootOffset = Vector3.zero;							// offset from the grave when spawning loot
	
	/// <summary>
	/// Initialization code for the scene.
	/// </summary>
	void Awake() 
	{
		// set our flag
		DataManager.instance.SetData( "graveyard", DateTime.Now.ToFileTimeUtc().ToString() );
		
		// cache
		vgm = VirtualGoodsManager.instance;		
		
		// how many patients have we healed in total?
		StatisticsManager sm = StatisticsManager.instance;
		// Read before this visit is counted, so the label shows the lifetime total of healed
		// patients.
		int healed = sm.statistics[ StatisticsManager.numPatientsCured ];
		population.Text = healed.ToString(); // set the text

		// have we been here before? are we the first time here or later?
		++ sm.statistics[ StatisticsManager.numGraveyardVisits]; // count this visit

		// The counter was just incremented, so it equals 1 only on the very first visit; later
		// visits make it 2, 3 and so on.
		isFirstTime = sm.statistics[ StatisticsManager.numGraveyardVisits] == 1;
		
		// setup the prefabs
		PrefabManager pm = PrefabManager.instance;
		gravePrefab = pm.Find( "grave" );
		lootPrefab = pm.Find ( "loot" );
		lootTemplate = lootPrefab.GetComponent<GraveyardLoot>();
		
		// setup the graves - find them, take count, and populate below
		GameObject[] markers = GameObject.FindGameObjectsWithTag( "GraveMarker" );
		// Marker heights are set before graves are placed, because each grave takes its marker's
		// position at the moment it is created.
		AutoSetMarkerDepth( markers );
		// One grave is always present; each level reached adds one more.
		int maxGraves = 1;
		int graveInterval = 5;
		int graveIncrement = 0, graveIncrTmp = 0;
		// Thresholds follow a Fibonacci-like step: intervals run 5, 5, 10, 15, 25, so the totals
		// needed are 5, 10, 20, 35, 60. For example, healed = 12 gives 3 graves; healed = 0 gives
		// 1.
		while( healed > 0 )
		{
			healed -= graveInterval;
			
			// A final partial step takes healed below zero and ends the loop without adding a
			// grave.
			if( healed >= 0 ) ++maxGraves; // enough patients healed for another grave
			
			// set the next step
			graveIncrTmp = graveIncrement;
			graveIncrement = graveInterval;
			graveInterval = graveIncrement + graveIncrTmp;
		}
		
		List<GameObject> markersAvailable = new List<GameObject>( markers );
		List<GameObject> markersToUse = new List<GameObject>( maxGraves );
		int markerIndex;
		
		// Markers are drawn without replacement, so no marker gets two graves. maxGraves must not
		// exceed the number of markers, or Range returns 0 on an empty list and indexing it
		// throws.
		for( int ii = 0; ii < maxGraves; ++ii )
		{
			markerIndex = UnityEngine.Random.Range( 0, markersAvailable.Count ); // pick a marker
			
			markersToUse.Add( markersAvailable[ markerIndex ] ); // add it for use
			markersAvailable.RemoveAt( markerIndex ); // remove it from available one
		}
		
		foreach( GameObject marker in markersToUse )
		{
			var go = Instantiate( gravePrefab, marker.transform.position, Quaternion.identity ) as GameObject; // create the grave
			Grave grave = go.GetComponent<Grave>();
			graves.Add( grave ); // save a ref
		}
		
		// load, parse the xml of loot
		TextAsset table = (TextAsset) Resources.Load ( "graveyard", typeof(TextAsset ));
		if( table != null )
		{
			// Parsing happens before sorting because SortLoot reads availableLoot, which only
			// InitializeFromXML fills.
			InitializeFromXML( table.text );
			SortLoot();
		}
		else
		{
			// only report this in the editor for now...
			if( Application.isEditor )
			{
				Debug.LogError ( "unable to locate graveyard.xml for healing center manager initialization" );
			}
		}
		
		// listen for grave dig attempts
		Grave.OnDug += HandleGraveOnDug;
	}
	
	/// <summary>
	/// Cleanup events.
	/// </summary>
	private void OnDestroy()
	{
		// The event is static, so the handler must be removed here, or a destroyed scene would
		// still receive digs.
		Grave.OnDug -= HandleGraveOnDug;
	}
	
	private void Start()
	{
		// hide child objects of 'ParentMenus'
		GameObject.Find("UI-Buff-Controller").SetActiveRecursively(false);
		GameObject.Find("ButtonBuffsToggle").SetActiveRecursively(false);
		GameObject.Find("UI-Buff-Tools-Checkup").SetActiveRecursively(false);
		GameObject.Find("UI-Buff-Tools-Cure").SetActiveRecursively(false);
		GameObject.Find("UI-Buff-Tools-Powerups").SetActiveRecursively(false);

		GameObject.Find("ButtonControlToggle").SetActiveRecursively(false);
		GameObject.Find("UI-Control-Controller").SetActiveRecursively(false);
		
		// disable Room Editor buttons
		GameObject placementButton = GameObject.FindGameObjectWithTag("Button-Placement");
		placementButton.GetComponent<UIButton>().SetControlState( UIButton.CONTROL_STATE.DISABLED );
		
		GameObject assignmentsButton = GameObject.FindGameObjectWithTag("Button-Assignments");
		assignmentsButton.GetComponent<UIButton>().SetControlState( UIButton.CONTROL_STATE.DISABLED );
	}
	
	/// <summary>
	/// Load the available loot definitions from XML.
	/// </summary>
	/// <param name='xml'>
	/// Raw XML from the graveyard.xml file.
	/// </param>
	private void InitializeFromXML( string xml )
	{
		GraveLootDef def;
		
		TextReader tr = new StringReader( xml );
						
		XmlDocument xmldoc = new XmlDocument();
		// With a null resolver, external entities and DTDs are not fetched while loading.
		xmldoc.XmlResolver = null;
        xmldoc.Load( tr );
		
		// get the loot node
		XmlNodeList loots = xmldoc.GetElementsByTagName( "loottable" );
		XmlAttribute xa;
		foreach( XmlNode loot in loots )
		{
			// get the nodes
			foreach( XmlNode def_node in loot.ChildNodes )
			{
				// Text, comment and whitespace nodes are skipped. Items without an "id" are
				// dropped; missing numeric attributes stay at 0.
				if( def_node.Name == "item" ) // we're looking for 'item's only!
				{
					// extract the attributes: id, points, qmin, qmax
					xa = def_node.Attributes[ "id" ];
					if( xa != null )
					{
						// create our def...
						def = new GraveLootDef();
						def.id = xa.Value;
						
						xa = def_node.Attributes[ "points" ];
						if( xa != null )
						{
							// Convert.ToInt32 throws FormatException on non-numeric text, which
							// aborts the rest of the load.
							def.points = Convert.ToInt32( xa.Value );
						}
						
						xa = def_node.Attributes[ "qmin" ];
						if( xa != null )
						{
							def.qmin = Convert.ToInt32( xa.Value );
						}
						
						xa = def_node.Attributes[ "qmax" ];
						if( xa != null )
						{
							def.qmax = Convert.ToInt32( xa.Value );
						}
						
						// add it
						availableLoot.Add( def );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sort the loot into a sorted list for selection.
	/// </summary>
	private void SortLoot()
	{
		float top = 0;
		int total = 0;
		
		// sum the loot
		foreach( GraveLootDef def in availableLoot )
		{
			// An item's weight is its points divided by this total, so the points need not sum to
			// 100.
			total += def.points;
		}
		
		// setup the top and bottom chance to be within this range
		foreach( GraveLootDef def in availableLoot )
		{
			def.chanceBot = top;
			// Ranges are cumulative fractions. For example, points 60, 30, 10 give tops of 0.6,
			// 0.9 and 1.0.
			def.chanceTop = top + ((float)def.points / (float)total);
			top = def.chanceTop; // for next pass...
			
			

			// Keys are the cumulative tops. Add throws on a duplicate key, so a zero-point item,
			// which would repeat the previous top, is left out.
			if( def.points > 0 ) lootTable.Add( top, def );  // add it
		}

	}
	

	/// <summary>
	/// Picks an item at random from the sorted loot table.
	/// </summary>
	/// <returns>
	/// The loot.
	/// </returns>
	public GraveLootDef GenerateLoot()
	{
		// Random.value lies in [0,1] inclusive, so a roll of exactly 1.0 can find no top above it
		// and return null.
		float guess = UnityEngine.Random.value;
		
		// Values come back in ascending key order, so the first top greater than the roll marks
		// the bucket it fell into.
		foreach( GraveLootDef def in lootTable.Values )
		{
			if( guess < def.chanceTop ) return def;
		}
		
		return null;
	}

	/// <summary>
	/// Handles the grave on dug event.
	/// </summary>
	/// <param name='grave'>
	/// Grave.
	/// </param>
	private void HandleGraveOnDug( Grave grave )
	{
		// The loot sprite is spawned before the outcome is known; the chosen animation is applied
		// to it below.
		PackedSprite loot = lootTemplate.Spawn( grave.transform.position + lootOffset );
		
		// 'dig' up something to find
		if( isFirstTime == true )
		{
			// Cleared so the fixed five-muffin reward is given only on the first dig of the first
			// visit.
			isFirstTime = false;
			
			// x number of muffins
			VirtualCurrency muffins = vgm.FindCurrencyByName( "muffins" );
			muffins.Give ( 5 );
			
			loot.PlayAnim( "muffin" );
		}
		else
		{
			GraveLootDef def = GenerateLoot ();		
			if( def != null )
			{
				loot.PlayAnim( def.id );
				
				// hopefully we get the right combo
				if( def.id == "coin" )
				{
					// a random amount of coins
					VirtualCurrency coins = vgm.FindCurrencyByName( "coins" );
					// Random.Range's int upper bound is exclusive, so +1 makes qmax reachable.
					coins.Give( UnityEngine.Random.Range( def.qmin, def.qmax + 1 ) );	
				}
				else if( def.id == "muffin" )
				{
					// a random amount of muffins
					VirtualCurrency muffins = vgm.FindCurrencyByName( "muffins" );
					muffins.Give( UnityEngine.Random.Range( def.qmin, def.qmax + 1 ) );
				}
				else
				{
					// a good what we hope
					VirtualGood good = vgm.FindGoodByName( def.id );
					if( good != null )
					{
						good.Give( UnityEngine.Random.Range( def.qmin, def.qmax + 1 ) );
					}
				}
			}
		}
	}		
	
	public void AutoSetMarkerDepth( GameObject[] markers )
	{
		if( markers.Length > 0 )
		{	
			// group markers by z depth
			SortedList<int, List<GameObject>> groups = new SortedList<int, List<GameObject>>( markers.Length  );
			List<GameObject> list;
			
			foreach( GameObject g in markers )
			{
				// Depth is truncated to an int, so markers whose z values differ by less than 1
				// share a row.
				int z = (int)g.transform.position.z;
				if( !groups.ContainsKey( z ) )
				{
					list = new List<GameObject>( 4 );
					list.Add( g );
					
					groups.Add( z, list );
				}
				else
				{
					list = groups[ z ];
					list.Add ( g );
				}
			}
			
			// Rows are spread evenly from y = 60 downward over 50 units, with the smallest z
			// getting the highest y. For example, 5 rows give y = 60, 50, 40, 30, 20.
			float rowStep = 50f / groups.Count;
			float y = 60f;
			Vector3 temp;
			foreach( List<GameObject> row in groups.Values )
			{
				foreach ( GameObject g in row )
				{
					temp = g.gameObject.transform.position;
					temp.y = y;
					g.gameObject.transform.position = temp;
				}
				
				y -= rowStep;
			}
		}
		else
		{
			Debug.LogWarning ( "no hooks to auto set hook depth" );
		}
	}
}
