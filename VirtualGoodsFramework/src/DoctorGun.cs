/*
 * Plays the doctor's shoot animation and a timed muzzle flash. ShootGun starts the animation and
 * passes the shot count to a coroutine, which flashes the sprite and plays one gun sound for each
 * shot.
 */
using UnityEngine;
using System.Collections;


[RequireComponent(typeof(Doctor))]
public class DoctorGun : MonoBehaviour
{
    public PackedSprite muzzleFlash = null;
    
    public AudioSource[] gunAudio = null;

    private Doctor doctor = null;

    private void Awake()
    {
        doctor = GetComponent<Doctor>();
    }
    
    public void ShootGun(int num)
    {
        doctor.PlayAnimation("shoot_e");

        MuzzleFlash(num);
    }
    
    public void MuzzleFlash(int num)
    {
        // Without a flash sprite, no gun sound plays either, because the sounds are started only
        // inside the coroutine.
        if (muzzleFlash != null)
        {
            StartCoroutine(_MuzzleFlash(num));
        }
    }
    
    private IEnumerator _MuzzleFlash(int num)
    {
        int idx = 0;
        // Each shot shows the flash for 0.15 seconds. idx alternates between 0 and 1, so with num
        // 3 the sounds are gunAudio[0], gunAudio[1] and gunAudio[0], and gunAudio needs two
        // entries once num exceeds one.
        for (int i = 0; i < num; i++)
        {
            muzzleFlash.renderer.enabled = true;
            gunAudio[idx].Play();
            yield return new WaitForSeconds(0.15f);
            muzzleFlash.renderer.enabled = false;
            
            idx++;
            if (idx > 1)
            {
                idx = 0;
            }
        }
        
        yield return new WaitForSeconds(0.15f);
        
        muzzleFlash.renderer.enabled = false;
    }
}
