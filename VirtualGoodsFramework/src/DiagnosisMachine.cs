/*
 * Turns diagnosis orders into prescriptions over time. AddDiagnosisOrder places an order in a slot
 * of orders, with a parallel timer in ordersTimers. Update advances each active timer; when it
 * reaches the machine's diagnosis time scaled by the doctor's skill multiplier, the order is
 * marked as a prescription, moved to preparedPrescriptions, and its slot is freed. Bed and machine
 * components learn of each step through broadcast messages, and a patient's death or
 * transformation withdraws that patient's orders.
 */
using UnityEngine;
using System.Collections.Generic;

public class DiagnosisMachine : Machine
{
    public delegate void DiagnosisDoctorMachineEvent(DiagnosisMachine machine, Doctor doctor);
    
    public static event DiagnosisDoctorMachineEvent OnDoctorVisitedMachinePost;
    public static event Machine.MachineEventHandler OnMachineDiagnosisComplete;

    //------------------
    // Item List
    //------------------

    private List<PocketableItem> orders = new List<PocketableItem>(8);
    /// <summary>
    /// Parallel to orders: index i times the order in slot i, so both lists must keep the same
    /// length; slots are nulled rather than removed to keep that alignment.
    /// </summary>
    private List<float> ordersTimers = new List<float>(8);
    private List<PocketableItem> preparedPrescriptions = new List<PocketableItem>(8);

    protected virtual void OnEnable()
    {
        Patient.OnPatientDied += OnPatientDied;
        Patient.OnPatientTransformed += OnPatientTransformed;
    }
    
    protected virtual void OnDisable()
    {
        Patient.OnPatientDied -= OnPatientDied;
        Patient.OnPatientTransformed -= OnPatientTransformed;
    }
    
    public override void Clear()
    {
        base.Clear();
        orders.Clear();
        ordersTimers.Clear();
        preparedPrescriptions.Clear();
    }

    void OnPatientTransformed (Patient patient)
    {
        OnPatientDied(patient);
    }
    
    void OnPatientDied(Patient patient)
    {
        // remove order
        PocketableItem order;
        for(int i=0; i<orders.Count; i++)
        {
            order = orders[i];
            // Matches by the bed's current occupant, so this relies on the patient still being in
            // that bed when the event arrives. Every matching slot is cleared.
            if (order != null && order.type != PocketableItem.TypeEnum.Unspecified && order.bed != null && order.bed.Occupant == patient)
            {
                orders[i] = null;
                ordersTimers[i] = 0;
                SendMessage("OnDiagnosisOrderRemoved", this, SendMessageOptions.DontRequireReceiver);
            }
        }
        
        // remove order from ready
        PocketableItem p = null;
        // Unlike the slot loop above, only the first matching prepared prescription is removed.
        for(int i=0; i<preparedPrescriptions.Count; i++)
        {
            order = preparedPrescriptions[i];
            if (order != null && order.type != PocketableItem.TypeEnum.Unspecified && order.bed != null && order.bed.Occupant == patient)
            {
                p = order;
                break;
            }
        }
        if (p != null) preparedPrescriptions.Remove(p);
        
        // turn off the pulsator if we emptied the machine
        bool hasOrder = false;
        foreach(PocketableItem item in preparedPrescriptions)
        {
            if (item != null && item.type != PocketableItem.TypeEnum.Unspecified)
            {
                hasOrder = true;
                break;
            }
        }
        
        // The StopPulsate override still leaves the pulse on while preparedPrescriptions holds any
        // entry, including an Unspecified one.
        if (!hasOrder) StopPulsate();
        
        
        // turn off smart bars
        if (patient.Bed != null)
        {
            patient.Bed.BroadcastMessage("OnTemporalSmartBarEventCancelled");
        }
    }
    
    /// <summary>
    /// Getters return copies and setters replace the lists, so Orders and OrdersTimers should be
    /// set with arrays of the same length for Update's indexing to hold.
    /// </summary>
    public PocketableItem[] Orders { get { return orders.ToArray(); } set { orders = new List<PocketableItem>(value); } }
    public float[] OrdersTimers { get { return ordersTimers.ToArray(); } set { ordersTimers = new List<float>(value); } }
    public PocketableItem[] PreparedPrescriptions { get { return preparedPrescriptions.ToArray(); } set { preparedPrescriptions = new List<PocketableItem>(value); } }
    
    public void ClearPreparedPrescriptions()
    {
        preparedPrescriptions.Clear();
        StopPulsate();
    }
    
    /// <summary>
    /// Counts any non-null slot, including one of type Unspecified.
    /// </summary>
    public virtual bool HasOrders
    {
        get
        {
            foreach(PocketableItem item in orders)
            {
                if (item != null)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public virtual bool HasPreparedPrescriptions { get { return preparedPrescriptions.Count > 0; } }
    
    public void AddDiagnosisOrder(PocketableItem order)
    {
        // Assumes the order's bed has an occupant; orders for a dead patient or one in cardiac
        // arrest are dropped without any message.
        if (order.bed.Occupant.IsDead || order.bed.Occupant.IsInCardiacArrest)
        {
            // ignore this order
            return;
        }
        
        bool addedToEmptySlot = false;
        for (int i=0; i<orders.Count; i++)
        {
            // Reuses the first free slot, whose timer was zeroed when the slot was freed; a timer
            // is appended only when a new slot is added.
            if (orders[i] == null || orders[i].type == PocketableItem.TypeEnum.Unspecified)
            {
                orders[i] = order;
                addedToEmptySlot = true;
                break;
            }
        }
        
        if (!addedToEmptySlot)
        {
            orders.Add(order);
            ordersTimers.Add(0);
        }
        
        order.bed.BroadcastMessage("OnPatientStatusChanged", "machine-prepping", SendMessageOptions.DontRequireReceiver);
        order.bed.BroadcastMessage("OnMachineAcceptedDiagnosisOrder", order, SendMessageOptions.DontRequireReceiver);
        SendMessage("OnMachineAcceptedDiagnosisOrder", order, SendMessageOptions.DontRequireReceiver);
        // Starts the run animation only if it is not already playing; Update stops it once no
        // order is in progress.
        if (!sprite.IsAnimating()) sprite.PlayAnim(ANIM_RUN);
        SendMessage("OnDiagnosisOrderAdded", this, SendMessageOptions.DontRequireReceiver);
		// Smart bar duration uses the same formula as Update's completion check.
		order.bed.BroadcastMessage("OnTemporalSmartBarEventBegin", order.illness.MachineById(order.id).diagnosisTime *Doctor.instance.MultiplierDiagnosisSkill);
    }
    
    public bool HasOrderFor(Bed bed)
    {
        // Counts any non-null entry in either list, so a bed with a ready but uncollected
        // prescription still has an order here.
        foreach(PocketableItem order in orders)
        {
            if (order != null && order.bed == bed) return true;
        }
        foreach(PocketableItem pp in preparedPrescriptions)
        {
            if (pp != null && pp.bed == bed) return true;
        }
        return false;
    }
    
    protected virtual void Update()
    {
        PocketableItem order;
        int inProgress = 0;
        
        for(int i=0; i<orders.Count; i++)
        {
            order = orders[i];
            if (order != null && order.type != PocketableItem.TypeEnum.Unspecified)
            {
                ordersTimers[i] += Time.deltaTime;
                // Example: diagnosisTime 10 and MultiplierDiagnosisSkill 0.8 complete the order
                // once its timer reaches 8 seconds.
                if (ordersTimers[i] >= (order.illness.MachineById(order.id).diagnosisTime*Doctor.instance.MultiplierDiagnosisSkill))
                {
                    order.type = PocketableItem.TypeEnum.Prescription;
                    preparedPrescriptions.Add(order);
                    order.bed.BroadcastMessage("OnPatientStatusChanged", "machine-ready", SendMessageOptions.DontRequireReceiver);
                    order.bed.BroadcastMessage("OnMachineCreatedPrescription", order, SendMessageOptions.DontRequireReceiver);
                    SendMessage("OnMachineCreatedPrescription", order, SendMessageOptions.DontRequireReceiver);
                    // Skips the pulse when the doctor is already queued to visit this machine.
                    if (!Doctor.HasMachineInActionQueue(this))
                        pulser.Pulsate();
                    orders[i] = null;
                    ordersTimers[i] = 0;
                    if (OnMachineDiagnosisComplete != null) OnMachineDiagnosisComplete(this);
                    SendMessage("OnDiagnosisOrderCompleted", this, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    inProgress ++;
                }
            }
        }
        // Stops the run animation once every slot is empty, Unspecified or completed this frame.
        if (inProgress == 0 && sprite.IsAnimating()) sprite.StopAnim();
    }
    
    protected override void Done()
    {
        // who must carry a Doctor component; the doctor attends the machine and listeners are told
        // before the base Done runs.
        Doctor doctor = who.GetComponent(typeof(Doctor)) as Doctor;
        doctor.AttendToMachine(this);
        if (OnDoctorVisitedMachinePost != null) OnDoctorVisitedMachinePost(this, doctor);
        
        base.Done();
    }
    
    public void StopPulsate(bool forced)
    {
        // Calls the base version directly, skipping the prepared-prescription check below.
        if (forced)
        {
            base.StopPulsate();
        }
        else
        {
            StopPulsate();
        }
    }
    
    public override void StopPulsate()
    {
        // Keeps pulsing while any prepared prescription waits to be collected.
        if (HasPreparedPrescriptions == false)
        {
            pulser.StopPulsate();
        }
    }
}
