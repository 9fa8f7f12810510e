 /*
  * Shakes the attached transform randomly around the pose captured when a shake begins. Impulses
  * add to one shared intensity, which Update spends as random position and rotation offsets while
  * draining it at a fixed rate. Timed requests feed that intensity a slice each frame, and
  * continuous instances add an impulse once per cycle.
  */
 using UnityEngine;
using System.Collections.Generic;

public class SniperCameraShake : MonoBehaviour
{
    public bool Shaking;
    private float ShakeDecay;
    private float ShakeIntensity;
    private Vector3 OriginalPos;
    private Quaternion OriginalRot;

    private List<SimpleShake> shakeRequests = new List<SimpleShake>();
    private List<ContinousShakeInstance> shakeInstances = new List<ContinousShakeInstance>();

    public class SimpleShake
    {
        public float shakeIntensinty;
        public float time;

        public float shakePerTime;

        public SimpleShake(float duration, float intensity)
        {
            // Intensity per second: summed over the duration with each frame's delta, about the
            // full intensity is delivered, e.g. 2 over 0.5 s gives 4 per second.
            shakePerTime = intensity / duration;
            time = duration;
            shakeIntensinty = intensity;
        }
    }


    public class ContinousShakeInstance
    {
        public float deltaTime;
        public float cCurrentTime;
        public float distanceShakeCycle;
        public float shakeStrength;
        public bool playing;
    }


    /// <summary>
    /// Set in Start, so static Shake calls reach the last instance to start.
    /// </summary>
    static SniperCameraShake Active = null;

    // Use this for initialization
    void Start()
    {
        Active = this;

        Shaking = false;
    }


    public ContinousShakeInstance Create(float deltaTime, float cycleTime, float shakeStrength)
    {
        ContinousShakeInstance instance = new ContinousShakeInstance();
        instance.shakeStrength = shakeStrength;
        instance.cCurrentTime = instance.deltaTime = deltaTime;
        instance.distanceShakeCycle = cycleTime;
        instance.playing = true;

        shakeInstances.Add(instance);

        return instance;
    }

    // Update is called once per frame
    void Update()
    {
        // While paused nothing decays or resets, so the transform holds its last offset.
        if (JEEnginePause.SystemPaused || Time.timeScale <= 0f)
            return;

        for (int i = shakeInstances.Count - 1; i >= 0; i--)
        {
            ContinousShakeInstance instance = shakeInstances[i];
            if (instance.playing == false)
            {
                // Rewinding a stopped instance makes it wait a full cycle once playing again.
                instance.cCurrentTime = instance.deltaTime;
                continue;
            }


            instance.cCurrentTime -= Time.deltaTime;
            // Fires once the countdown falls cycleTime below its start: deltaTime 0.5 and cycle 2
            // fire at -1.5, after 2 s; adding the cycle back returns near 0.5, keeping overshoot.
            if (instance.cCurrentTime <= -(instance.distanceShakeCycle - instance.deltaTime))
            {
                instance.cCurrentTime = instance.cCurrentTime + instance.distanceShakeCycle - instance.deltaTime + instance.deltaTime;
                DoShake(0f, instance.shakeStrength);
            }
        }

        for(int i = shakeRequests.Count - 1; i >= 0; i--)
        {
            shakeRequests[i].time -= Time.deltaTime;

            // Time 0 makes DoShake apply the slice at once instead of queueing a request.
            DoShake(0f, shakeRequests[i].shakePerTime * Time.deltaTime);

            if (shakeRequests[i].time <= 0)
                shakeRequests.RemoveAt(i);
        }

        if (ShakeIntensity > 0)
        {
            transform.position = OriginalPos + Random.insideUnitSphere * ShakeIntensity;
            // The intensity drains at ShakeDecay times 100 per second, which is 1 per second with
            // the value DoShake sets, so 0.5 settles in about half a second.
            transform.rotation = new Quaternion(
            OriginalRot.x + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
            OriginalRot.y + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
            OriginalRot.z + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
            OriginalRot.w + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f); ShakeIntensity = Mathf.Max(0f, ShakeIntensity - ShakeDecay * 100 * Time.deltaTime);
        }
        else if (Shaking)
        {
            // Restores the captured pose once intensity reaches zero.
            transform.position = OriginalPos;
            transform.rotation = new Quaternion(OriginalRot.x, OriginalRot.y, OriginalRot.z, OriginalRot.w);
            Shaking = false;
        }
    }


    public static void Shake(float time, float shakeIntensity)
    {
        if (Active != null)
            Active.DoShake(time, shakeIntensity);
    }


    public void DoShake(float time, float shakeIntensity)
    {
        if(time > 0)
        {
            shakeRequests.Add(new SimpleShake(time, shakeIntensity));
        }
        else
        {
            // Only the first impulse records the pose, so stacked impulses measure from rest, not
            // from a shaken pose.
            if (!Shaking)
            {
                OriginalPos = transform.position;
                OriginalRot = transform.rotation;
            }
            ShakeIntensity += shakeIntensity;
            ShakeDecay = 0.01f;
            Shaking = true;
        }
    }
}
