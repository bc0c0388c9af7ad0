using UnityEngine;
using UnityEngine.Apple.ReplayKit;

/// <summary>
/// Records games with ReplayKit and offers the last recording as a preview. Every call does nothing
/// (or answers false) where ReplayKit is not available.
/// </summary>
public class ReplayManager : Singleton<ReplayManager>
{
    // -------------------------------------------------------------
    // MARK: - Attributes

    protected ReplayManager() {}

    // -------------------------------------------------------------
    // MARK: - Methods

    public bool IsAvailable()
    {
        return ReplayKit.APIAvailable;
    }

    public void StartRecording()
    {
        if (!IsAvailable() || ReplayKit.isRecording)
        {
            return;
        }

        ReplayKit.StartRecording();
    }

    /// <summary>
    /// The stopped recording becomes the preview.
    /// </summary>
    public void StopRecording()
    {
        if (!IsAvailable() || !ReplayKit.isRecording)
        {
            return;
        }

        ReplayKit.StopRecording();
    }

    /// <summary>
    /// Stops a running recording first, so a game left early leaves no preview behind.
    /// </summary>
    public void DiscardPreview()
    {
        StopRecording();

        if (HasReadyPreview())
        {
            ReplayKit.Discard();
        }
    }

    public bool HasReadyPreview()
    {
        return IsAvailable() && ReplayKit.recordingAvailable;
    }

    public bool ShowPreview()
    {
        return HasReadyPreview() && ReplayKit.Preview();
    }
}
