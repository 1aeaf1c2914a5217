using UnityEngine;

public class DotSpawner : MonoBehaviour
{

    public GameObject dotRed; //red dot prefab
    public GameObject dotBlue; //blue dot prefab
    public GameObject dotYellow; //yellow dot prefab
    public GameObject dotGreen; //green dot prefab

    /// <summary>
    /// id must be Red, Blue, Yellow or Green; any other value leaves dot null and the setup below
    /// throws.
    /// </summary>
    public void Spawn(string id, int tile, float speed) {
        GameObject dot = null;
        switch (id)
        {
            case "Red":
                dot = GameObject.Instantiate(dotRed, new Vector2(this.transform.position.x, this.transform.position.y), Quaternion.identity); //spawn a new dot
                break;
            case "Blue":
                dot = GameObject.Instantiate(dotBlue, new Vector2(this.transform.position.x, this.transform.position.y), Quaternion.identity); //spawn a new dot
                break;
            case "Yellow":
                dot = GameObject.Instantiate(dotYellow, new Vector2(this.transform.position.x, this.transform.position.y), Quaternion.identity); //spawn a new dot
                break;
            case "Green":
                dot = GameObject.Instantiate(dotGreen, new Vector2(this.transform.position.x, this.transform.position.y), Quaternion.identity); //spawn a new dot
                break;
        }

        //Set information for dot
        dot.GetComponent<Dot>().tile = tile;
        // Passing true keeps the world position, so the dot stays where it spawned when parented.
        dot.transform.SetParent(gameObject.transform, true);
        // Dot.Update moves the dot left at this speed.
        dot.GetComponent<Dot>().speed = speed;
    }
}
