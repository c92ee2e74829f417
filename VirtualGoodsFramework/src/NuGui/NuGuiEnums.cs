using UnityEngine;

namespace NuGui {
	/// <summary>
	/// CCW comes first, so a default WindingOrder value is CCW.
	/// </summary>
	public enum WindingOrder { CCW, CW }

	
	public enum GUIPlane {
	
		/// <summary>
		/// When drawing in 2D the GUI plane will be XY.
		/// </summary>
		XY,
		
		/// <summary>
		/// When drawing in 2.5D (a bit like Tomb Raider) the GUI plane will be XZ.
		/// </summary>
		XZ,
		
		/// <summary>
		/// The GUI plane will be YZ.
		/// </summary>
		YZ
	}
}
