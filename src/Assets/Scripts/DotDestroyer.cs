/*
 * Records a miss when a Dot-tagged object reaches this trigger and destroys that object. The flag
 * stays set until Reset, and GameManager polls it to fail the level.
 */
using UnityEngine;

public class DotDestroyer : MonoBehaviour
{
    private bool hasHit = false;

    public bool CheckFailedDot()
    {
        return hasHit;
    }

    public void Reset()
    {
        hasHit = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Dot"))
        {
            Debug.Log("Dot was not hit!");
            hasHit = true;

            Destroy(collision.gameObject);
        }
    }
}
