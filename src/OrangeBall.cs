/*
 * Recolors three particle systems (glow, ashes and drops) whenever the base Ball changes mode.
 * Mode.Fire selects the fire gradients and a drop rate of 20 per second, and every other mode
 * selects the smoke gradients and 6 per second. All gradients are wrapped into MinMaxGradient
 * values once in Awake, so each mode change only assigns values that are already built.
 */
using TeltaVio.Utilities;
using UnityEngine;

public class OrangeBall : Ball
{
    public ParticleSystem glowSystem;
    public ParticleSystem ashesSystem;
    public ParticleSystem dropSystem;
    public Gradient glowFireGradient;
    public Gradient glowSmokeGradient;           
    public Gradient ashesFireGradient1;
    public Gradient ashesFireGradient2;
    public Gradient ashesSmokeGradient;
    public Gradient dropSmokeGradient1;
    public Gradient dropSmokeGradient2;
    public Gradient dropFireGradient1;
    public Gradient dropFireGradient2;
    
    private ParticleSystem.MinMaxGradient mAshesFireStartColor;
    private ParticleSystem.MinMaxGradient mAshesSmokeStartColor;
    private ParticleSystem.MinMaxGradient mGlowFireColorOverLifetime;
    private ParticleSystem.MinMaxGradient mGlowSmokeColorOverLifetime;
    private ParticleSystem.MinMaxGradient mDropSmokeStartColor;
    private ParticleSystem.MinMaxGradient mDropFireStartColor;

    protected override void Awake()
    {
        base.Awake();
        // Two-gradient values give each particle a start color chosen at random between the pair,
        // while single-gradient values use just that gradient.
        mAshesFireStartColor = new ParticleSystem.MinMaxGradient(ashesFireGradient1, ashesFireGradient2);
        mAshesSmokeStartColor = new ParticleSystem.MinMaxGradient(ashesSmokeGradient);
        mGlowFireColorOverLifetime = new ParticleSystem.MinMaxGradient(glowFireGradient);
        mGlowSmokeColorOverLifetime = new ParticleSystem.MinMaxGradient(glowSmokeGradient);
        mDropSmokeStartColor = new ParticleSystem.MinMaxGradient(dropSmokeGradient1, dropSmokeGradient2);
        mDropFireStartColor = new ParticleSystem.MinMaxGradient(dropFireGradient1, dropFireGradient2);
    }
    
    protected override void SetMode(Mode mode, bool forced)
    {
        // The base call goes first, so its own mode handling happens before the effects are
        // reconfigured.
        base.SetMode(mode, forced);
        SetupGlowSystem(mode);
        SetupAshesSystem(mode);
        SetupDropSystem(mode);
    }
    
    private void SetupGlowSystem(Mode mode)
    {
        var isInFireMode = mode == Mode.Fire;
        var colorOverLifetime = glowSystem.colorOverLifetime;
        colorOverLifetime.color = isInFireMode ? mGlowFireColorOverLifetime : mGlowSmokeColorOverLifetime;
    }
    
    private void SetupAshesSystem(Mode mode)
    {
        var isInFireMode = mode == Mode.Fire;
        var main = ashesSystem.main;
        main.startColor = isInFireMode ? mAshesFireStartColor : mAshesSmokeStartColor;
    }

    private void SetupDropSystem(Mode mode)
    {
        var isInFireMode = mode == Mode.Fire;
        // Particle modules are handles onto the system, so setting fields on these local copies
        // changes the system itself.
        var main = dropSystem.main;
        main.startColor = isInFireMode ? mDropFireStartColor : mDropSmokeStartColor;
        var emission = dropSystem.emission;
        emission.rateOverTime = isInFireMode ? 20f : 6f;
    }
}
