/*
 * A pair of integer grid coordinates, set once by the constructor.
 */
using UnityEngine;

public class FigurePos
{
    public int x;
    public int y;

    public FigurePos(int _x, int _y)
    {
        x = _x;
        y = _y;
    }
}
