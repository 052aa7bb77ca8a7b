/*
 * Maps each GameColor to the matching Unity colour; any other value gives transparent black, and
 * Ship compares these colours with FillBar colours to mark the selected bar.
 */
using UnityEngine;

public static class GameColorExtensions
{
    public static Color GetRGB(this GameColor color)
    {
        switch (color)
        {
            case GameColor.Red:
                return Color.red;
            case GameColor.Green:
                return Color.green;
            case GameColor.Blue:
                return Color.blue;
            default:
            {
                return Color.clear;
            }
        }
    }
}
