/*
 * Drives the player's screen feedback: a damage overlay whose alpha follows missing health, a
 * white flash overlay, and camera shakes. Start caches the child camera's resting local position
 * and both overlay images, then a delayed coroutine sets the first damage tint from Health. Hits
 * and pickups raise overlay alpha and set a target, and FixedUpdate eases each overlay down toward
 * its target on every physics step. Shakes and the delayed coroutines wait in _sync, which holds
 * them while the pause flag from SetIsPaused is on. Capture mode, read once from CheatsActive,
 * turns off tint and shake and turns on keyboard camera moves.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CameraEffects : MonoBehaviour
{
    public float flashTime = 0.1f;
    public float maxHitFlashTime = 2.5f;
    public float deathFadeTime = 2f;
    public float shakeTime = 0.4f;
    public float shakeMagnitude = 1f;
    public float shakeKickback = 0.1f;
    public float kickbackShakeTime = .1f;

    /// <summary>
    /// Resting local position of the camera; each shake offsets from it and ends back on it, so
    /// shakes don't build up drift.
    /// </summary>
    private Vector3 originalCamPos;
    private Camera cam;
    /// <summary>
    /// Cleared by OnDeath and checked only when a shake starts, so a shake already running
    /// finishes.
    /// </summary>
    private bool canShake = true;

    private Health health;
    /// <summary>
    /// Cached Health values, refreshed on hits and pickups; SetSpriteAlpha compares against
    /// curHealth to see whether health actually rose.
    /// </summary>
    private float curHealth, maxHealth;

    private GameObject impactFX;
    public Image impactOverlay;
    private GameObject eventFX;
    public Image eventOverlay;

    /// <summary>
    /// Per-second fractions for the eased fades: the damage tint uses a rate between minFadeRate
    /// and maxFadeRate picked by HitFX, so it lingers at low health, while the flash overlay uses
    /// eventFadeRate.
    /// </summary>
    private float maxFadeRate = 1.2f;
    private float minFadeRate = 0.5f;
    private float eventFadeRate = 3.0f;
    private float curFadeRate;
    /// <summary>
    /// FixedUpdate only fades down toward this value, so raising it shows nothing until other code
    /// sets the overlay alpha at or above it.
    /// </summary>
    private float targetAlpha;

    private GameObject gameControl;
    private bool captureMode;
    private bool isDead;
    private bool isPaused;

    // point at which to fade in the color
    private float fadeThreshold = 0.75f;

    // Use this for initialization
    void Start()
    {
        // GetComponentInChildren also searches this object itself, so the camera may be on this
        // object or on any child.
        cam = transform.gameObject.GetComponentInChildren<Camera>();
        originalCamPos = cam.transform.localPosition;


        // Overlays are found by scene object name; if one is renamed, Find returns null and the
        // next GetComponent call fails.
        impactFX = GameObject.Find("ImpactDamageOverlay");
        impactOverlay = impactFX.GetComponent<Image>();
        impactOverlay.color = Color.clear;
        // The overlay is cleared first, so the health tint shows only after the coroutine's 0.1 s
        // wait, once Health has its values.
        StartCoroutine(SetImpactFXAlpha());

        eventFX = GameObject.Find("EventOverlay");
        eventOverlay = eventFX.GetComponent<Image>();
        // Starts at a faint 0.1 alpha, which FixedUpdate fades to zero early in play.
        eventOverlay.color = new Color(1f, 1f, 1f, .1f);
        curFadeRate = maxFadeRate;

        gameControl = GameObject.Find("GameControl");
        CheatsActive cheatsAct = gameControl.GetComponent<CheatsActive>();
        // Read once, so toggling capture mode later has no effect here.
        captureMode = cheatsAct.GetCaptureMode();
    }

    void FixedUpdate()
    {
        if (!isPaused)
        {
            // The target is forced to zero on each step, so the startup tint from SetImpactFXAlpha
            // fades out in capture mode.
            if (captureMode)
                targetAlpha = 0f;

            if (impactOverlay.color.a > targetAlpha)
            {
                // Each step closes a fixed fraction of the remaining gap: with a 0.02 s step and
                // curFadeRate 1.2 the fraction is 0.024, so alpha 1.0 heading for target 0.3
                // becomes 0.9832.
                float t = Mathf.Lerp(impactOverlay.color.a, targetAlpha, curFadeRate * Time.deltaTime);
                impactOverlay.color = new Color(1f, 1f, 1f, t);
            }

            // Lerp only approaches zero, so the 0.001 floor ends the fade once the flash can no
            // longer be seen.
            if (eventOverlay.color.a > .001f)
            {
                float t = Mathf.Lerp(eventOverlay.color.a, 0, eventFadeRate * Time.deltaTime);
                eventOverlay.color = new Color(1f, 1f, 1f, t);
            }
        }
    }

    void Update()
    {
        // Camera nudging only listens in capture mode, and MoveCamera also requires cheats to be
        // active.
        if (captureMode)
        {
            if (Input.GetKeyDown("="))
                MoveCamera("up");

            if (Input.GetKeyDown("-"))
                MoveCamera("down");
        }
    }

    void MoveCamera(string dir)
    {
        CheatsActive cheatsAct = gameControl.GetComponent<CheatsActive>();
        if (cheatsAct != null && cheatsAct.GetCheatsActive())
        {
            float delta = 0;
            // Any other direction string leaves delta at 0, so the camera stays put.
            if (dir == "up")
                delta = .1f;
            else if (dir == "down")
                delta = -.1f;

            // Moves world y by 0.1 per key press; CamShake does nothing in capture mode, so no
            // shake snaps the camera back to originalCamPos.
            Vector3 curPos = new Vector3(cam.transform.position.x, cam.transform.position.y + delta, cam.transform.position.z);
            cam.transform.position = curPos;
        }
    }


    public void OnHit(float dam)
    {
        // Zero or negative damage gives no tint and no shake. Health is fetched lazily and its
        // values cached before HitFX, which reads them.
        if (dam > 0)
        {
            if (health == null)
                health = GetComponent<Health>();
            curHealth = health.currentHealth;
            maxHealth = health.maxHealth;

            HitFX(dam);

            StartCoroutine(CamShake(shakeMagnitude, shakeMagnitude, shakeTime));
        }
    }

    void HitEnemy()
    {
        // A lighter shake at a quarter of the magnitude for half the time: with defaults, 0.25
        // units for 0.2 s.
        StartCoroutine(CamShake(shakeMagnitude / 4f, shakeMagnitude / 4f, shakeTime / 2f));
    }

    /// <summary>
    /// The flash shows at once, while the tint update waits in SetSpriteAlpha for Health to change.
    /// </summary>
    void PickUp()
    {
        Flash();
        PickupFX();
    }

    public void Kickback(float x, float y, float t)
    {
        StartCoroutine(CamShake(x, y, t));
    }

    void HitFX(float dam)
    {
        // play various vfx on player when they get hit by something
        if (!captureMode && !isDead)
        {
            // image
            impactOverlay.color = new Color(1f, 1f, 1f, 1f);
            // shake
            // covered externally

            if (curHealth <= 0)
            {
                // At zero health the tint fades out completely at the fastest rate rather than
                // holding.
                targetAlpha = 0f;
                curFadeRate = maxFadeRate;
            }
            else if (curHealth < maxHealth * fadeThreshold)
            {
                // fadeThreshold cancels out, so the target is the missing-health fraction: 30 of
                // 100 gives 0.7. This branch runs only below 75% health, so the target starts just
                // above 0.25, not at zero.
                targetAlpha = 1f - (curHealth * fadeThreshold) / (maxHealth * fadeThreshold);

                float healthFactor = targetAlpha;
                float rateRange = Mathf.Abs(maxFadeRate - minFadeRate);
                // Lower health means a slower fade: rateRange is 0.7, so target 0.7 gives 1.2 −
                // 0.49 = 0.71, and near zero health the rate nears minFadeRate 0.5.
                curFadeRate = maxFadeRate - (rateRange * healthFactor);

            }
            else
            {
                // Above the threshold the hit flash fades fully; curFadeRate keeps whatever value
                // the last low-health hit left.
                targetAlpha = 0f;
            }
        }

    }

    IEnumerator SetImpactFXAlpha()
    {
        // Runs once, 0.1 s after Start. Unlike HitFX it applies no threshold: 90 of 100 health
        // gives a faint 0.1 tint, which then holds as the target.
        yield return new WaitForSeconds(.1f);
        yield return _sync();
        if (health == null)
            health = GetComponent<Health>();

        curHealth = health.currentHealth;
        maxHealth = health.maxHealth;
        float a = 1f - (curHealth * fadeThreshold) / (maxHealth * fadeThreshold);
        impactOverlay.color = new Color(1f, 1f, 1f, a);
        targetAlpha = a;
    }

    void PickupFX()
    {
        // Started by method name, so renaming SetSpriteAlpha breaks this call at runtime with no
        // compile error.
        StartCoroutine("SetSpriteAlpha");
    }

    IEnumerator SetSpriteAlpha()
    {


        yield return new WaitForSeconds(0.1f);

        // here to catch where this script may be before health
        // start script increases health value's by double effect
        yield return _sync();
        if (health == null)
            health = GetComponent<Health>();

        // change color intensity to reflect lower health
        // since this is a pickup, player health wont be lower
        if (health.currentHealth > curHealth)
        {
            // Only a real rise over the cached value updates the tint; a pickup that leaves health
            // unchanged keeps the current overlay.
            curHealth = health.currentHealth;
            maxHealth = health.maxHealth;

            if (curHealth < maxHealth * fadeThreshold)
            {
                targetAlpha = 1f - (curHealth * fadeThreshold) / (maxHealth * fadeThreshold);
            }
            else
            {
                targetAlpha = 0f;
            }

            // Set directly so the lighter tint shows at once instead of easing down.
            impactOverlay.color = new Color(1f, 1f, 1f, targetAlpha);

        }
    }

    /// <summary>
    /// Opaque white that FixedUpdate eases back out at eventFadeRate, about 6% of the gap per 0.02
    /// s step.
    /// </summary>
    void Flash()
    {
        // flash full screen for a lil
        eventOverlay.color = new Color(1f, 1f, 1f, 1f);
    }

    IEnumerator CamShake(float xAxis, float yAxis, float time)
    {
        if (canShake && !captureMode)
        {
            float elapsed = 0.0f;

            while (elapsed < time)
            {
                // _sync holds the shake while paused, so elapsed doesn't grow during a pause.
                yield return _sync();
                elapsed += Time.deltaTime;
                // Each axis gets a random value in [-1, 1] scaled by its magnitude, so magnitude 1
                // allows up to one unit either way.
                float x = Random.value * 2.0f - 1.0f;
                float y = Random.value * 2.0f - 1.0f;
                x *= xAxis;
                y *= yAxis;
                x += originalCamPos.x;
                y += originalCamPos.y;

                Vector3 shake = new Vector3(x, y, originalCamPos.z);
                // Blending toward rest by elapsed/time shrinks the shake linearly: at 0.2 s into a
                // 0.4 s shake the offset is at most half the magnitude.
                Vector3 lerpedPos = Vector3.Lerp(shake, originalCamPos, elapsed / time);


                cam.transform.localPosition = lerpedPos;

                yield return null;
            }

            // Overlapping shakes each write the position, and each one ends by putting the camera
            // back at rest.
            cam.transform.localPosition = originalCamPos;
        }
    }

    public void GetCamShake(float xAxis, float yAxis, float time)
    {
        StartCoroutine(CamShake(xAxis, yAxis, time));
    }

    /// <summary>
    /// Blocks new shakes and hit tints and fades the tint out; shakes and fades already running
    /// carry on.
    /// </summary>
    public void OnDeath()
    {
        canShake = false;
        targetAlpha = 0f;
        isDead = true;
    }

    public void SetIsPaused(bool b)
    {
        // Pauses both fades and every coroutine waiting in _sync.
        isPaused = b;
    }

    public Coroutine _sync()
    {
        // Callers yield the returned Coroutine, so they resume only after PauseRoutine ends: while
        // isPaused it checks once per physics step, then it waits for the end of the frame.
        return StartCoroutine(PauseRoutine());
    }

    public IEnumerator PauseRoutine()
    {
        while (isPaused)
        {
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForEndOfFrame();
    }

}
