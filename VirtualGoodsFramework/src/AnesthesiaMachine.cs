using UnityEngine;

/// <summary>
/// Diagnosis machine specailization for the anesthesia machine.
/// </summary>
public class AnesthesiaMachine : DiagnosisMachine 
{
	public Vector3 blockSpawnOffset;	// optional offset of the block when spawning
	public Vector3 blockStopOffset;		// optional offset of the block when finished
	private GameObject blockPrefab;		// applies damage to the patient
	public float damage = 0.5f;						// forward damage 0 - 1.0; 50% heals faster
	public float damageOverTimeMultiplier = 0.1f;	// it slows the disease offset
	
	public AnesthesiaMachine()
	{
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		blockPrefab = PrefabManager.instance.Find( "10tonblock" );
	}
	
	/// <summary>
	/// Should the player be able to interact with this machine?
	/// </summary>
	/// <param name='requester'>
	/// Requester.
	/// </param>
	public override bool IsInteractable( Player requester )
	{
		if( requester is Doctor )
		{
			// Only beds in this machine's room count.
			Room r = Room;

			// are there any patients in this room to treat?
			foreach ( Bed bed in HospitalManager.instance.Beds )
			{
				if( bed.Room == r && bed.Occupant != null )
				{
					// Only these three states can be treated; this list must match the one in
					// Done.
					if ( bed.Occupant.State == Patient.StateEnum.CheckedOn || bed.Occupant.State == Patient.StateEnum.Sick || bed.Occupant.State == Patient.StateEnum.Recovering )
					{
						return true;
					}
				}
			}
			
		} // nurse, robot, hotdog - no...
		
		return false;
	}
	
	/// <summary>
	/// Whether this machine has been 'prepared prescriptions' - room service or
	/// some other infinite prescription service or not.
	/// </summary>
	public override bool HasPreparedPrescriptions
	{
		get{ return true; }
	}
	
	/// <summary>
	/// Called when the machine is done it's processing.
	/// </summary>
	protected override void Done()
	{
		base.Done();
		
		Room r = Room;
		Bed bed;
		Patient patient;
		// Unlike IsInteractable, this scans the room's own objects rather than the global bed
		// list.
		foreach( PhysicalObject o in r.ObjectsInRoom )
		{
			if( o is Bed )
			{
				bed = (Bed) o;
				patient = bed.Occupant;
				
				if( patient != null )
				{
					// Pregnant and mommy patients are excluded from the block and from damage.
					if ( patient.id != "pregnant" && patient.id != "mommy" )
					{
						if( patient.State == Patient.StateEnum.CheckedOn || patient.State == Patient.StateEnum.Sick || patient.State == Patient.StateEnum.Recovering )
						{
							// drop on them
							var block = Instantiate( blockPrefab, bed.transform.position + blockSpawnOffset, Quaternion.identity ) as GameObject;
							block.GetComponent<Anesthesia10TonBlock>().Drop( bed.transform.position + blockStopOffset );
							
							// cause some effect
							patient.TakeDamage( damage, false );
							patient.illness.damage *= damageOverTimeMultiplier; 
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// No global updates yet...
	/// </summary>
	protected override void Update()
	{
	}
}
