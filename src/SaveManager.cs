using UnityEngine;

public class SaveManager
{
    private static SaveManager instance = new SaveManager();

    public static SaveManager GetInstance()
    {
        return instance;
    }

    public int SM_getBestScore()
    {
        return PlayerPrefs.GetInt("best_score", 0);
    }

    public void SM_setBestScore(int _score)
    {
        PlayerPrefs.SetInt("best_score", _score);
    }

    // A first start gives a few rotations, so a figure can be turned before any purchase.
    public int SM_getRotations()
    {
        return PlayerPrefs.GetInt("rotations", 3);
    }

    public void SM_setRotations(int _rotations)
    {
        PlayerPrefs.SetInt("rotations", _rotations);
    }

    // "0" means no saved game.
    public string SM_getMapReserv()
    {
        return PlayerPrefs.GetString("map_reserv", "0");
    }

    public string SM_getFigureReserv()
    {
        return PlayerPrefs.GetString("figure_reserv", "0");
    }

    public int SM_getReservScore()
    {
        return PlayerPrefs.GetInt("reserv_score", 0);
    }

    // _clear drops the saved game; otherwise the running one is saved from GeneratorMap.
    public void SM_setMapReserv(bool _clear)
    {
        PlayerPrefs.SetString("map_reserv", _clear ? "0" : GeneratorMap.GetInstance().MapToString());
        PlayerPrefs.SetInt("reserv_score", _clear ? 0 : Core.GetInstance().score);
    }

    public void SM_setFigureReserv(bool _clear)
    {
        PlayerPrefs.SetString("figure_reserv", _clear ? "0" : GeneratorMap.GetInstance().FiguresToString());
    }
}
