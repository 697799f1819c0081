/*
 * Places a map image object at a pixel centre, with an image type, a location, a radius and a
 * table of distances indexed by LocationType. Setting PixelCenter or ImageType calls Invalidate,
 * while the public fields GECenter, Location, Radius and the distance table can be changed without
 * it. The bounds are a box of the largest map image size centred on PixelCenter.
 */
namespace Belmebex.Map.RectangleImage
{
    using Belmebex.GlobalUtil;
    using System;
    using System.Drawing;

    [Serializable]
    public class Base : MapObject
    {
        // Fields
        public Point GECenter;
        private Point _pixelCenter;
        private ImageType _imageType;
        public LocationType Location;
        public int Radius;
        public int[] Direction_GEDistanceToTerr;

        // Methods
        internal Base(int _index, MapObjectContainer _mapObjectContainer) : base(_index, _mapObjectContainer)
        {
            ModuleSupport.ModuleInitializer.Initialize();
            this.Location = LocationType.None;
            this.ImageType = Belmebex.Map.RectangleImage.ImageType.None;
            // One slot for each declared LocationType value, each starting at int.MaxValue so that
            // any real distance compares smaller.
            this.Direction_GEDistanceToTerr = new int[Enum.GetValues(typeof(LocationType)).Length];
            for (int i = 0; i < this.Direction_GEDistanceToTerr.Length; i++)
            {
                this.Direction_GEDistanceToTerr[i] = 0x7fffffff;
            }
        }

        protected override System.Drawing.Rectangle CalculateBounds()
        {
            Point pixelCenter = this.PixelCenter;
            System.Drawing.Size sizeMaxImagesMap = UtilConstants.SizeMax_Images_Map;
            // Centres the maximum image size on the pixel centre. For example, with a 64x48
            // maximum and centre (100,100), the rectangle is (68,76,64,48).
            int x = pixelCenter.X - (sizeMaxImagesMap.Width / 2);
            int y = this.PixelCenter.Y;
            sizeMaxImagesMap = UtilConstants.SizeMax_Images_Map;
            int top = y - (sizeMaxImagesMap.Height / 2);
            sizeMaxImagesMap = UtilConstants.SizeMax_Images_Map;
            int width = sizeMaxImagesMap.Width;
            sizeMaxImagesMap = UtilConstants.SizeMax_Images_Map;
            return new System.Drawing.Rectangle(x, top, width, sizeMaxImagesMap.Height);
        }

        // Properties
        public Point PixelCenter
        {
            get => 
                this._pixelCenter;
            set
            {
                this._pixelCenter = value;
                // Drops derived state, such as the bounds computed from the old centre.
                this.Invalidate();
            }
        }

        public ImageType ImageType
        {
            get => 
                this._imageType;
            set
            {
                this._imageType = value;
                this.Invalidate();
            }
        }
    }
}
