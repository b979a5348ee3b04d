/*
 * Runs the slow-motion meter. While the left mouse button is held and draining is allowed, the
 * active clock image empties and time eases down toward 0.25 as the post-process volume fades in.
 * Releasing the button or emptying clock1 eases time back to 1 and fades the volume out. Clock1
 * starts full and ready to drain only if the timerBuyed key exists; PlayerScript.SlowMo can enable
 * either clock, and reduceFill allows draining.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;

public class SlowMoShower : MonoBehaviour
{
    public Image clock1;
    public Image clock2;

    public PostProcessVolume postProcessVolume;

    /// <summary>
    /// Draining is allowed only while this is true.
    /// </summary>
    bool reduce;
    bool scaled;
    /// <summary>
    /// willScale and scaled pick which easing block runs below; both are set as a pair in every
    /// place that changes them.
    /// </summary>
    bool willScale;
    public bool clock2active;
    public bool clock1active;
    public bool clock1full;

    private void Start()
    {
        clock2.enabled = false;       
        if (ES3.KeyExists("timerBuyed"))
        {
            clock1.enabled = true;
            clock1.fillAmount = 1;
            clock1active = true;
            reduce = true;
        }
        else
        {
            clock1.enabled = false;
            clock1active = false;
            clock2active = false;
            clock2.enabled = false;
        }
    }
    private void Update()
    {
        if (reduce && Input.GetKey(KeyCode.Mouse0) && !clock2active)
        {
            // Unscaled time keeps the drain rate fixed during slow motion: a full clock lasts four
            // real seconds of holding.
            clock1.fillAmount -= Time.unscaledDeltaTime * 0.25f;
            willScale = true;
            scaled = false;
        }
        if (reduce && Input.GetKey(KeyCode.Mouse0) && clock2active)
        {
            clock2.fillAmount -= Time.unscaledDeltaTime * 0.25f;
            willScale = true;
            scaled = false;
        }
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            willScale = false;
            scaled = true;
        }

        // An empty clock1 stops all draining through reduce, even if clock2 still has fill.
        if (clock1.fillAmount <= 0)
        {
            clock1.enabled = false;
            willScale = false;
            clock1active = false;
            scaled = true;
            reduce = false;
        }
        if (clock2.fillAmount <= 0)
        {
            clock2.enabled = false;
            clock2active = false;
        }

        if (willScale)
        {
            if (postProcessVolume.weight < 1)
            {
                // Scaled deltaTime shrinks as time slows, so each step gets smaller; the clamp
                // keeps the scale at 0.25 or above.
                Time.timeScale -= 3.5f * Time.deltaTime;
                postProcessVolume.weight += 3.5f * Time.deltaTime;
                if (Time.timeScale < 0.25f)
                {
                    Time.timeScale = 0.25f;
                }
            }
        }

        if (scaled)
        {
            if (postProcessVolume.weight > 0)
            {
                Time.timeScale += 3.5f * Time.deltaTime;
                if (Time.timeScale > 1)
                {
                    Time.timeScale = 1;
                }
                // The volume fades out at 0.6 per scaled second against 3.5 when fading in. Time
                // gets from 0.25 back to 1 in about 0.2 s, while a full volume takes about 1.7 s
                // to clear.
                postProcessVolume.weight -= 0.6f * Time.deltaTime;
            }
        }

    }

    public void reduceFill()
    {
        reduce = true;
    }
}
