/*
 * Draws a bitmap centred on a map point while rotating and scaling it toward target values over
 * time, with a subclass that adds a completion sound. The constructor turns the speeds into signed
 * per-second rates and computes a square area to repaint. UpdateData advances rotation and scale
 * by elapsed time and clamps them at their targets, and Render applies them through a temporary
 * graphics transform. Repair completes only after Render has played its sound, so it needs extra
 * frames after the motion ends.
 */
namespace Belmebex.GameRenderer.Animation.Atomic
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using Belmebex.GlobalUtil;
    using Belmebex.MapRenderer;

    public class Image_Rotate : Base
    {
        private Bitmap _image;
        private Point _pMap_Image;
        private float _rotation_Start;
        private float _rotation_End;
        /// <summary>
        /// The current rotation in degrees, moving from _rotation_Start toward _rotation_End.
        /// </summary>
        private float _rotation;
        private float _degrees_Rotation_PerSec;
        private float _scale_Start;
        private float _scale_End;
        private float _scale;
        private float _delta_Scale_PerSec;
        private RectangleF _bounds_Image_Orig;
        /// <summary>
        /// A square of side max(width, height) times the larger scale, centred on the image point.
        /// Every invalidation and the frame-0 bitmap update use it.
        /// </summary>
        protected Rectangle _bounds_Complete;

        public Image_Rotate(GameRendererSkins gameRendererSkins, Bitmap image, Point pMap_Image, float rotation_Start, float rotation_End, float degrees_Rotation_PerSec, 
                            float scale_Start, float scale_End, float delta_Scale_PerSec, float animationSpeed)
            : base(gameRendererSkins)
        {
            GraphicsUnit graphicsUnit;

            this._image = image;
            this._pMap_Image = pMap_Image;

            this._rotation_Start = rotation_Start;
            this._rotation_End = rotation_End;
            this._rotation = this._rotation_Start;

            this._degrees_Rotation_PerSec = degrees_Rotation_PerSec;
            // Rotation speed is scaled by the animation speed and negated when rotating toward a
            // smaller angle, so UpdateData can always add it.
            this._degrees_Rotation_PerSec *= animationSpeed;

            if (this._rotation_End < this._rotation_Start)
            { this._degrees_Rotation_PerSec *= -1; }

            this._scale_Start = scale_Start;
            this._scale_End = scale_End;
            this._scale = this._scale_Start;
        
            // With no rotation span, the scale uses its own speed. Otherwise the scale rate is
            // chosen so scale and rotation finish together. For example, 90 degrees at 180 degrees
            // per second takes 0.5 s, and scaling from 1 to 2 then needs 2 per second.
            if (Math.Abs(this._rotation_End - this._rotation_Start) < float.Epsilon)
            {
                this._delta_Scale_PerSec = delta_Scale_PerSec;
                this._delta_Scale_PerSec *= animationSpeed;

                if (this._scale_End < this._scale_Start)
                { this._delta_Scale_PerSec *= -1; }
            }
            else
            {
                float secondsTotal;
                secondsTotal = (float)Math.Abs((this._rotation_End - this._rotation_Start) / this._degrees_Rotation_PerSec);
                this._delta_Scale_PerSec = (this._scale_End - this._scale_Start) / secondsTotal;
            }

            graphicsUnit = GraphicsUnit.Pixel;

            this._bounds_Complete = UtilGraphics.RectangleFToRectangle(this._image.GetBounds(ref graphicsUnit));
            float scaleMax;
            scaleMax = (this._scale_End > this._scale_Start) ? this._scale_End : this._scale_Start;
            int d1;
            d1 = (this._bounds_Complete.Width > this._bounds_Complete.Height) ? this._bounds_Complete.Width : this._bounds_Complete.Height;
            d1 = (int)Math.Round(d1 * scaleMax);
            this._bounds_Complete = new Rectangle(this._pMap_Image.X - (d1 / 2), this._pMap_Image.Y - (d1 / 2), d1, d1);

            // The image bounds are shifted by half their size so the image is centred on the
            // origin, which makes rotation and scaling pivot around its centre.
            this._bounds_Image_Orig = this._image.GetBounds(ref graphicsUnit);
            this._bounds_Image_Orig = UtilGraphics.TranslateRectangle(this._bounds_Image_Orig, new PointF(-this._bounds_Image_Orig.Width / 2, -this._bounds_Image_Orig.Height / 2));
        }

        /// <summary>
        /// Stores the next rotation and scale and queues a repaint of the full area.
        /// </summary>
        private void UpdatePositions(float rotation_Next, float scale_Next)
        {
            this._rotation = rotation_Next;
            this._scale = scale_Next;
            this.GameRendererSkins.InvalidateMap(this._bounds_Complete);  // Includes Rotation/Scale Next
        }

        internal override void Render(RenderMapStageType renderMapStageType, System.Drawing.Graphics g)
        {
            GraphicsUnit graphicsUnit;
            Matrix matrix_Old, matrix_New;

            if (renderMapStageType != RenderMapStageType.MapExtras_BeforeVisitedCache) { return; }

            graphicsUnit = GraphicsUnit.Pixel;
            matrix_Old = g.Transform;
            matrix_New = new Matrix();

            // With Append order, points are rotated first, then scaled, then moved to the map
            // point, and finally passed through the existing transform.
            matrix_New.Rotate(this._rotation, MatrixOrder.Append);
            matrix_New.Scale(this._scale, this._scale, MatrixOrder.Append);
            matrix_New.Translate(this._pMap_Image.X, this._pMap_Image.Y, MatrixOrder.Append);
            matrix_New.Multiply(matrix_Old, MatrixOrder.Append);

            g.Transform = matrix_New;
            g.DrawImage(this._image, this._bounds_Image_Orig, this._image.GetBounds(ref graphicsUnit), graphicsUnit);
            // The caller's transform is restored so later drawing is not rotated or scaled.
            g.Transform = matrix_Old;
        }

        /// <summary>
        /// Frame 0 only refreshes the cached map bitmap for the animation area and queues a
        /// repaint, without moving the image.
        /// </summary>
        internal override void UpdateData(int msecDelta, int frameCount)
        {
            if (frameCount == 0)
            {
                RenderMapObjectsType rmot;
                rmot = RenderMapObjectsType.MapExtras | RenderMapObjectsType.Territories;
                if (this.GameRendererSkins.ShowTerrPlayerImages)
                { rmot |= RenderMapObjectsType.TerritoriesPlayerImages; }
                // Territory player images are included in the bitmap refresh only when they are
                // shown.
                this.GameRendererSkins.UpdateBitMap(this._bounds_Complete, rmot);
                this.GameRendererSkins.InvalidateMap(this._bounds_Complete);
                return;
            }

            // Completion is reported only once both rotation and scale sit at their targets.
            if (Math.Abs(this._rotation - this._rotation_End) < double.Epsilon
                && Math.Abs(this._scale - this._scale_End) < double.Epsilon)
            { this.OnAnimationCompleted(); return; }

            float rotation_Next;
            float scale_Next;

            rotation_Next = this._rotation;
            if (Math.Abs(this._rotation - this._rotation_End) > double.Epsilon)
            {
                float degrees;
                // The step is proportional to the elapsed time. For example, 120 degrees per
                // second over 50 ms gives 6 degrees.
                degrees = this._degrees_Rotation_PerSec * (msecDelta / 1000.0f);
                rotation_Next += degrees;

                // Clamping to the end value lets the exact-equality checks above eventually
                // succeed.
                if (this._rotation_End >= this._rotation_Start && rotation_Next > this._rotation_End)
                { rotation_Next = this._rotation_End; }
                if (this._rotation_End < this._rotation_Start && rotation_Next < this._rotation_End)
                { rotation_Next = this._rotation_End; }
            }

            scale_Next = this._scale;

            if (Math.Abs(this._scale - this._scale_End) > double.Epsilon)
            {
                float scale;
                scale = this._delta_Scale_PerSec * (msecDelta / 1000.0f);
                scale_Next += scale;
                if (this._scale_End >= this._scale_Start && scale_Next > this._scale_End)
                { scale_Next = this._scale_End; }
                if (this._scale_End < this._scale_Start && scale_Next < this._scale_End)
                { scale_Next = this._scale_End; }
            }

            this.UpdatePositions(rotation_Next, scale_Next);
        }

        public override void Dispose()
        {
            base.Dispose();
            // Clears the bitmap-update region set on frame 0, then repaints the area the image
            // occupied.
            this.GameRendererSkins.UpdateBitMap(System.Drawing.Rectangle.Empty, RenderMapObjectsType.None);
            this.GameRendererSkins.InvalidateMap(this._bounds_Complete);
        }
    }

    public class Repair : Image_Rotate
    {
        /// <summary>
        /// Tracks the completion sound: not requested, waiting to be played in Render, or already
        /// played.
        /// </summary>
        private enum SoundType { DontPlay, Play, HasPlayed }

        private SoundType _soundType;
        private Belmebex.Sound.Player _soundPlayer = Belmebex.Sound.Player.GetInstance();

        /// <summary>
        /// Rotates the repair image from 0 to -90 degrees at 120 degrees per second, times the
        /// animation speed, at a constant scale of 1. At speed 1 this takes 0.75 s.
        /// </summary>
        public Repair(GameRendererSkins gameRendererSkins, Point pMap_Image, float animationSpeed)
            : base(gameRendererSkins, (Bitmap)Belmebex.Resources.UtilResource.GetInstance().GetImage("images/belmebex/repair/1.png"),
                   pMap_Image, 0.0f, -90.0f, 120.0f, 1.0f, 1.0f, 1.0f, animationSpeed)
        {
        }

        internal override void Render(RenderMapStageType renderMapStageType, System.Drawing.Graphics g)
        {
            if (renderMapStageType != RenderMapStageType.MapExtras_BeforeVisitedCache) { return; }

            base.Render(renderMapStageType, g);

            // The sound is played from Render, after the image is drawn, and the state moves to
            // HasPlayed so it plays once.
            switch (this._soundType)
            {
                case SoundType.Play:
                    this._soundType = SoundType.HasPlayed;
                    this._soundPlayer.PlaySound(Sound.SoundType.RepairComplete, false);
                    break;

                case SoundType.DontPlay:
                case SoundType.HasPlayed:
                    // Do Nothing
                    break;

                default:
                    return;
            }
        }

        /// <summary>
        /// The first completion only requests the sound and forces a repaint so that Render plays
        /// it. The base completion runs only once the state is HasPlayed.
        /// </summary>
        protected override void OnAnimationCompleted()
        {
            switch (this._soundType)
            {
                case SoundType.DontPlay:
                    this._soundType = SoundType.Play;
                    this.GameRendererSkins.InvalidateMap(this._bounds_Complete);
                    break;

                case SoundType.Play:
                    //  Wait until Sound Is Played To Call Base
                    this.GameRendererSkins.InvalidateMap(this._bounds_Complete);
                    break;

                case SoundType.HasPlayed:
                    base.OnAnimationCompleted();
                    break;

                default:
                    return;
            }
        }
    }
}
