/*
 * Tile asset that pairs an id and a colour with the prefab LoadLevel instantiates.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Tile", menuName = "Game/Tile")]
public class Tile : ScriptableObject
{
    public string id;
    public Color color;
    public GameObject tile;

    public GameObject Get()
    {
        return tile;
    }
}
