using UnityEngine;

public class NetworkExportImport : MonoBehaviour
{
	// ----------------------------------------------------------
	// References to external objects and properties
	// ----------------------------------------------------------
	public UIManager uiManager;
	public UIButton exportButton;
	public UIButton importButton;
	public PulsateSprite busyIcon;
	public GameObject doneIcon;
	public SpriteText doneText;
	public GameObject failIcon;

	// optionally turned off for certain levels or applications
	public bool enableNetworkSaver = true;

	// ----------------------------------------------------------
	// Internal object implementation
	// ----------------------------------------------------------
	private bool isOnline;

	// for blob transferring
	private int blobXferCounter;
	private bool blobXferResult;

	/// <summary>
	/// Disables itself and destroys its GameObject on wake, so none of the fields are ever used at
	/// runtime.
	/// </summary>
	private void Awake()
	{
		enabled = false;
		Destroy( gameObject );
	}
}
