/*
 * Bundles the hit marker and the miss detector for GameManager. CheckDotHit reports an unhit dot
 * inside the marker, Reset clears both, and SuccessfulHit flashes the marker image in the hit
 * colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RhythmBar : MonoBehaviour
{
    public DotHitMarker dotHitMarker;
    public DotDestroyer dotDestroyer;

    public Image hitMarker;

    public Color red;
    public Color blue;
    public Color yellow;
    public Color green;

    // Start is called before the first frame update
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Reset()
    {
        dotHitMarker.Reset();
        dotDestroyer.Reset();
    }

    public Dot CheckDotHit()
    {
        GameObject dot = dotHitMarker.GetCurrentCollision();
        if(dot != null && !dot.GetComponent<Dot>().hit)
        {
            return dot.GetComponent<Dot>();
        }
        return null;
    }

    public void SuccessfulHit(Color color)
    {
        StartCoroutine(HitEffectSequence(hitMarker, color, .1f, .2f));
    }

    /// <summary>
    /// Holds the colour for delay seconds, then fades back to white over duration. With .1 s at 60
    /// fps, t rises about 0.17 per frame, so the fade lasts about six frames.
    /// </summary>
    private IEnumerator HitEffectSequence(Image img, Color color, float duration, float delay)
    {
        Color originColor = Color.white;
        img.color = color;
        
        yield return new WaitForSeconds(delay);

        for (float t = 0f; t < 1f; t += Time.deltaTime / duration)
        {
            img.color = Color.Lerp(color, originColor, t);
            yield return null;
        }
        img.color = originColor;
    }
}
