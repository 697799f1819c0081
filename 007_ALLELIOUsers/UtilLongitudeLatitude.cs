/*
 * Converts between signed integer degrees and a magnitude plus hemisphere. Longitude maps West to
 * negative and East to positive. Latitude maps North to negative and South to positive.
 */
namespace Belmebex.GlobalUtil {
  public class UtilLongitudeLatitude {
    static public readonly int LongitudeMin = -180;
    static public readonly int LongitudeMax =  180;
    static public readonly int LatitudeMin  =  -90;
    static public readonly int LatitudeMax  =   90;


    /// <summary>
    /// 30 West gives -30 and 30 East gives 30; any other enum value gives 0.
    /// </summary>
    public static int ConvertLongitude(int degrees, LongitudeType longitudeType) {
      switch (longitudeType) {
        case LongitudeType.West:
          return (-(degrees));

        case LongitudeType.East:
          return (degrees);
      }

      return (0);
    }


    /// <summary>
    /// Zero counts as East: 0 gives 0 East, while -45 gives 45 West.
    /// </summary>
    public static void ConvertLongitude(int degreesIn, out int degreesOut, out LongitudeType longitudeType) {
      if (degreesIn < 0) {
        degreesOut = -degreesIn;
        longitudeType = LongitudeType.West;
      }
      else {
        degreesOut = degreesIn;
        longitudeType = LongitudeType.East;
      }
    }


    /// <summary>
    /// North is negative here, so 45 North gives -45 and 45 South gives 45.
    /// </summary>
    public static int ConvertLatitude(int degrees, LatitudeType latitudeType) {
      switch (latitudeType) {
        case LatitudeType.North:
          return (-(degrees));

        case LatitudeType.South:
          return (degrees);
      }

      return (0);
    }


    /// <summary>
    /// Zero counts as South.
    /// </summary>
    public static void ConvertLatitude(int degreesIn, out int degreesOut, out LatitudeType latitudeType) {
      if (degreesIn < 0) {
        degreesOut = -degreesIn;
        latitudeType = LatitudeType.North;
      }
      else {
        degreesOut = degreesIn;
        latitudeType = LatitudeType.South;
      }
    }


  }
}
