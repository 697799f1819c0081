/*
 * Smooths a polyline by repeated passes. Each pass replaces the points with the point
 * UtilGraphics.GetPointBetweenPoints gives for every consecutive pair, keeps the original first
 * and last points, and drops new points closer than minDistancePixels to the last kept one. The
 * input and output lists are static and reused, so calls must not overlap.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Belmebex.GlobalUtil {
  public class UtilOpenCurve {
    static private List<Point> _pointsIn = new List<Point>();
    static private FastArrayList_Point _pointsOut;
    static private Rectangle _pixelBoundsMap;
    
    
    /// <summary>
    /// The first input point is read without a check, so an empty input throws. With 5 input points
    /// the pairs run over i = 0..3, or over i = 1..2 when the first and last segments are skipped.
    /// </summary>
    private static void FlattenOpenCurve(bool skipFirstLastLijnstuk, int minDistancePixels) {
      _pointsOut.Add(_pointsIn[0]);

      Point lastPointOut = _pointsOut[0];

      int indexStart = 0;

      if (skipFirstLastLijnstuk) {
        indexStart++;
      }

      int indexEnd = _pointsIn.Count - 2;

      if (skipFirstLastLijnstuk) {
        indexEnd--;
      }

      for (int i = indexStart; i <= indexEnd; i++) {
        Point newPointOut = UtilGraphics.GetPointBetweenPoints(_pointsIn[i], _pointsIn[i + 1]);
        
        if (UtilGraphics.CalcDistance(lastPointOut, newPointOut) >= minDistancePixels) {
          _pointsOut.Add(newPointOut);

          lastPointOut = newPointOut;
        }
      }

      _pointsOut.Add(_pointsIn[_pointsIn.Count - 1]);
    }
    
    
    public static FastArrayList_Point FlattenOpenCurve(FastArrayList_Point pointsIn, int countFlattenings, Rectangle pixelBoundsMap, float minLengthSegments, bool isClosed, int minDistancePixels) {
      _pixelBoundsMap = pixelBoundsMap;

      _pointsIn.Clear();
      _pointsOut = new FastArrayList_Point(8, -1, -1, true);
      _pointsOut.Add(pointsIn);

      // Fixes the original length that the stopping rule is measured against.
      double totalLength = _pointsOut.CalcLengthSegments();

      for (int i = 0; i < countFlattenings; i++) {
        // With a total length of 200 and minLengthSegments 0.9, passes stop once
        // CalcLengthSegments drops below 180.
        if (_pointsOut.CalcLengthSegments() < (totalLength * minLengthSegments)) {
          break;
        }

        _pointsIn.Clear();
        _pointsIn.AddRange(_pointsOut.ToArray(false));

        _pointsOut.Clear();

        bool skipFirstLastLijnstuk = false;

        if (!isClosed) {
          // Open curves skip their end segments on odd passes only, so the ends still shrink, but
          // less.
          skipFirstLastLijnstuk = (i % 2) != 0;
        }

        FlattenOpenCurve(skipFirstLastLijnstuk, minDistancePixels);
      }

      // A closed curve is closed again by adding the first point when the ends differ.
      if (isClosed && (_pointsOut[0] != _pointsOut[_pointsOut.Count - 1])) {
        _pointsOut.Add(_pointsOut[0]);
      }

      return _pointsOut;
    }


  }

}
