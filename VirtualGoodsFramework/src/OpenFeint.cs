using UnityEngine;

public class OpenFeint
{
	public OpenFeint()
	{
	}
	// Disable the warning about a field never being assigned to, and will always have its default value null
	// Warning CS0649: Field `OpenFeint.OFUser.name' is never assigned to, and will always have its default value `null'
#pragma warning disable 0649

	[System.Serializable]
	public class OFUser
	{
		public string name;
		public string profilePictureUrl;
		public Texture2D profilePicture;
	}
}
