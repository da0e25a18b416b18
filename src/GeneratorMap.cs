using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Indexed [x, y] with x the column; true marks a filled cell.
/// </summary>
public class GeneratorMap : MonoBehaviour
{
    public enum ColorNode { LIME }

    public const int size = 10;

    // The shapes a candidate is drawn from, in the form the figure saves use.
    private static readonly string[] shapes = { "0,0", "0,0;1,0", "0,0;1,0;2,0", "0,0;1,0;2,0;3,0", "0,0;0,1;1,1", "0,0;1,0;0,1;1,1" };

    public bool[,] map = new bool[size, size];
    public FigureGroup figure_group_left;
    public FigureGroup figure_group_bottom;
    public FigureGroup figure_group_right;
    // How many figures of the current three are used.
    public int count_figure_candidate;
    public ColorNode currentColorMap;

    private static GeneratorMap instance;

    public static GeneratorMap GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // Three used figures, or Retry setting the count, deal a new set.
        if (count_figure_candidate == 3)
        {
            GenerateFigureInGame();
        }
    }

    private FigureGroup[] Groups()
    {
        return new[] { figure_group_left, figure_group_bottom, figure_group_right };
    }

    public void ClearMap()
    {
        map = new bool[size, size];
    }

    public void ClearAllFigure()
    {
        foreach (FigureGroup group in Groups())
        {
            group.ClearFigure();
        }
        count_figure_candidate = 0;
    }

    public void GenerateFigureInGame()
    {
        foreach (FigureGroup group in Groups())
        {
            // Each group draws on its own, so shapes can repeat within one set.
            group.figure = ParseFigure(shapes[Random.Range(0, shapes.Length)]);
        }
        count_figure_candidate = 0;
        SaveGame();
        CheckGameOver();
    }

    private bool IsFree(int _x, int _y)
    {
        // Bounds are tested first, so an off-board cell gives false instead of throwing.
        return _x >= 0 && _y >= 0 && _x < size && _y < size && !map[_x, _y];
    }

    private bool Fits(List<FigurePos> _figure, int _x, int _y)
    {
        return _figure.All(p => IsFree(_x + p.x, _y + p.y));
    }

    public void DropFigure(FigureGroup _group, int _x, int _y)
    {
        List<FigurePos> figure = _group.figure;
        // A null figure is a used group; a figure that does not fit changes nothing.
        if (figure == null || !Fits(figure, _x, _y))
        {
            return;
        }
        foreach (FigurePos p in figure)
        {
            map[_x + p.x, _y + p.y] = true;
        }
        _group.ClearFigure();
        count_figure_candidate++;

        Core core = Core.GetInstance();
        // Cells are counted before clearing: three cells completing a row and a column score 3 +
        // 10 * 2 = 23.
        core.score += figure.Count + 10 * ClearLines();
        if (core.score > core.best_score)
        {
            core.best_score = core.score;
        }
        core.UpdateGameScoreGUI();
        SaveGame();
        CheckGameOver();
    }

    // Full rows and columns are found first, then cleared together.
    private int ClearLines()
    {
        var all = Enumerable.Range(0, size);
        // ToList evaluates both queries now; left deferred, they would be read after clearing
        // began.
        var rows = all.Where(y => all.All(x => map[x, y])).ToList();
        var columns = all.Where(x => all.All(y => map[x, y])).ToList();
        foreach (int i in all)
        {
            rows.ForEach(y => map[i, y] = false);
            columns.ForEach(x => map[x, i] = false);
        }
        return rows.Count + columns.Count;
    }

    private void CheckGameOver()
    {
        var figures = Groups().Where(g => g.figure != null).Select(g => g.figure).ToList();
        var cells = Enumerable.Range(0, size * size);
        // No check once all three are used. Anchor i is cell (i % 10, i / 10), so 37 is (7, 3).
        if (figures.Count > 0 && !figures.Any(f => cells.Any(i => Fits(f, i % size, i / size))))
        {
            Core.GetInstance().GameOver();
        }
    }

    public void RotateFigure(FigureGroup _group)
    {
        Core core = Core.GetInstance();
        if (_group.figure == null)
        {
            return;
        }
        if (core.rotation_cnt <= 0)
        {
            core.MissingRotations();
            return;
        }
        // 9999 and more is unlimited.
        if (core.rotation_cnt < 9999)
        {
            core.rotation_cnt--;
        }
        // A quarter turn clockwise, kept at the top-left corner.
        int bottom = _group.figure.Max(p => p.y);
        // (x, y) becomes (bottom - y, x): (0,0),(1,0) turns into (0,0),(0,1); bottom is the
        // largest y, so nothing goes negative.
        _group.figure = _group.figure.Select(p => new FigurePos(bottom - p.y, p.x)).ToList();
        core.UpdateRotationGUI();
        SaveGame();
    }

    private void SaveGame()
    {
        SaveManager.GetInstance().SM_setMapReserv(false);
        SaveManager.GetInstance().SM_setFigureReserv(false);
    }

    public string MapToString()
    {
        // Character y * 10 + x holds cell (x, y), so character 12 is (2, 1).
        return string.Concat(Enumerable.Range(0, size * size).Select(i => map[i % size, i / size] ? '1' : '0'));
    }

    public void GenerateReservMap(string _map)
    {
        for (int i = 0; i < size * size; i++)
        {
            // Fewer than 100 characters throws; any character but '1' reads as empty.
            map[i % size, i / size] = _map[i] == '1';
        }
    }

    // Figures are "x,y" cells joined by ';', the three groups joined by '|', a used one empty.
    public string FiguresToString()
    {
        return string.Join("|", Groups().Select(g => g.figure == null ? "" : string.Join(";", g.figure.Select(p => p.x + "," + p.y))));
    }

    public void GenerateReservFigure(string _figures)
    {
        string[] figures = _figures.Split('|');
        FigureGroup[] groups = Groups();
        for (int i = 0; i < groups.Length; i++)
        {
            groups[i].figure = ParseFigure(figures[i]);
        }
        // Three used groups give 3, so Update deals a new set next frame.
        count_figure_candidate = groups.Count(g => g.figure == null);
    }

    private static List<FigurePos> ParseFigure(string _cells)
    {
        if (_cells == "")
        {
            return null;
        }
        return _cells.Split(';').Select(c => c.Split(',')).Select(c => new FigurePos(int.Parse(c[0]), int.Parse(c[1]))).ToList();
    }
}
