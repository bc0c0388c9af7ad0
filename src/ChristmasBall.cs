/*
 * Recolors the ball's glow and drop particle systems whenever the base Ball changes mode.
 * Mode.Fire selects the fire gradients and the fire emission rate, and every other mode selects
 * the smoke settings. The gradients are wrapped once in Awake, so each mode change only assigns
 * values that are already built.
 */
using TeltaVio.Utilities;
using UnityEngine;

public class ChristmasBall : Ball
{
    public ParticleSystem glowSystem;
    public ParticleSystem dropSystem;
    public Gradient glowFireGradient;
    public Gradient glowSmokeGradient;
    public Gradient dropSmokeGradient1;
    public Gradient dropSmokeGradient2;
    public Gradient dropFireGradient1;
    public Gradient dropFireGradient2;
    public float dropSmokeEmissionRate;
    public float dropFireEmissionRate;
    
    private ParticleSystem.MinMaxGradient mGlowFireColorOverLifetime;
    private ParticleSystem.MinMaxGradient mGlowSmokeColorOverLifetime;
    private ParticleSystem.MinMaxGradient mDropSmokeStartColor;
    private ParticleSystem.MinMaxGradient mDropFireStartColor;
    
    protected override void Awake()
    {
        base.Awake();
        mGlowFireColorOverLifetime = new ParticleSystem.MinMaxGradient(glowFireGradient);
        mGlowSmokeColorOverLifetime = new ParticleSystem.MinMaxGradient(glowSmokeGradient);
        // With two gradients, each particle starts with a color picked at random between the pair.
        mDropSmokeStartColor = new ParticleSystem.MinMaxGradient(dropSmokeGradient1, dropSmokeGradient2);
        mDropFireStartColor = new ParticleSystem.MinMaxGradient(dropFireGradient1, dropFireGradient2);
    }

    protected override void SetMode(Mode mode, bool forced)
    {
        // The base call runs first, so its own mode handling happens before the particle systems
        // are reconfigured.
        base.SetMode(mode, forced);
        SetupGlowSystem(mode);
        SetupDropSystem(mode);
    }

    private void SetupGlowSystem(Mode mode)
    {
        var isInFireMode = mode == Mode.Fire;
        // Particle modules are handles onto the system, so setting a value on this local copy
        // updates the system itself.
        var colorOverLifetime = glowSystem.colorOverLifetime;
        colorOverLifetime.color = isInFireMode ? mGlowFireColorOverLifetime : mGlowSmokeColorOverLifetime;
    }

    private void SetupDropSystem(Mode mode)
    {
        var isInFireMode = mode == Mode.Fire;
        var main = dropSystem.main;
        main.startColor = isInFireMode ? mDropFireStartColor : mDropSmokeStartColor;
        var emission = dropSystem.emission;
        emission.rateOverTime = isInFireMode ? dropFireEmissionRate : dropSmokeEmissionRate;
    }
}
