/*
 * Sequences a diagnosis machine's sounds through Off, Startup, Run and Shutdown states, driven by
 * the order messages the machine sends to its own GameObject. The first added order plays the
 * startup clip, then each run source in turn. When the last order completes or is removed, run
 * sounds stop or finish and the shutdown clip plays before returning to Off.
 */
using UnityEngine;
using System.Collections;

public class DiagnosisMachineExtendedAudio : MonoBehaviour
{
    public AudioSource startup;
    public AudioSource[] run;
    public AudioSource shutdown;
    public bool waitForRunToComplete;
    
    private enum State { Off, Startup, Run, Shutdown }
    private State state = State.Off;

    void OnDiagnosisOrderAdded(DiagnosisMachine machine)
    {
        // Only from Off: an order added during Shutdown does not restart the sound sequence.
        if (state == State.Off)
        {
            StartCoroutine("Startup");
        }
    }
    
    void OnDiagnosisOrderCompleted(DiagnosisMachine machine)
    {
        // Shutdown starts from Startup or Run; an interrupted Startup coroutine is stopped first, so no
        // run sound follows it.
        if (!machine.HasOrders && (state == State.Run || state == State.Startup))
        {
            StopCoroutine("Startup");
            StartCoroutine(Shutdown());
        }
    }
    
    void OnDiagnosisOrderRemoved(DiagnosisMachine machine)
    {
        // Same shutdown condition as on completion; HasOrders counts any non-null slot, so
        // Unspecified entries keep the sound running.
        if (!machine.HasOrders && (state == State.Run || state == State.Startup))
        {
            StopCoroutine("Startup");
            StartCoroutine(Shutdown());
        }
    }
    
    IEnumerator Startup()
    {
        // Each step plays only if not already playing; without a startup source the state stays
        // Off until the first run source begins.
        if (startup != null && !startup.isPlaying)
        {
            state = State.Startup;
            startup.Play();
            yield return new WaitForSeconds(startup.clip.length);
        }
        foreach(AudioSource runSource in run)
        {
            if (runSource != null && !runSource.isPlaying)
            {
                state = State.Run;
                runSource.Play();
                // Waits one clip length per run source, so the sources play in sequence rather
                // than together.
                yield return new WaitForSeconds(runSource.clip.length);
            }
        }
    }
    
    IEnumerator Shutdown()
    {
        state = State.Shutdown;
        foreach(AudioSource runSource in run)
        {
            if (runSource != null && runSource.isPlaying)
            {
                // With waitForRunToComplete, a looping source is let finish its current pass by
                // disabling loop, then loop is restored for the next startup.
                if (waitForRunToComplete && runSource.loop)
                {
                    runSource.loop = false;
                    while(runSource.isPlaying)
                    {
                        yield return null;
                    }
                    runSource.loop = true;
                }
                else
                {
                    runSource.Stop();
                }
            }
        }
        if (shutdown != null && !shutdown.isPlaying)
        {
            shutdown.Play();
            yield return new WaitForSeconds(shutdown.clip.length);
        }
        // Only now can a new order restart the sequence.
        state = State.Off;
    }
}
