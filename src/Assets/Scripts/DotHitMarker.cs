/*
 * Holds the object currently inside the hit-marker trigger so RhythmBar can read it. The latest
 * entry replaces the previous one, and any exit clears the slot.
 */
using UnityEngine;

public class DotHitMarker : MonoBehaviour
{
    private GameObject currentCollision;

    public GameObject GetCurrentCollision()
    {
        return currentCollision;
    }

    public void Reset()
    {
        currentCollision = null;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        currentCollision = collision.gameObject;
        Debug.Log("New Dot In Hit Marker -" + currentCollision.GetComponent<Dot>().id);

    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        currentCollision = null;
    }

}
