/*
 * Updates the glow particle system to match the mode set by the base Ball. Fire mode uses the fire
 * lifetime gradient with wide, fire-colored trails, and any other mode uses the smoke gradient
 * with narrow, smoke-colored trails. The colors are wrapped into MinMaxGradient values once in
 * Awake.
 */
using TeltaVio.Utilities;
using UnityEngine;

public class Snowball : Ball
{
    public ParticleSystem glowSystem;
    public ParticleSystem snowSystem;
    public ParticleSystem ashesSystem;
    public Color trailFireColor;
    public Color trailSmokeColor;
    public Gradient glowFireGradient;
    public Gradient glowSmokeGradient;
    
    private ParticleSystem.MinMaxGradient mFireColorOverTrail;
    private ParticleSystem.MinMaxGradient mSmokeColorOverTrail;
    private ParticleSystem.MinMaxGradient mGlowFireColorOverLifetime;
    private ParticleSystem.MinMaxGradient mGlowSmokeColorOverLifetime;
    
    protected override void Awake()
    {
        base.Awake();
        mFireColorOverTrail = new ParticleSystem.MinMaxGradient(trailFireColor);
        mSmokeColorOverTrail = new ParticleSystem.MinMaxGradient(trailSmokeColor);
        mGlowFireColorOverLifetime = new ParticleSystem.MinMaxGradient(glowFireGradient);
        mGlowSmokeColorOverLifetime = new ParticleSystem.MinMaxGradient(glowSmokeGradient);
    }
    
    protected override void SetMode(Mode mode, bool forced)
    {
        base.SetMode(mode, forced);
        SetupGlowSystem(mode);
    }
    
    private void SetupGlowSystem(Mode mode)
    {
        var isInFireMode = mode == Mode.Fire;
        
        // Module copies write through to the particle system.
        var colorOverLifetime = glowSystem.colorOverLifetime;
        colorOverLifetime.color = isInFireMode ? mGlowFireColorOverLifetime : mGlowSmokeColorOverLifetime;
        
        var trail = glowSystem.trails;
        // The trail width multiplier is 2 in fire mode and 0.5 otherwise, so fire trails are four
        // times as wide.
        trail.widthOverTrail = isInFireMode ? 2f : 0.5f;
        trail.colorOverTrail = isInFireMode ? mFireColorOverTrail : mSmokeColorOverTrail;
    }
}
