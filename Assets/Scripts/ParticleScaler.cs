using UnityEngine;

/// <summary>
/// Scales an effect's particles and trails to particleScale. UpdateItem_2 sets a freshly made
/// effect (authored for scale 1); UpdateItem follows a changed scale from the one last applied.
/// </summary>
public class ParticleScaler : MonoBehaviour
{
    public float particleScale = 1f;

    /// <summary> Scale already applied. </summary>
    float appliedScale = 1f;

    public void UpdateItem()
    {
        if (particleScale <= 0f || particleScale == appliedScale)
            return;
        Scale(particleScale / appliedScale);
        appliedScale = particleScale;
    }

    public void UpdateItem_2()
    {
        appliedScale = 1f;
        UpdateItem();
    }

    void Scale(float scaleFactor)
    {
        foreach (var system in GetComponentsInChildren<ParticleSystem>())
        {
            system.startSpeed *= scaleFactor;
            system.startSize *= scaleFactor;
            system.gravityModifier *= scaleFactor;
        }
        foreach (var trail in GetComponentsInChildren<TrailRenderer>())
        {
            trail.startWidth *= scaleFactor;
            trail.endWidth *= scaleFactor;
        }
    }
}
