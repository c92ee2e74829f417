/*
 * When the next level reports it has loaded, this destroys the whole root hierarchy of this
 * object. It then re-enables the Camera and AudioListener on the object tagged MainCamera, and
 * logs an error if no such object exists.
 */
using UnityEngine;

public class LoadingHandler : MonoBehaviour
{	
	public Direction direction;
	
	void OnNextLevelDoneLoading()
	{        
        Destroy(transform.root.gameObject);
        EnableMainCamera();
    }
	
	void EnableMainCamera() 
	{
        GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
        if (cam != null)
        {
            Camera c = cam.GetComponent(typeof(Camera)) as Camera;   
            c.enabled = true;
            
            AudioListener l = cam.GetComponent(typeof(AudioListener)) as AudioListener;
            l.enabled = true;
        }
        else
        {
            Debug.LogError("unable to locate MainCamera");
        }
    }
	
	public enum Direction
	{ 
		Out, 
		In
	}
}
