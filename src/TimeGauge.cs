/*
 * Shows a fill gauge for the time left. When the progress reaches the warning threshold, the gauge
 * turns to the warning colour and blinks. Awake sizes the fill image so it fits narrow screens.
 * SetProgress is the only entry point. It sets the fill and moves between the normal, warning and
 * empty states, starting or stopping a single blink coroutine that toggles the alpha of the fill
 * and foreground images.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TeltaVio.Utilities;

public class TimeGauge : MonoBehaviour
{
    public Image contentImage;
    public Image backgroundImage;
    public Image foregroundImage;

    // MARK: Exposed properties

    [Header("Appearance")]
    public Color normalColor;
    public Color warningColor;
    public float warningThreshold;

    public float blinkFrequency;

    // MARK: Private members

    private bool mShouldBlink;

    private Coroutine mBlinkCoroutine;

    // MARK: Methods

    private void Awake()
    {
        RefreshColor(normalColor);

        // Screen width in units where the height is 600. On a 9:16 portrait screen this is 337.5,
        // so the 304-wide image fits as it is. A 1:2 screen gives 300, so the width becomes 294
        // and the height 32 × 294 / 304 ≈ 30.9, which keeps the aspect ratio.
        float DEVICE_WIDTH = 600.0f * Screen.width / Screen.height;
        float IMAGE_WIDTH = 304.0f;
        float IMAGE_HEIGHT = 32.0f;

        if (IMAGE_WIDTH > DEVICE_WIDTH)
        {
            float WIDTH = DEVICE_WIDTH - 6.0f;
            float HEIGHT =  (WIDTH * IMAGE_HEIGHT) / IMAGE_WIDTH;
            this.contentImage.GetComponent<RectTransform>().sizeDelta = new Vector2(WIDTH, HEIGHT);
        }
        else
        {
            this.contentImage.GetComponent<RectTransform>().sizeDelta = new Vector2(IMAGE_WIDTH, IMAGE_HEIGHT);
        }
    }

    public void SetProgress(float progress)
    {
        // The fill is clamped to 0..1, but the raw value picks the state. Progress 0 or below
        // stops the blinking but keeps the last colour.
        contentImage.fillAmount = Mathf.Clamp01(progress);

        if (progress <= 0.0f)
        {
            StopBlinking();
        }
        else if (progress <= warningThreshold)
        {
            RefreshColor(warningColor);

            StartBlinking();
        }
        else
        {
            RefreshColor(normalColor);

            StopBlinking();
        }
    }

    private void RefreshColor(Color color)
    {
        contentImage.color = color;
        backgroundImage.color = color;
        foregroundImage.color = color;
    }

    private void StartBlinking()
    {
        // The guard keeps SetProgress, which is called again and again in the warning range, from
        // starting a second coroutine.
        if (mShouldBlink) { return; }

        mShouldBlink = true;

        mBlinkCoroutine = StartCoroutine(BlinkHandler());
    }

    private void StopBlinking()
    {
        mShouldBlink = false;

        // Alpha is reset to full, so stopping in the dimmed half of a blink does not leave the
        // gauge faded.
        contentImage.canvasRenderer.SetAlpha(1.0f);
        foregroundImage.canvasRenderer.SetAlpha(1.0f);

        if (mBlinkCoroutine != null)
        {
            StopCoroutine(mBlinkCoroutine);

            mBlinkCoroutine = null;
        }
    }

    private IEnumerator BlinkHandler()
    {
        bool hidden = false;

        // The loop ends by itself once StopBlinking clears the flag. The first pass dims to 0.25
        // and the next one restores full alpha.
        while (mShouldBlink)
        {
            contentImage.canvasRenderer.SetAlpha(hidden ? 1.0f : 0.25f);
            foregroundImage.canvasRenderer.SetAlpha(hidden ? 1.0f : 0.25f);

            hidden = !hidden;

            // blinkFrequency is used as the number of seconds between toggles.
            yield return new WaitForSeconds(blinkFrequency);
        }
    }
}
