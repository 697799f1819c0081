/*
 * Holds a two-dimensional grid of cells, each with a Landscape, plus a running count of cells per
 * Landscape value. Every edit goes through ModifyGE_NoCheck, which keeps the counts in step with
 * the grid. ModifyGE first asks CanAddGE, which subclasses may override to add rules beyond the
 * bounds check.
 */
using System;
using System.Drawing;

namespace Belmebex.Map.MapStructures.GES
{
    [Serializable()]
    public abstract class Base
    {
		protected GridElement[,] _ges;
        protected int[] _countGES;
        protected int _gesMaxX;
        protected int _gesMaxY;

        internal Base(GridElement[,] ges)
        {
            // GetUpperBound gives the last valid index, so a 10 by 8 grid stores 9 and 7.
            _ges = ges; _gesMaxX = _ges.GetUpperBound(0); _gesMaxY = _ges.GetUpperBound(1);
            _countGES = new int[Enum.GetValues(typeof(Landscape)).Length];
            // Counts start as if every cell were Water, whatever the passed grid holds.
            _countGES[(int)Landscape.Water] = (_gesMaxX + 1) * (_gesMaxY + 1);
        }

        public GridElement[,] GES { get { return _ges; } }
        public int[] CountGES { get { return _countGES; } }
        public int GESMaxX { get { return _gesMaxX; } }
        public int GESMaxY { get { return _gesMaxY; } }

        protected virtual bool ModifyGE(Point ptGridElement, Landscape landscape)
        {
            if (this.CanAddGE(ptGridElement, landscape))
            {
                ModifyGE_NoCheck(ptGridElement, landscape);
                return true;
            }
            return false;
        }

        protected virtual bool CanAddGE(Point ptGridElement, Landscape landscape)
        {
            return IsGEWithinBounds(ptGridElement);
		}

        protected bool IsGEWithinBounds(Point ptGridElement)
        {
            int x = ptGridElement.X;
            int y = ptGridElement.Y;
            if (x < 0) return false;
			if (x > _gesMaxX) return false;
			if (y < 0) return false;
			if (y > _gesMaxY) return false;
			return true;
        }

        /// <summary>
        /// Returns the cell's previous landscape. The caller must already have checked the bounds.
        /// </summary>
        protected Landscape ModifyGE_NoCheck(Point ptGridElement, Landscape landscape1)
        {
            int x = ptGridElement.X;
            int y = ptGridElement.Y;

			Landscape landscape2 = _ges[x, y]._landscape;
            _ges[x, y]._landscape = landscape1;
            _countGES[(int)landscape2]--;
            _countGES[(int)landscape1]++;
			return landscape2;
        }

        internal virtual Point[] GetGEsOfType(Landscape landscape)
        {
            int count = 0;
            // The array is sized from the running count, so the count must match the grid, or the
            // fill below overruns or leaves default points at the end.
            Point[] ptGridElements = new Point[_countGES[(int)landscape]];
            // Points come out ordered by x first, then by y.
            for (int i = 0; i <= _gesMaxX; i++)
                for (int j = 0; j <= _gesMaxY; j++)
                    if (_ges[i, j]._landscape == landscape)
                    {
                        ptGridElements[count] = new Point(i, j);
                        count++;
                    }

			return ptGridElements;
        }
    }
}
