using UnityEngine;
using VirtualGoodsFramework;

/// <summary>
/// In the editor, a stub replaces real billing so purchases can run without a store.
/// </summary>
public class VirtualGoodsInitializer : MonoBehaviour {
	
	 void Awake () {
		// make sure the virtual goods manager has a stub purchase facilitator if we are in the editor
		if(Application.isEditor) {
			VirtualGoodsManager vMgr = VirtualGoodsManager.instance;
			vMgr.PurchaseFacilitator = new PurchaseFacilitatorStub();
		}
	}
}
