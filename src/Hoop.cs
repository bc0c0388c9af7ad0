/*
 * Plays a hit sound when a Ball-tagged object collides, with a random pitch from 0.5 to 1 and a
 * volume of ball speed divided by 10, so a speed of 5 gives 0.5.
 */
using UnityEngine;

public class Hoop : MonoBehaviour
{
    private AudioSource mAudioSource;

    private void Awake()
    {
         mAudioSource = GetComponent<AudioSource>();
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Ball"))
        {
            mAudioSource.pitch = Random.Range(0.5f, 1f);
            mAudioSource.volume = coll.rigidbody.velocity.magnitude / 10f;
            mAudioSource.Play();
        }
    }
}
