/*
 * Level asset in which sequence lists tile indices in spawn order. The Get methods map a sequence
 * entry or a board position to that tile's id or colour. Positions -1 and 100 stand for the start
 * and finish, outside the 45-slot list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Level", menuName ="Game/Level")]
public class Level : ScriptableObject
{
    /// <summary>
    /// Each entry indexes tiles: if sequence[0] is 20, GetSequenceID(0) returns tiles[20].id.
    /// </summary>
    public List<int> sequence = new List<int>();
    public List<Tile> tiles = new List<Tile>(45);

    public string GetSequenceID(int order)
    {
        return tiles[sequence[order]].id;
    }

    public Color GetSequenceColor(int order)
    {
        return tiles[sequence[order]].color;
    }

    public int GetSequenceTile(int order)
    {
        return sequence[order];
    }

    public int GetSequenceSize()
    {
        return sequence.Count;
    }

    public string GetTileID(int position)
    {
        switch (position)
        {
            case -1:
                return "Start";
            case 100:
                return "Finish";
            default:
                return tiles[position] != null ? tiles[position].id : null;
        }

    }

    public Color GetTileColor(int position)
    {
        switch (position)
        {
            case -1:
                return Color.white;
            case 100:
                return Color.white;
            default:
                return tiles[position].color;
        }

    }
}
