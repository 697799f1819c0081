using System;
using System.Collections;
using System.Drawing;

namespace Belmebex.GlobalUtil
{
    /// <summary>
    /// Inside this namespace this delegate takes precedence over System.EventHandler. Its payload
    /// is an untyped Hashtable, so sender and receiver must agree on the keys.
    /// </summary>
    public delegate void EventHandler(object sender, Hashtable data);
    public delegate void EventHandlerGUI(object sender, Hashtable data);
    /// <summary>
    /// Handlers must assign fr before returning, because it is an out parameter.
    /// </summary>
    public delegate void EventHandlerFunctionResult(object sender, Hashtable data, out FunctionResult fr);
    /// <summary>
    /// Indicates a method used to create Bitmap pixels of a given bitmap array values. Used for testing purposes.
    /// </summary>
    public enum CreateBitmapPixelsType { Random, Controlled,ControlledRandom };
    /// <summary>
    /// The alias names share their underlying values. A switch may list only one name for each
    /// value, and Enum.ToString can show either name.
    /// </summary>
    public enum EnvironmentType { Unknown, Belmebex, MapEditor, None = Unknown, Client = Belmebex, Game = Belmebex, Editor = MapEditor };
    public enum LongitudeType { West,East};
    public enum LatitudeType {North, South};
    /// <summary>
    /// The alias pairs share values here too, so Addition == Added, Update == Modified and Removal
    /// == Removed.
    /// </summary>
    public enum ModificationType { Added, Modified, Removed, Addition = Added, Update = Modified, Removal = Removed }; 
    public enum RectangleCornerType { LeftTop, RightTop, LeftBottom, RightBottom, CenterBottom }
    /// <summary>
    /// This indicates the result status of an update operation. 
    /// </summary>
    public enum UpdateStatusType { NoUpdateAction, UpdateFailed, UpdateSuccessfull };
    public interface IIndex
    {
        int Index { get;  }
    }
    public interface IReUsable
    {
        /// <summary>
        /// Perform reuse tasks. (before being used. Initalize stuff)
        /// </summary>
        void ReUse();
    }
    public interface ICacheable
    {
        /// <summary>
        /// Use this method to initialize when an object is taken from the cache.
        /// </summary>
        void OnGetFromCache();
        /// <summary>
        /// This changes the HasDataChanged property to false. 
        /// ImagesForDisplayFromBackground only has to be redrawn when this is flag is false.
        /// </summary>
        void ReturnToCache();
        /// <summary>
        /// This is called when the object is returned to the cache. Cleanup code should be placed here.
        /// </summary>
        void OnReturnToCache();
    }  
    public interface IFontScaling
    {
        void ScaleFont(float ratio);
    }
}
