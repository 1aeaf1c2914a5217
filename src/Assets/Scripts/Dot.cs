/*
 * Slides a spawned dot left at speed units per second and destroys it when it touches a
 * DotDestory-tagged trigger. GameManager's hit check reads its id and hit flag.
 */
using UnityEngine;

public class Dot : MonoBehaviour
{
    public string id;
    public int tile;
    public Color color;
    public float speed;
    public bool hit;

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector2.left * speed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("DotDestory"))
        {
            Destroy(this.gameObject);
        }
    }

}
