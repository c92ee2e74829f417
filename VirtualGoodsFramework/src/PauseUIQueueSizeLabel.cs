/*
 * Shows the queue size for the doctor or the nurse. Awake picks two goods by `which`, and on each
 * enable the label adds 4 for every good that has a positive quantity. For example, owning both
 * gives "Size: 8" and owning neither gives "Size: 0".
 */
using UnityEngine;
using VirtualGoodsFramework;

public class PauseUIQueueSizeLabel : MonoBehaviour
{
	public enum Which { Doctor, Nurse }
	
	public Which which;
	
	private VirtualGood qperm, qpermup;
	private SpriteText label;
	
	private void Awake()
	{
		label = GetComponent<SpriteText>();
		VirtualGoodsManager vgm = VirtualGoodsManager.instance;
		
		// `which` must be set before Awake runs. Only the two enum values are handled, and each
		// one leaves both goods assigned.
		switch(which)
		{
		case Which.Doctor:
			qperm = vgm.FindGoodByName("dqetperm");
			qpermup = vgm.FindGoodByName("dqetpermup");
			break;
		case Which.Nurse:
			qperm = vgm.FindGoodByName("nqetperm");
			qpermup = vgm.FindGoodByName("nqetpermup");
			break;
		}
	}
	
	private void OnEnable()
	{
		int size = 0;
		if(qperm.quantity > 0)
		{
			size += 4;
		}
		
		if(qpermup.quantity > 0)
		{
			size += 4;
		}
		label.Text = "Size: " + size;
	}
}
