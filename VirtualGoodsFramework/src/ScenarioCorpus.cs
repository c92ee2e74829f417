/*
 * Parses scenario definitions from an XML string into ScenarioDef records, grouped by healing
 * center type. InitializeFromXML walks every scenario element under each scenarios element. For
 * each one it reads required and optional attributes, then child elements for texts, free-form
 * data and a waiting-room patient list. Texts go through LocalizedString, which uses the
 * LocalizationManager captured at the start of parsing. Repeated calls add to the same dictionary
 * instead of replacing it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Globalization;

/// <summary>
/// One scenario's settings. Fields the XML leaves unset keep their defaults, and id and data start
/// empty rather than null.
/// </summary>
[System.Serializable]
public class ScenarioDef
{
	public string 	id 				= string.Empty;
	public string 	componentName;
	
	public bool		enabled;							// allows switching off scenarios at runtime
	
	public Def.HealingCenterType healingCenterType;
	public Def.ScenarioDifficulty difficulty;
	
	public int 		costToPlay;
	public int 		minimumLevel;
	
	public string 	name;
	public string 	description;
	public string 	emailBody;
	public string 	wonResult;
	public string 	lostResult;
	
	public int 		xpReward;
	public int 		coinReward;
	
	public string 	scene;
	public int		clockTime;
	public bool		clockUp;
	public int		targetScore;
	public bool		manuallyStartClock;
	
	/// <summary>
	/// Holds either raw inner XML or plain text, depending on the data element's type attribute.
	/// </summary>
	public string	data = string.Empty;

	// waiting room configuration
	public List<WaitingRoom.WaitingRoomPatientDef> waitingRoomDefinition;
	public bool		autoEnableWaitingRoom;
	
	// player enables
	public bool		enablePlacementButton;
	public bool		enableAssignmentsButton;
	public bool		enableChallenge;		// button on main UI
		
	// flags used for new high score system
	public string	leaderboardId;
	public string 	challengeId;
	public bool		challengeInProgress; 	// if a challenge is running now?
	public int		challengeTargetScore;	// score from the server for this challenge
	
}


public class ScenarioCorpus
{
	private LocalizationManager lm;
	
	/// <summary>
	/// Keyed by healing center type; each list keeps its scenarios in document order.
	/// </summary>
	public Dictionary<Def.HealingCenterType, List<ScenarioDef>> scenarios = new Dictionary<Def.HealingCenterType, List<ScenarioDef>>( 6 );
	
	public ScenarioCorpus()
	{
		
	}
	
	public void
	InitializeFromXML(string xml)
	{
		lm = LocalizationManager.instance;
		
		TextReader 		tr 	= new StringReader( xml );
		XmlDocument		doc = new XmlDocument();
		// A null resolver stops the parser from fetching external DTDs or entities.
		doc.XmlResolver = null;
		doc.Load( tr );
	 
		int count = 0;
		ScenarioDef 	scenario;
		XmlAttribute 	val;
		// Scenarios may sit under any number of scenarios elements anywhere in the document, but
		// only their direct children are read.
		XmlNodeList 	scenariosList = doc.GetElementsByTagName("scenarios");
		foreach (XmlNode scenariosNode in scenariosList)
		{
			foreach (XmlNode node in scenariosNode.ChildNodes)
			{
				if (node.Name == "scenario")
				{
					// id, class, hc and scene are required. A missing one makes .Value throw, as
					// does an hc value that is not a HealingCenterType name. The exception leaves
					// the scenarios added so far in the dictionary.
					XmlAttribute scenarioID 		= node.Attributes["id"];
					XmlAttribute scenarioComponent 	= node.Attributes["class"];
					XmlAttribute scenarioHC 		= node.Attributes["hc"];
					XmlAttribute scenarioScene 		= node.Attributes["scene"];
					
					scenario = new ScenarioDef();
					
					scenario.id 				= scenarioID.Value;
					scenario.componentName 		= scenarioComponent.Value;
					scenario.healingCenterType 	= (Def.HealingCenterType)System.Enum.Parse(typeof(Def.HealingCenterType), scenarioHC.Value);
					scenario.scene 				= scenarioScene.Value;
					
					// Absent attributes keep the field default of 0 or false, except enabled and
					// enableChallenge, which become true, and difficulty, which becomes easy.
					val = node.Attributes["minLevel"];
					if (val != null)	{		scenario.minimumLevel = System.Convert.ToInt32( val.Value ); }
		
					val = node.Attributes["costToPlay"];
					if (val != null)	{		scenario.costToPlay = System.Convert.ToInt32( val.Value ); }
					
					val = node.Attributes["xpReward"];
					if (val != null)	{ 		scenario.xpReward = System.Convert.ToInt32( val.Value ); }
					
					val = node.Attributes["coinReward"];
					if (val != null)	{ 		scenario.coinReward = System.Convert.ToInt32( val.Value ); }
					
					val = node.Attributes["clockTime"];
					if (val != null)	{ 		scenario.clockTime = System.Convert.ToInt32( val.Value ); }
					
					val = node.Attributes["clockUp"];
					// Convert.ToBoolean accepts "true" or "false" in any case; any other text
					// throws FormatException.
					if (val != null)	{ 		scenario.clockUp = System.Convert.ToBoolean( val.Value ); }
					
					val = node.Attributes["enabled"];
					if (val != null)	{ 		scenario.enabled = System.Convert.ToBoolean( val.Value ); } else { scenario.enabled = true; }
					
					val = node.Attributes["difficulty"];
					if (val != null)    {		scenario.difficulty = (Def.ScenarioDifficulty)System.Enum.Parse(typeof(Def.ScenarioDifficulty), val.Value); } 
					else				{	    scenario.difficulty = Def.ScenarioDifficulty.easy; }

					val = node.Attributes["targetScore"];
					if (val != null)    {		scenario.targetScore = System.Convert.ToInt32( val.Value ); } 
					else				{	    scenario.targetScore = 0; }
					
					val = node.Attributes["manuallyStartClock"];
					if (val != null)	{ 		scenario.manuallyStartClock = System.Convert.ToBoolean( val.Value ); }
					
					val = node.Attributes["autoEnableWaitingRoom"];
					if (val != null)	{ 		scenario.autoEnableWaitingRoom = System.Convert.ToBoolean( val.Value ); }
					
					val = node.Attributes["enablePlacementButton"];
					if (val != null)	{ 		scenario.enablePlacementButton = System.Convert.ToBoolean( val.Value ); }
					
					val = node.Attributes["enableAssignmentsButton"];
					if (val != null)	{ 		scenario.enableAssignmentsButton = System.Convert.ToBoolean( val.Value ); }
					
					val = node.Attributes["enableChallenge"];
					if (val != null)    {		scenario.enableChallenge = System.Convert.ToBoolean( val.Value ); }  else { scenario.enableChallenge = true; }

					// The attribute is named leaderboard, but it fills leaderboardId.
					val = node.Attributes["leaderboard"];
					if (val != null)	{		scenario.leaderboardId = val.Value; }
					
					val = node.Attributes["challengeId"];
					if (val != null)             {		scenario.challengeId = val.Value; }

					// Child elements are matched by name. A later duplicate overwrites an earlier
					// one, and unknown names are skipped without a warning.
					foreach (XmlNode sub in node.ChildNodes)
					{
						if (sub.Name == "name")
						{
							scenario.name = LocalizedString( sub );
						}	
						else if (sub.Name == "description")
						{
							scenario.description = LocalizedString( sub );
						}	
						else if (sub.Name == "email")
						{
							scenario.emailBody = LocalizedString( sub );
						}	
						else if (sub.Name == "won")
						{
							scenario.wonResult = LocalizedString( sub );
						}	
						else if (sub.Name == "lost")
						{
							scenario.lostResult = LocalizedString( sub );
						}	
						else if (sub.Name == "data")
						{	// parse out scenario specific data here
							val = sub.Attributes["type"];
							// Only type="xml" keeps the markup; any other type, or none, stores
							// the concatenated text.
							if (val != null && val.Value == "xml")
							{
								scenario.data = sub.InnerXml;
							}
							else
							{	// plain old text
								scenario.data = sub.InnerText;
							}
						}
						else if (sub.Name == "waitingroom")
						{
							// A second waitingroom element replaces the first list instead of
							// extending it.
							scenario.waitingRoomDefinition = new List<WaitingRoom.WaitingRoomPatientDef>();

							WaitingRoom.WaitingRoomPatientDef wrd;
							foreach (XmlNode patient in sub.ChildNodes)
							{
								if (patient.Name == "patient")
								{
									// id, points and maxtns are required and throw when missing;
									// ignore_level is optional and keeps its default when absent.
									XmlAttribute patientType	= patient.Attributes["id"];
									XmlAttribute patientPoints	= patient.Attributes["points"];
									XmlAttribute patientMax		= patient.Attributes["maxtns"];
									XmlAttribute ignoreLevel	= patient.Attributes["ignore_level"];
									
									wrd = new WaitingRoom.WaitingRoomPatientDef();
									
									wrd.id 			= patientType.Value;
									// points is parsed with the invariant culture, so "0.5" reads
									// the same on every locale.
									wrd.points 		= System.Convert.ToSingle(patientPoints.Value, CultureInfo.InvariantCulture);
									wrd.maxtns 		= System.Convert.ToInt32(patientMax.Value);
									// Every patient read from the XML is marked for autospawn.
									wrd.autospawn 	= true;
									
									if (ignoreLevel != null)
									{
										wrd.ignoreLevel = System.Convert.ToBoolean(ignoreLevel.Value);
									}
									
									scenario.waitingRoomDefinition.Add(wrd);
								}
								else if (!patient.Name.StartsWith("#"))
								{
									Debug.LogWarning( "invalid node in patientspawner block: " + patient.Name );
								}
							}
							
							
						}
						
					}
					
					// A center type's list is created on first use, with room for 8 entries.
					if (!scenarios.ContainsKey(scenario.healingCenterType))
					{
						scenarios.Add(scenario.healingCenterType, new List<ScenarioDef>(8));
					}
					scenarios[scenario.healingCenterType].Add(scenario);
					count++;
				}
				else if (!node.Name.Contains("comment"))
				{
					// In a scenarios block only names containing "comment" are skipped silently,
					// so stray text (#text) logs this warning.
					Debug.LogWarning( "invalid node in scenarios block: " + node.Name );
		 		}
			}
		}
		
		if (Application.isEditor)
		{
			// count covers every scenario in all scenarios blocks, and it is only logged in the
			// editor.
			Debug.Log( "registered scenarios: " + count );
		}		
	}

	/// <summary>
	/// Localizeds the string in the xml node. if 'tagid' atrribute is present
	/// the localized value from the corpus is used. if the LocalziationManager
	/// not be found the plain value from the attribute is used instead.
	/// </summary>
	/// <returns>
	/// The string.
	/// </returns>
	/// <param name='subNode'>
	/// Sub node.
	/// </param>
	private string 
	LocalizedString( XmlNode subNode )
	{
		// tagid must parse as an integer or Convert throws; for example, tagid="42" returns
		// lm.Get(42) and ignores the element's own text.
		XmlAttribute val = subNode.Attributes["tagid"];
		if (val != null && lm != null)
		{	// localized value
			return lm.Get( System.Convert.ToInt32(val.Value) );
		}
		else
		{	// plain value
			return subNode.InnerText;
		}
	}
}
