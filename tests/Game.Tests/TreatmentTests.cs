using System.Linq;
using UnityEngine;
using Xunit;

public class TreatmentTests : EngineTest {

	// What InteractionInputManager sends to the object under a tap.
	static void Tap(Component c) { c.gameObject.SendMessage("Interaction"); }

	static void Until(System.Func<bool> condition, float seconds) { Assert.True(EngineLoop.RunUntil(condition, seconds)); }

	// Waits for the day's clock (the patients are validated by then), then seats one in the first empty chair.
	internal static Chair Seat(HospitalScene.Parts s, string id) {
		Until(() => s.Day.TotalSeconds > 0, 10f);
		Chair chair = s.Chairs.First(c => !c.HasPatient);
		s.WaitingRoom.SpawnPatient(id, chair);
		return chair;
	}

	[Fact]
	public void APatientIsAdmittedDiagnosedPrescribedCuredDischargedAndTheBedCleaned() {
		var s = HospitalScene.Build(Def.HealingCenterType.DoctorsOffice, "doctorsoffice");
		var gm = GameManager.instance;
		Chair chair = Seat(s, "collegestudent");
		Patient patient = chair.Patient;
		Bed bed = s.Beds[0];
		DiagnosisMachine xray = s.Machine("xray");

		Tap(chair);
		Tap(bed);
		Assert.Equal(Patient.StateEnum.Sick, patient.State);
		Assert.Same(patient, bed.Occupant);
		Assert.False(chair.HasPatient);
		int admitted = s.Hospital.Points;
		Assert.True(admitted >= 50);

		// turning a waiting patient away at the exit sign costs its penalty
		Chair other = Seat(s, "headache");
		Tap(other);
		Tap(s.ExitSign);
		Assert.False(other.HasPatient);
		Assert.Equal(admitted - 50, s.Hospital.Points);
		int points = s.Hospital.Points;

		Tap(bed);	// the doctor walks over for the check-up and pockets an x-ray order
		Until(() => patient.State == Patient.StateEnum.CheckedOn, 20f);
		Until(() => s.Doctor.QueueCount == 0, 5f);
		xray.CurrentCharges = 0;	// used up: the tap buys its 3 bars back, 5 coins each
		int purse = gm.Currency;
		Tap(xray);	// recharges it and hands the order in; the machine diagnoses it
		Assert.Equal(purse - 15, gm.Currency);
		Assert.Equal(3, xray.CurrentCharges);
		Until(() => xray.HasPreparedPrescriptions, 20f);
		Tap(xray);	// picks up the prescription
		Until(() => s.Doctor.HasPrescriptions, 10f);
		Tap(s.Computer);	// sends it to the pharmacy
		Until(() => s.Pharmacy.HasPrescriptionFor(bed), 10f);
		Until(() => s.Pharmacy.HasPreparedCures, 10f);
		Tap(s.Pharmacy);	// the nurse fetches the splint ...
		Until(() => s.Nurse.HasCureFor(bed), 10f);
		Tap(bed);			// ... and puts it on the bed
		Until(() => bed.HasCure, 10f);
		Tap(bed);			// the doctor applies it
		Until(() => patient.IsHealed, 40f);
		int coins = gm.Currency;
		Assert.True(s.Hospital.Points > points);

		Tap(bed);			// discharge: coins and XP
		Until(() => bed.IsDirty, 10f);
		Assert.Equal(Patient.StateEnum.Discharged, patient.State);
		Assert.True(gm.Currency >= coins + patient.currencyAward);
		Assert.Equal(2, gm.Level);	// 10 XP pass the 6 that level 1 needs
		Until(() => !patient, 1f);

		Tap(bed);			// the nurse cleans the bed
		Until(() => bed.IsEmpty, 10f);
	}

	[Fact]
	public void AHeartStopsAndIsRestartedThenThePatientDiesAndTheMorgueTablePaysItsCoins() {
		var s = HospitalScene.Build(Def.HealingCenterType.MetroHospital, "metrohospital", p => {
			GameManager.instance.LevelUp(8);	// a level-9 doctor sees chronic smokers
			p.AddHook("machine-2", "defibrillator", 40f, 80f, Def.PhysicalObjectType.Machine);
		});
		var gm = GameManager.instance;
		Chair chair = Seat(s, "chronicsmoker");
		Patient patient = chair.Patient;
		Bed bed = s.Beds[0];
		Tap(chair);
		Tap(bed);

		Until(() => patient.IsInCardiacArrest, 90f);
		Tap(bed);	// the defibrillator restarts the heart
		Assert.Equal(Patient.StateEnum.Sick, patient.State);
		Assert.Equal(0.15f, patient.Health);

		Until(() => patient.IsDead, 40f);	// the second arrest goes unanswered
		EngineLoop.Run(1f);	// the bed takes no taps for a second after an arrest ends
		Tap(bed);	// the doctor rolls the body out to the morgue
		Until(() => s.MorgueTable.Occupant == patient, 10f);
		Assert.True(bed.IsDirty);
		int coins = gm.Currency;
		Tap(s.MorgueTable);
		Until(() => s.MorgueTable.IsEmpty, 20f);
		Assert.Equal(coins + patient.currencyAward, gm.Currency);
	}
}
