using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Assignments (offered by mail at the computer, accepted or declined in the Unicornmailer) and reading mail.
public class AssignmentTests : EngineTest {

	// The analytics back end the boot installs, recording what it is told.
	internal class AnalyticsLog : AnalyticsFacilitator {
		public readonly List<string> Events = new List<string>();
		public override bool Initialize(Hashtable config) { facilitator = this; return true; }
		public override void LogEvent(string eventName, Hashtable parameters) {
			Events.Add(eventName + (parameters == null ? "" : ":" + (parameters["id"] ?? parameters["quantity"] ?? parameters["xp"])));
		}
		public void Detach() { facilitator = null; }
	}

	readonly AnalyticsLog analytics = new AnalyticsLog();
	Unicornmailer mailer;

	public override void Dispose() {
		analytics.Detach();
		base.Dispose();
	}

	static void Tap(Component c) { c.gameObject.SendMessage("Interaction"); }

	static void Until(System.Func<bool> condition, float seconds) { Assert.True(EngineLoop.RunUntil(condition, seconds)); }

	// A doctor's office at level 1, where only "headache4" (discharge 4 headache patients) can be offered. The scene's
	// computer takes assignments, its UI holds the mailer, and the assignment's prefab comes from the bundle.
	HospitalScene.Parts Office() {
		HospitalScene.Managers();
		analytics.Initialize(null);
		VirtualGoodsManager.instance.AnalyticsFacilitator = analytics;
		return HospitalScene.Build(Def.HealingCenterType.DoctorsOffice, "doctorsoffice", p => {
			HospitalScene.Item<Computer>("computer", "Computer", InteractableObject.Target.Doctor).receiveAssignments = true;
			mailer = HospitalScene.Mailer(p, p.Add("HealingCenterUI", p.UI));

			GameObject assignment = HospitalScene.Prefab("headache4");
			assignment.AddComponent<Assignment>();
			PatientDischargeCounterAssignment counter = assignment.AddComponent<PatientDischargeCounterAssignment>();
			counter.patientsToCount = new[] { "headache" };
			counter.targetCounter = 4;
			HospitalScene.Register("headache4", assignment);
		});
	}

	// The assignment arrives by mail (the first poll is 20-40 s into the day); the doctor reads it at the computer.
	void ReadOffer(HospitalScene.Parts s) {
		Until(() => s.Computer.HasMail, 50f);
		Tap(s.Computer);
		Assert.Same(mailer.panel, mailer.panelManager.CurrentPanel);
	}

	// One headache patient from a fresh seat to an empty, clean bed again (eachStep, if given, runs before each step).
	internal static void TreatHeadache(HospitalScene.Parts s, Bed bed, System.Action eachStep = null) {
		if (eachStep == null) eachStep = delegate { };
		Chair chair = s.Chairs[0];
		eachStep();
		if (chair.HasPatient) { Tap(chair); Tap(s.ExitSign); }	// turn away whoever sits there
		s.WaitingRoom.SpawnPatient("headache", chair);
		Patient patient = chair.Patient;
		Tap(chair); Tap(bed);	// admitted
		eachStep();
		Tap(bed);				// check-up: no machine needed, a prescription at once
		Until(() => s.Doctor.HasPrescriptions, 20f);
		Tap(s.Computer);		// to the pharmacy
		ScenarioTests.BringCure(s, bed);	// the nurse fetches the pill and puts it on the bed
		eachStep();
		Tap(bed);				// the doctor gives it
		Until(() => patient.IsHealed, 60f);
		eachStep();
		Tap(bed);				// discharged
		Until(() => bed.IsDirty, 10f);
		Tap(bed);				// cleaned
		Until(() => bed.IsEmpty, 10f);
	}

	[Fact]
	public void TheOfferedAssignmentIsReadAtTheComputerInItsLocalizedTextAndCanBeDeclined() {
		var s = Office();
		ReadOffer(s);
		Assert.Equal("Headaches are going around. Discharge 4 headache patients. Reward: 40 XP and 25 coins.", mailer.bodyField.Text);
		Assert.True(mailer.closeButton.IsHidden());	// an offer must be accepted or declined
		Assert.False(s.Computer.HasMail);

		mailer.SendMessage("OnButtonDecline");
		Assert.Null(mailer.panelManager.CurrentPanel);
		Assert.Contains("Assignment_Declined:headache4", analytics.Events);
		Assert.Empty(AssignmentManager.instance.ActiveAssignments);
		EngineLoop.Run(120f);	// a declined offer is not made again the same day
		Assert.False(s.Computer.HasMail);
	}

	[Fact]
	public void AnAcceptedAssignmentGivesItsXPAndCoinsWhenItsPatientsAreDischarged() {
		var s = Office();
		ReadOffer(s);
		mailer.SendMessage("OnButtonAccept");
		Assert.Contains("Assignment_Accepted:headache4", analytics.Events);

		for (int i = 0; i < 3; i++) TreatHeadache(s, s.Beds[i % 2]);
		Assert.DoesNotContain("Assignment_Completed:headache4", analytics.Events);
		analytics.Events.Clear();
		TreatHeadache(s, s.Beds[1]);
		Assert.Contains("Assignment_Completed:headache4", analytics.Events);
		Assert.Contains("xp:40", analytics.Events);
		Assert.Contains("currency_awarded:25", analytics.Events);
		Assert.Equal(40, s.Hospital.AssignmentXPEarned);	// shown at the end of the day
		Assert.Empty(AssignmentManager.instance.ActiveAssignments);
	}
}
