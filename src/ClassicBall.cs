/*
 * Switches the ball's glow and ashes particle colors to match the mode set by the base Ball: the
 * fire gradients for Mode.Fire, and the smoke gradients for any other mode. The gradients are
 * converted to MinMaxGradient once in Awake and reused on every mode change.
 */
using TeltaVio.Utilities;
using UnityEngine;

public class ClassicBall : Ball
{
    public ParticleSystem glowSystem;
    public ParticleSystem ashesSystem;
    public Gradient glowFireGradient;
    public Gradient glowSmokeGradient;           
    public Gradient ashesFireGradient1;
    public Gradient ashesFireGradient2;
    public Gradient ashesSmokeGradient;
    
    private ParticleSystem.MinMaxGradient mAshesFireStartColor;
    private ParticleSystem.MinMaxGradient mAshesSmokeStartColor;
    private ParticleSystem.MinMaxGradient mGlowFireColorOverLifetime;
    private ParticleSystem.MinMaxGradient mGlowSmokeColorOverLifetime;
    
    protected override void Awake()
    {
        base.Awake();
        // In fire mode the ashes pick a random start color between two gradients, while smoke
        // ashes use a single gradient.
        mAshesFireStartColor = new ParticleSystem.MinMaxGradient(ashesFireGradient1, ashesFireGradient2);
        mAshesSmokeStartColor = new ParticleSystem.MinMaxGradient(ashesSmokeGradient);
        mGlowFireColorOverLifetime = new ParticleSystem.MinMaxGradient(glowFireGradient);
        mGlowSmokeColorOverLifetime = new ParticleSystem.MinMaxGradient(glowSmokeGradient);
    }
    
    protected override void SetMode(Mode mode, bool forced)
    {
        base.SetMode(mode, forced);
        SetupGlowSystem(mode);
        SetupAshesSystem(mode);
    }
    
    private void SetupGlowSystem(Mode mode)
    {
        var isInFireMode = mode == Mode.Fire;
        // The module is a handle onto the particle system, so setting the color on this local copy
        // updates the system.
        var colorOverLifetime = glowSystem.colorOverLifetime;
        colorOverLifetime.color = isInFireMode ? mGlowFireColorOverLifetime : mGlowSmokeColorOverLifetime;
    }
    
    private void SetupAshesSystem(Mode mode)
    {
        var isInFireMode = mode == Mode.Fire;
        var main = ashesSystem.main;
        main.startColor = isInFireMode ? mAshesFireStartColor : mAshesSmokeStartColor;
    }    
}
