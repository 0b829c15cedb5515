/*
 * Holds a pair of integer x and y values whose text form is the two numbers separated by a space.
 */
using DG.Tweening;
using UnityEngine;

namespace LevelParting
{
    public class Point
    {
        public int x;
        public int y;
        public Point (int _x, int _y)
        {
            x = _x;
            y = _y;
        }
        public override string ToString()
        {
            return x + " " + y;
        }
    }
}
