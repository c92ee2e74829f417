/*
 * Tests the special patients' illness components, each in a hospital scene whose two default beds
 * are made neighbours. Hospital builds the scene, runs the test's setUp before the scene wakes,
 * then waits until the day clock runs. Admit seats a patient from the waiting room and moves it to
 * a bed with two taps, and Cure drives the check-up, an optional machine scan and the delivery of
 * the cure. Every wait goes through Until, so a scenario that stalls fails within its time bound
 * instead of hanging.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Illness rules that change how a treatment ends: each special patient's component on its prefab, in a hospital
// whose two beds stand side by side.
public class IllnessTests : EngineTest {

	/// <summary>
	/// Sends the "Interaction" message to the whole GameObject, the same message the other tests
	/// send for a tap.
	/// </summary>
	static void Tap(Component c) { c.gameObject.SendMessage("Interaction"); }

	/// <summary>
	/// Runs the engine loop in game time and fails the test if the condition is still false after
	/// the given seconds.
	/// </summary>
	static void Until(Func<bool> condition, float seconds) { Assert.True(EngineLoop.RunUntil(condition, seconds)); }

	// A hospital for a doctor of this level, its two beds adjacent; setUp registers the illness prefabs and adds
	// machines before the scene wakes. Returns once the day has begun.
	internal static HospitalScene.Parts Hospital(Def.HealingCenterType type, string levelName, int level, Action<HospitalScene.Parts> setUp) {
		// Boots the first scene only when no DataManager exists yet, so the level stored below
		// goes into the player data that boot created.
		HospitalScene.Managers();
		DataManager.instance.Player.SetMechanicsData("level", level);	// a saved player of this level
		// Runs after the level is stored, so GameManager's recall sees this level.
		GameManager.instance.Recall();
		HospitalScene.Parts s = HospitalScene.Build(type, levelName, p => {
			// The lambda runs inside Build before the default prefabs are registered and before
			// the wake. The adjacency and the caller's prefabs are therefore in place when
			// HospitalManager.Awake spawns the hooked items. Because registration keeps ids that
			// already exist, a prefab the caller registers wins over the one built from hh2.xml.
			Hook a = p.Hooks.First(h => h.id == "bed-1"), b = p.Hooks.First(h => h.id == "bed-2");
			a.adjacentTo = new[] { b };
			b.adjacentTo = new[] { a };
			setUp(p);
		});
		// The clock starts about 5 s after the wake, so 10 s leaves margin.
		Until(() => s.Day.TotalSeconds > 0, 10f);
		return s;
	}

	// A machine on a new hook of the room.
	internal static T Machine<T>(HospitalScene.Parts p, string id, float x) where T : DiagnosisMachine {
		// The hook's item id equals the machine id, so the hospital places this prefab on the new
		// hook.
		p.AddHook(id, id, x, 100f, Def.PhysicalObjectType.Machine);
		// Item returns the already registered component if the id exists; otherwise it sets
		// Machine.id to the id, which lets Find locate the spawned machine. Call this only inside
		// setUp, before the scene wakes.
		return HospitalScene.Item<T>(id, "DiagnosisMachine", InteractableObject.Target.Doctor);
	}

	// A patient prefab with its illness component (and the children it needs), as the bundle holds it.
	internal static T Illness<T>(string id) where T : Component {
		GameObject go = HospitalScene.Prefab(id);
		// The Patient id equals the prefab id, which is the id the waiting room spawns by.
		go.AddComponent<Patient>().id = id;
		T c = go.AddComponent<T>();
		PatientFire fire = c as PatientFire;
		// A fire patient also needs its Water child sprite.
		if (fire != null) fire.waterSprite = HospitalScene.Prefab("Water", go).AddComponent<PackedSprite>();
		HospitalScene.Register(id, go);
		return c;
	}

	// A patient the waiting room seats, put into the bed with two taps.
	internal static Patient Admit(HospitalScene.Parts s, string id, Bed bed) {
		// When every chair is taken, the first patient that canDeny is tapped and sent to the exit
		// sign, which frees that chair. First throws if no seated patient can be denied.
		Chair chair = s.Chairs.FirstOrDefault(c => !c.HasPatient);
		if (chair == null) {	// turn someone away
			chair = s.Chairs.First(c => c.Patient.canDeny);
			Tap(chair);
			Tap(s.ExitSign);
		}
		s.WaitingRoom.SpawnPatient(id, chair);
		Patient patient = chair.Patient;
		Tap(chair);
		Tap(bed);
		// Checks that the two taps moved this very patient into the bed.
		Assert.Same(patient, bed.Occupant);
		return patient;
	}

	// The doctor checks the patient up (and has the machine diagnose it), the pharmacy prepares the cure, the
	// nurse brings it and the doctor gives it.
	internal static void Cure(HospitalScene.Parts s, Bed bed, string machineId = null) {
		// Captured before any tap, because the occupant can change during the treatment.
		Patient patient = bed.Occupant;
		Tap(bed);
		Until(() => patient.State == Patient.StateEnum.CheckedOn, 20f);
		if (machineId != null) {
			DiagnosisMachine machine = (DiagnosisMachine)Find(machineId);
			// Waits until the doctor has nothing queued before tapping the machine. The first tap
			// starts the scan, and the second collects the prepared prescriptions.
			Until(() => s.Doctor.QueueCount == 0, 5f);
			Tap(machine);
			Until(() => machine.HasPreparedPrescriptions, 20f);
			Tap(machine);
		}
		// Either the doctor holds prescriptions or the cure is already at the bed, as the mommy
		// test relies on. Only in the first case are the computer and the pharmacy run.
		Until(() => s.Doctor.HasPrescriptions || bed.HasCure, 10f);
		if (!bed.HasCure) {
			Tap(s.Computer);
			ScenarioTests.BringCure(s, bed);
		}
		Tap(bed);
		// Compares by enum order, so any state from Recovering onwards ends the wait.
		Until(() => patient.State >= Patient.StateEnum.Recovering, 20f);
	}

	/// <summary>
	/// The first registered machine with this id. It throws if none was spawned.
	/// </summary>
	static Machine Find(string id) { return MachineRegistry.instance.GetMachinesById(id)[0]; }

	[Fact]
	public void AFirePatientDousedByTheHydrantBecomesABurnedPatient() {
		var s = Hospital(Def.HealingCenterType.ResearchCenter, "researchcenter", 13, p => {
			Illness<PatientFire>("fire");
			Machine<FireHydrantMachine>(p, "firehydrant", 120f);
		});
		Bed bed = s.Beds[0];
		Patient fire = Admit(s, "fire", bed);
		Tap(Find("firehydrant"));
		// The wait ends when the fire patient has been replaced in the bed by another object.
		Until(() => bed.Occupant != fire, 20f);
		Assert.Equal("burned", bed.Occupant.id);
		Assert.Equal(Patient.StateEnum.Sick, bed.Occupant.State);	// now treated as usual
	}

	[Fact]
	public void AFirePatientSetsAFlammableNeighbourAlight() {
		var s = Hospital(Def.HealingCenterType.ResearchCenter, "researchcenter", 13, p => {
			Illness<PatientFire>("fire");
			Machine<FireHydrantMachine>(p, "firehydrant", 120f);
		});
		Admit(s, "fire", s.Beds[0]);
		Patient sunburn = Admit(s, "sunburn", s.Beds[1]);
		// The sunburn patient next to the fire is replaced by a new occupant.
		Until(() => s.Beds[1].Occupant != sunburn, 10f);
		Assert.Equal("fire", s.Beds[1].Occupant.id);
	}

	[Fact]
	public void AZombieCheckedUpInTimeIsSentHomeAtOnce() {
		// The walker prefab is not registered here, because the check-up is expected to come
		// first.
		var s = Hospital(Def.HealingCenterType.ResearchCenter, "researchcenter", 15, p => Illness<PatientZombie>("zombie").walkerPrefabName = "zombie-walker");
		Bed bed = s.Beds[0];
		Patient zombie = Admit(s, "zombie", bed);
		Tap(bed);	// the check-up (the doctor shoots)
		Until(() => bed.IsDirty, 20f);
		Assert.Equal(Patient.StateEnum.Discharged, zombie.State);
	}

	[Fact]
	public void AZombieLeftTooLongRisesAsAWalker() {
		var s = Hospital(Def.HealingCenterType.ResearchCenter, "researchcenter", 15, p => {
			Illness<PatientZombie>("zombie").walkerPrefabName = "zombie-walker";
			HospitalScene.Register("zombie-walker", HospitalScene.Prefab("zombie-walker")).AddComponent<Zombie>();
		});
		Bed bed = s.Beds[0];
		Patient zombie = Admit(s, "zombie", bed);
		// Uses Unity's bool conversion, which turns false once the patient object is destroyed.
		Until(() => !zombie, 20f);	// 15 s without a check-up
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<Zombie>());
		Assert.Null(bed.Occupant);
		Assert.True(bed.IsDirty);
	}

	[Fact]
	public void ATourettePatientSoursItsNeighbourUntilTheLobotomizerCuresIt() {
		var s = Hospital(Def.HealingCenterType.MetroHospital, "metrohospital", 10, p => {
			Illness<PatientTourette>("tourette");
			Machine<LobotomizerMachine>(p, "lobotomizer", 120f);
		});
		// The neighbour goes into the second bed first, so the tourette patient arrives next to a
		// patient who is already there.
		Patient neighbour = Admit(s, "poisoned", s.Beds[1]);
		Patient tourette = Admit(s, "tourette", s.Beds[0]);
		float mood = neighbour.Mood;
		EngineLoop.Run(2f);
		Assert.True(neighbour.Mood <= mood - 0.09f);	// 0.05 a second
		Tap(Find("lobotomizer"));
		Until(() => tourette.State >= Patient.StateEnum.Recovering, 20f);	// no check-up, no pharmacy
		mood = neighbour.Mood;
		EngineLoop.Run(2f);
		// After the cure the mood falls by less than 0.03 over the same 2 s.
		Assert.True(neighbour.Mood >= mood - 0.03f);
	}

	[Fact]
	public void AHealedVampireLeftInBedSendsItsBatAtTheNeighbour() {
		var s = Hospital(Def.HealingCenterType.ResearchCenter, "researchcenter", 18, p => {
			Illness<PatientVampire>("vampire");
			GameObject bat = HospitalScene.Prefab("vampire-bat");
			bat.AddComponent<PackedSprite>();
			bat.AddComponent<PatientVampireBat>();
			HospitalScene.Register("vampire-bat", bat);
			Machine<DiagnosisMachine>(p, "mri", 120f);
		});
		Bed bed = s.Beds[0];
		Patient vampire = Admit(s, "vampire", bed);
		Cure(s, bed, "mri");
		// The neighbour is admitted only once the vampire is healed, so the bat has a target after
		// the vampire leaves.
		Until(() => vampire.IsHealed, 30f);
		Patient neighbour = Admit(s, "sunburn", s.Beds[1]);
		float health = neighbour.Health;
		// The 16 s bound sits just above the 15 s the vampire may stay.
		Until(() => bed.IsDirty, 16f);	// not discharged within 15 s: it leaves unpaid
		Assert.Null(bed.Occupant);
		EngineLoop.Run(8f);				// three bites
		Assert.True(neighbour.Health <= health - 0.25f);
	}

	[Fact]
	public void AMommysMachinePrescriptionIsHerCureAndHerBabyGetsTheBabyBed() {
		BabyBed babyBed = null;
		var s = Hospital(Def.HealingCenterType.MetroHospital, "metrohospital", 10, p => {
			PatientMommy m = Illness<PatientMommy>("mommy");
			m.onBeingDeliveredDialog = new[] { LocalizedTags.Text.T_TALK_P_MOMMY_BREATH };
			m.onDoctorDeliveringDialog = new[] { LocalizedTags.Text.T_TALK_D_DELIVERBABY };
			GameObject baby = HospitalScene.Prefab("baby");
			Baby b = baby.AddComponent<Baby>();
			b.cry = baby.AddComponent<AudioSource>();
			b.laugh = baby.AddComponent<AudioSource>();
			HospitalScene.Register("baby", baby);
			// A scene object tagged "BabyBed", added through p.Add so that it wakes with the
			// scene.
			GameObject bb = p.Add("BabyBed", null, -120f, 100f);
			bb.tag = "BabyBed";
			babyBed = bb.AddComponent<BabyBed>();
			Machine<DiagnosisMachine>(p, "mri", 120f);
		});
		Bed bed = s.Beds[0];
		Patient mommy = Admit(s, "mommy", bed);
		Cure(s, bed, "mri");	// from the scan straight to her bed: no computer, no pharmacy
		Assert.False(s.Pharmacy.HasPrescriptionFor(bed));
		Assert.NotNull(babyBed.Baby);
		Assert.Same(mommy, babyBed.Mommy);
	}

	[Fact]
	public void ASchizophrenicCanOnlyBeSeenWhileNotActingUp() {
		var s = Hospital(Def.HealingCenterType.MetroHospital, "metrohospital", 12, p => {
			PackedSprite sprite = Illness<PatientSchizophrenia>("schizophrenia").GetComponent<PackedSprite>();
			// There are 14 clips, and the one at index 1 is named "sick". At 4 frames and 4 fps,
			// each clip lasts one second.
			sprite.animations = Enumerable.Range(0, 14).Select(i => new UVAnimation(i == 1 ? "sick" : "anim" + i, 4, 4f)).ToArray();	// 1 s each
			Machine<DiagnosisMachine>(p, "mri", 120f);
		});
		Bed bed = s.Beds[0];
		Patient patient = Admit(s, "schizophrenia", bed);
		PackedSprite acting = patient.GetComponent<PackedSprite>();
		Until(() => acting.CurAnimIndex == 10, 5f);	// dancing
		Tap(bed);
		// A tap during the dance queues nothing for the doctor.
		Assert.Equal(0, s.Doctor.QueueCount);
		Until(() => acting.CurAnimIndex == 12, 5f);	// jumping down
		Tap(bed);
		Until(() => patient.State == Patient.StateEnum.CheckedOn, 20f);
	}

	[Fact]
	public void ABurnedPatientCuredTooLateTurnsIntoAMummyThatCostsPointsUntilTheDoctorBurnsIt() {
		var s = Hospital(Def.HealingCenterType.ResearchCenter, "researchcenter", 13, p => {
			Illness<PatientBurned>("burned");
			GameObject mummy = HospitalScene.Prefab("mummy");
			mummy.AddComponent<InteractableObject>().target = InteractableObject.Target.Doctor;
			mummy.AddComponent<PackedSprite>().animations = new[] { new UVAnimation("outofbed", 4, 8f), new UVAnimation("die", 4, 8f) };
			mummy.AddComponent<Mummy>().animationDefinitions = new[] { new AnimationDefinition { id = "outofbed", animationName = "outofbed" } };
			HospitalScene.Register("mummy", mummy);
		});
		// These pads are added after the wake, so the spawned items get them too. Each pad sits 30
		// units behind its object.
		foreach (VisitableObject v in UnityEngine.Object.FindObjectsOfType<VisitableObject>()) {	// where the mummy wanders to
			GameObject pad = new GameObject("Pad");
			pad.transform.parent = v.transform;
			pad.transform.localPosition = new Vector3(0f, 0f, -30f);
			v.pathingPads.Add(pad.AddComponent<PathingPad>());
		}
		Bed bed = s.Beds[0];
		Patient burned = Admit(s, "burned", bed);
		// Waiting 15 s before the treatment makes the cure come too late.
		EngineLoop.Run(15f);
		Cure(s, bed);
		Until(() => UnityEngine.Object.FindObjectOfType<Mummy>() != null, 3f);
		Mummy monster = UnityEngine.Object.FindObjectOfType<Mummy>();
		Assert.False(burned);
		Assert.True(bed.IsDirty);
		// The award gives the mummy's deductions a positive total to take from.
		s.Hospital.AwardPoints(500);
		int points = s.Hospital.Points;
		EngineLoop.Run(5.5f);
		Assert.Equal(points - 10, s.Hospital.Points);	// every 5 s, 10 points, then 1.5 times more
		// The doctor can only burn the mummy once it is within 100 units.
		Until(() => Vector3.Distance(monster.transform.position, s.Doctor.transform.position) < 100f, 30f);
		bool killed = false;
		Mummy.MummyHandler kill = m => killed = true;
		// The handler goes on a static event, so it is removed in finally even when the wait
		// fails.
		Mummy.OnMummyKilled += kill;
		try {
			Tap(monster);	// close enough: the doctor throws a match
			Until(() => killed, 5f);
		} finally {
			Mummy.OnMummyKilled -= kill;
		}
		points = s.Hospital.Points;
		EngineLoop.Run(10f);
		// Once the mummy is killed, the points stop falling.
		Assert.Equal(points, s.Hospital.Points);
	}

	[Fact]
	public void AContagiousPatientInfectsItsNeighbour() {
		// Neither headache nor flu is registered here, so both come from hh2.xml, together with
		// any contagion particle prefab listed there.
		var s = Hospital(Def.HealingCenterType.DoctorsOffice, "doctorsoffice", 2, p => { });
		// The neighbour is admitted first, so the flu patient arrives next to it.
		Patient neighbour = Admit(s, "headache", s.Beds[1]);
		Patient infected = null;
		Patient.PatientActionHandler caught = patient => infected = patient;
		Patient.OnContractedContagion += caught;
		try {
			Admit(s, "flu", s.Beds[0]);
			Until(() => infected != null, 60f);
		} finally {
			Patient.OnContractedContagion -= caught;
		}
		Assert.Same(neighbour, infected);
		// The particles are spawned as a child of the infected patient.
		Assert.NotNull(neighbour.GetComponentInChildren<ParticleEmitter>());	// its flu particles
	}
}
