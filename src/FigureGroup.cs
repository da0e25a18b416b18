using System.Collections.Generic;
using UnityEngine;

// Holds a candidate figure as cells from its top-left corner; null once used.
public class FigureGroup : MonoBehaviour
{
    public List<FigurePos> figure;

    public void ClearFigure()
    {
        figure = null;
    }
}
