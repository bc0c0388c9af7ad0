/*
 * Drives a soft mask's cutoff from a cooldown button, so the cutoff follows the cooldown's
 * progress.
 */
using TeltaVio.Utilities.SoftMasking;
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
    [RequireComponent(typeof(SoftMaskScript))]
    public class CooldownEffect_SAUIM : MonoBehaviour
    {
        public CooldownButton cooldown;
        private SoftMaskScript sauim;

        // Use this for initialization
        void Start()
        {
            if (cooldown == null)
            {
                Debug.LogError("Missing Cooldown Button assignment");
            }

            sauim = GetComponent<SoftMaskScript>();
        }

        // Update is called once per frame
        void Update()
        {
            // The cutoff is elapsed time over timeout, clamped to the range 0 to 1 by Lerp; 1.5 of
            // 3 seconds gives 0.5.
            sauim.CutOff = Mathf.Lerp(0, 1, cooldown.CooldownTimeElapsed / cooldown.CooldownTimeout);
        }
    }
}
