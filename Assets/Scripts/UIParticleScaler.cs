/*
 * Keeps particle and trail sizes in step with this object's world scale. Each frame, UpdateScale
 * reads lossyScale.x rounded to three decimals. When that value has changed and is positive, the
 * current values on child particle systems, legacy emitters, animators and trails are multiplied
 * by the ratio of the new scale to the last applied one.
 */
using UnityEngine;

public class UIParticleScaler : MonoBehaviour 
{
    /// <summary>
    /// Overwritten every frame from lossyScale.x, so a value set in the Inspector does not persist.
    /// </summary>
    public float UIParticleScale = 1f;

    /// <summary>
    /// The scale the child values currently reflect; it starts at 1, so the values present at load
    /// count as scale 1.
    /// </summary>
    float appliedScale = 1f;

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
        UpdateScale();
	}

    public void UpdateScale()
    {
        // Drifts that round to the same three decimals do not retrigger scaling; zero or negative
        // scales are ignored and leave appliedScale unchanged.
        UIParticleScale = float.Parse(transform.lossyScale.x.ToString("0.000"));

        if (appliedScale != UIParticleScale && UIParticleScale > 0f)
        {
            // The ratio keeps scaling relative: with applied 1 and new 0.5 the factor is 0.5; a
            // later new 2 gives 2 / 0.5 = 4, which yields twice the original.
            var scaleFactor = UIParticleScale / appliedScale;
            ScaleLegacySystems(scaleFactor);
            ScaleShurikenSystems(scaleFactor);
            ScaleTrailRenderers(scaleFactor);
            appliedScale = UIParticleScale;          
        }
    }

    private void ScaleShurikenSystems(float scaleFactor)
    {
        var systems = GetComponentsInChildren<ParticleSystem>();
        foreach (var system in systems)
        {
            //环形效果
            if(system.name == "Eff_ring")
            {
                continue;
            }

            system.startSpeed = GetFloat(system.startSpeed, scaleFactor);
            system.startSize = GetFloat(system.startSize, scaleFactor);
            system.gravityModifier = GetFloat(system.gravityModifier, scaleFactor);
        }
    }

    public float GetFloat(float NowFloat,float Scale)
    {
        return NowFloat * Scale;
    }

    public Vector3 GetVector3(Vector3 NowVector, float Scale)
    {
        return new Vector3(NowVector.x * Scale, NowVector.y * Scale, NowVector.z * Scale);
    }

    private void ScaleLegacySystems(float scaleFactor)
    {
        var systems = GetComponentsInChildren<ParticleEmitter>();
        var affectors = GetComponentsInChildren<ParticleAnimator>();
        foreach (var system in systems)
        {
            system.minSize = GetFloat(system.minSize, scaleFactor);
            system.maxSize = GetFloat(system.maxSize, scaleFactor);
            system.worldVelocity = GetVector3(system.worldVelocity, scaleFactor);
            system.localVelocity = GetVector3(system.localVelocity, scaleFactor);
            system.rndVelocity = GetVector3(system.rndVelocity, scaleFactor);
        }
        foreach (var affector in affectors)
        {
            affector.force = GetVector3(affector.force, scaleFactor);
            affector.rndForce = GetVector3(affector.rndForce, scaleFactor);
        }
    }

    private void ScaleTrailRenderers(float scaleFactor)
    {
        var renderers = GetComponentsInChildren<TrailRenderer>();
        foreach (var trail in renderers)
        {
            trail.startWidth = GetFloat(trail.startWidth, scaleFactor);
            trail.endWidth = GetFloat(trail.endWidth, scaleFactor);
        }
    }
}
