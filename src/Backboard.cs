/*
 * Plays the backboard's own AudioSource when an object tagged "Ball" hits it, with a random pitch
 * and a loudness that grows with the ball's speed.
 */
using UnityEngine;

public class Backboard : MonoBehaviour
{
    // MARK: Private members
    private AudioSource mAudioSource;

    // MARK: Own methods
    private void Awake()
    {
        mAudioSource = GetComponent<AudioSource>();
    }

    // MARK: Over methods
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Ball"))
        {
            // The float overload of Random.Range gives a pitch between 0.5 and 1, so repeated hits
            // do not sound the same.
            mAudioSource.pitch = Random.Range(0.5f, 1f);
            // The ball's speed sets the volume, so a hit at speed 10 plays at 0.5.
            mAudioSource.volume = coll.rigidbody.velocity.magnitude / 20f;
            mAudioSource.Play();
        }
    }
}
