using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Belmebex.GlobalUtil
{
	public class UtilGraphics
	{
		private static Pen _penWidenGraphicsPath;
		private static Random _random;

		static UtilGraphics()
		{
			_random = UtilRandom.GetInstance().Random;
		}

		private UtilGraphics()
		{
		}

		public static Bitmap CreateImageFromBrush(int width,int height,Brush brush)
		{
			Bitmap img=new Bitmap(width,height);
			UtilGraphics.ModifyImage(img,brush);
			return img;
		}

		/// <summary>
		/// percentagePixels is the share of foreground pixels, from 0 to 100. Pixels are visited
		/// column by column, and the background colour is made transparent at the end, so only
		/// foreground pixels stay visible.
		/// </summary>
		public static Bitmap CreateBitmapPixels(int width,int height,Color bgColor,Color fgColor,int percentagePixels,CreateBitmapPixelsType type)
		{
			Bitmap img=new Bitmap(width,height);
			const float granularity=100F;
			float rate=granularity/percentagePixels;
			int count=0;
			float next=rate;
			switch(type)
			{
				case CreateBitmapPixelsType.Random:
					for(int i=0;i<width;i++)
					{
						for(int j=0;j<height;j++)
						{
							if(_random.Next(0,(int)granularity)<percentagePixels)
								img.SetPixel(i,j,fgColor);
							else
								img.SetPixel(i,j,bgColor);
						}
					}
					break;
				case CreateBitmapPixelsType.Controlled:
					for(int i=0;i<width;i++)
					{
						for(int j=0;j<height;j++)
						{
							count++;
							// next is a float checked against the 1-based pixel count. At 25%,
							// rate is 4 and pixels 4, 8, 12 and so on become foreground. At 30%,
							// about every 3.33rd pixel does.
							if(count==(int)next)
							{
								next+=rate;
								img.SetPixel(i,j,fgColor);
							}
							else
								img.SetPixel(i,j,bgColor);
						}
					}
					break;
				case CreateBitmapPixelsType.ControlledRandom:
					//Dit geeft hetzelfde aantal randoms "leningen" als controlled (in tegenstelling tot random)
					//met als extra voordeel dat het aantal pixels wat niet in de buurt van een fg pixel ligt (vertical of
					//horizontal) kleiner is dan bij alleen controlled
					bool neighbourHadFG=false;
					for(int i=0;i<width;i++)
					{
						for(int j=0;j<height;j++)
						{
							count++;
							if(count==(int)next)
							{
								next+=rate;
								// The flag refers to the previous pixel in scan order and carries
								// over into the next column. A random foreground pixel forces the
								// next pixel to background, even when that pixel was scheduled.
								if(neighbourHadFG)
									img.SetPixel(i,j,bgColor);
								else
									img.SetPixel(i,j,fgColor);
								neighbourHadFG=false;
							}
							else if(neighbourHadFG)
								img.SetPixel(i,j,bgColor);
							else if(_random.Next(0,(int)granularity)<percentagePixels)
							{
								img.SetPixel(i,j,fgColor);
								neighbourHadFG=true;
							}
							else
								img.SetPixel(i,j,bgColor);
						}
					}
					break;
			}
			img.MakeTransparent(bgColor);
			return img;
		}

		/// <summary>
		/// With clone false, the passed image is painted and returned. The fill covers the whole
		/// image, so an opaque colour yields a solid image.
		/// </summary>
		public static Image ModifyImage(Image image,Color colorModification,bool clone)
		{
			if(clone==true)
			{
				Image imageOld=image;
				image=new Bitmap(imageOld);
			}
			ModifyImage(image,new SolidBrush(colorModification));
			return image;
		}

		/// <summary>
		/// Fills the whole image with the brush. Graphics.FromImage throws for indexed pixel
		/// formats.
		/// </summary>
		public static void ModifyImage(Image image,Brush brush)
		{
			Graphics g=Graphics.FromImage(image);
			g.SmoothingMode=SmoothingMode.AntiAlias;
			g.PixelOffsetMode=PixelOffsetMode.HighQuality;
			g.FillRectangle(brush,new Rectangle(0,0,image.Width,image.Height));
		}

		/// <summary>
		/// When countFills is 1 or less, the same instance comes back, not a copy. Otherwise a copy
		/// receives countFills-1 extra fills of the input tiled at random offsets, so transparent
		/// gaps fill up.
		/// </summary>
		public static Image CreateDenseImage(Image input,int countFills)
		{
			if(countFills<=1)
				return input;

			if(countFills>1)
			{
				Bitmap image=new Bitmap(input);
				Graphics g=Graphics.FromImage(image);
				TextureBrush brush=new TextureBrush(input);
				for(int i=1;i<countFills;i++)
				{
					//Oppassen!: dit gaat snel in fouten: als 2 randoms dezelfde pattern voortbrengen -> verlies van density. Generator moet dus best wel standaard goed zijn.
					brush.ResetTransform();
					brush.TranslateTransform(_random.Next(0,input.Width),_random.Next(0,input.Height));
					g.FillRectangle(brush,g.ClipBounds);
				}
				return image;
			}

			return null;
		}

		/// <summary>
		/// Matching is done on ToArgb, so a named colour and an unnamed colour with the same ARGB
		/// value both match, which Color.Equals would not do.
		/// </summary>
		public static void ModifyImage_ReplaceColor(Bitmap image,Color colorOld,Color colorNew)
		{
			int widthImage=image.Width;
			int heightImage=image.Height;
			for(int x=0;x<widthImage;x++)
			{
				for(int y=0;y<heightImage;y++)
				{
					if(image.GetPixel(x,y).ToArgb()==colorOld.ToArgb())
						image.SetPixel(x,y,colorNew);
				}
			}
		}

		public static ImageAttributes CreateImageAttributes(int transparency)
		{
			// Maps 0..255 to an alpha factor from 0 to 1, e.g. 128 gives about 0.502.
			return CreateImageAttributes(transparency/255f);
		}

		/// <summary>
		/// The identity matrix except row 3, column 3, which scales alpha: 0 is invisible and 1
		/// leaves it unchanged.
		/// </summary>
		public static ImageAttributes CreateImageAttributes(float transparency)
		{
			//Extreem snelheidsproces bij creation (in combinatie met transparency in drawing)...
			ColorMatrix matrix=new ColorMatrix(new float[][]{
																new float[] { 1, 0, 0, 0, 0},
																new float[] { 0, 1, 0, 0, 0},
																new float[] { 0, 0, 1, 0, 0},
																new float[] { 0, 0, 0, transparency, 0},
																new float[] { 0, 0, 0, 0, 1}});
			ImageAttributes imageAttributes=new ImageAttributes();
			imageAttributes.SetColorMatrix(matrix,ColorMatrixFlag.Default,ColorAdjustType.Bitmap);
			return imageAttributes;
		}

		public static ImageAttributes CreateImageAttributes_ColorTranslation(Color colorFrom,Color colorTo)
		{
			return CreateImageAttributes_ColorTranslation(colorFrom,colorTo,255);
		}

		/// <summary>
		/// The last row adds (to - from)/255 to every channel, so colorFrom maps exactly to colorTo
		/// and every other colour moves by the same amount, clamped. Example: red to blue turns
		/// white into cyan. Alpha becomes A*transparency + deltaA.
		/// </summary>
		public static ImageAttributes CreateImageAttributes_ColorTranslation(Color colorFrom,Color colorTo,int transparency)
		{
			float transparencyFl=transparency/255f;
			float deltaR=(colorTo.R-colorFrom.R)/255f;
			float deltaG=(colorTo.G-colorFrom.G)/255f;
			float deltaB=(colorTo.B-colorFrom.B)/255f;
			float deltaA=(colorTo.A-colorFrom.A)/255f;
			//Extreem snelheidsproces bij creation (in combinatie met transparency in drawing)...
			ColorMatrix matrix=new ColorMatrix(new float[][]{
																new float[] { 1, 0, 0, 0, 0},
																new float[] { 0, 1, 0, 0, 0},
																new float[] { 0, 0, 1, 0, 0},
																new float[] { 0, 0, 0, transparencyFl, 0},
																new float[] { deltaR, deltaG, deltaB, deltaA, 1}
															});
			ImageAttributes imageAttributes=new ImageAttributes();
			imageAttributes.SetColorMatrix(matrix,ColorMatrixFlag.Default,ColorAdjustType.Bitmap);
			return imageAttributes;
		}

		/// <summary>
		/// Returns bytes per pixel for the listed formats only; any other format returns
		/// int.MinValue.
		/// </summary>
		public static int GetCountBytes(PixelFormat pf)
		{
			switch(pf)
			{
				case PixelFormat.Format16bppArgb1555:
				case PixelFormat.Format16bppRgb555:
				case PixelFormat.Format16bppRgb565:
				case PixelFormat.Format16bppGrayScale:
					return 2;
				case PixelFormat.Format24bppRgb:
					return 3;
				case PixelFormat.Format32bppArgb:
				case PixelFormat.Format32bppPArgb:
				case PixelFormat.Format32bppRgb:
					return 4;
			}

			return int.MinValue;
		}

		/// <summary>
		/// The buffer is read as rows of exactly w*n bytes, which matches the locked data only when
		/// the stride equals w*n, as with 32-bit formats. The last byte of each pixel is the alpha
		/// byte in 32bpp ARGB. CalculateBounds needs at least one visible pixel.
		/// </summary>
		public static Rectangle CalcBoundsNonTransparentPixels(Bitmap img)
		{
			int w=img.Width;
			int h=img.Height;
			int n=UtilGraphics.GetCountBytes(img.PixelFormat);
			BitmapData d=img.LockBits(new Rectangle(0,0,w,h),ImageLockMode.ReadOnly,img.PixelFormat);
			int countBytes 	=	w*h*n;
			byte[] arr=new byte[countBytes];
			IntPtr ptr=d.Scan0;
			Marshal.Copy(ptr,arr,0,countBytes);
			FastArrayList_Point points=new FastArrayList_Point(5,-1,-1,false);
			int i=0;
			while(i<arr.Length)
			{
				int u=i/n;
				int y=u/w;
				int x=u-y*w;
				if(arr[i+(n-1)]!=0)
					points.Add(new Point(x,y));
				i+=n;
			}
			img.UnlockBits(d);
			return CalculateBounds((FastArrayList_Point_ReadOnly)points);
		}

		/// <summary>
		/// The rectangle is first clipped to the image. backup is reused when it is large enough
		/// and replaced otherwise. Rows are stored packed without stride padding: a 10x3 rectangle
		/// at 32bpp takes 120 bytes.
		/// </summary>
		public static void BackupBitmap(Bitmap img,Rectangle rectBitmap,ref byte[] backup)
		{
			rectBitmap=CorrectRectBitmap(img,rectBitmap);
			int byteCount=GetCountBytes(img.PixelFormat);
			int backupCountBytesReq=CalcCountBytesRequired_BackupBitmap(img,rectBitmap);
			if(backup==null || backupCountBytesReq>backup.Length)
				backup=new byte[backupCountBytesReq];
			BitmapData bmpData=img.LockBits(rectBitmap,ImageLockMode.ReadOnly,img.PixelFormat);
			IntPtr ptr=bmpData.Scan0;
			//Copy block of memory per line
			long ptrInteger=ptr.ToInt64();
			int backupIndex=0;
			for(int i=0;i<bmpData.Height;i++)
			{
				// Copying row by row is needed because the stride can exceed the rectangle's row
				// bytes.
				ptr=new IntPtr(ptrInteger+(long)bmpData.Stride*i);
				Marshal.Copy(ptr,backup,backupIndex,rectBitmap.Width*byteCount);
				backupIndex+=rectBitmap.Width*byteCount;
			}
			img.UnlockBits(bmpData);
		}

		/// <summary>
		/// Pass the same rectangle, image format and buffer that BackupBitmap used, because the
		/// packed layout depends on all three.
		/// </summary>
		public static void RestoreBitmap(Bitmap img,Rectangle rectBitmap,byte[] backup)
		{
			rectBitmap=CorrectRectBitmap(img,rectBitmap);
			int backupCountBytesReq=CalcCountBytesRequired_BackupBitmap(img,rectBitmap);
			int byteCount=GetCountBytes(img.PixelFormat);
			BitmapData bmpData=img.LockBits(rectBitmap,ImageLockMode.WriteOnly,img.PixelFormat);
			IntPtr ptr=bmpData.Scan0;
			//Copy block of memory per line
			long ptrInteger=ptr.ToInt64();
			int backupIndex=0;
			for(int i=0;i<bmpData.Height;i++)
			{
				ptr=new IntPtr(ptrInteger+(long)bmpData.Stride*i);
				Marshal.Copy(backup,backupIndex,ptr,rectBitmap.Width*byteCount);
				backupIndex+=rectBitmap.Width*byteCount;
			}
			img.UnlockBits(bmpData);
		}

		public static int CalcCountBytesRequired_BackupBitmap(Bitmap img,Rectangle rectBitmap)
		{
			int byteCount=GetCountBytes(img.PixelFormat);
			return rectBitmap.Width*rectBitmap.Height*byteCount;
		}

		/// <summary>
		/// A rectangle lying entirely outside the image becomes Rectangle.Empty.
		/// </summary>
		public static Rectangle CorrectRectBitmap(Bitmap img,Rectangle rectBitmap)
		{
			return Rectangle.Intersect(new Rectangle(0,0,img.Width,img.Height),rectBitmap);
		}
		
		/// <summary>
		/// Pixel count of the line drawn by DrawLine, both ends included: max(|dx|,|dy|)+1, so
		/// (0,0) to (5,2) gives 6.
		/// </summary>
		public static int CalcCountPoints_Line(Point start,Point end)
		{
			int x1=start.X;
			int y1=start.Y;
			int x2=end.X;
			int y2=end.Y;
			int dx=x2-x1;
			int dy=y2-y1;

			if(dx<0)
				dx=-dx;

			if(dy<0)
				dy=-dy;

			return dx>dy?dx+1:dy+1;
		}

		//Defaultstraak op x of y-as liggend. Het punt is nu niet altijd exact detecteerbaar natuurlijk.
		public static Point GetPointOnLine(Point start,Point end,int distance)
		{
			// Takes the same steps as DrawLine and returns the point at step number distance,
			// where 0 is start. A distance that is negative or beyond the last step gives
			// EmptyPoint, except when start equals end, which always returns start.
			int x1=start.X;
			int y1=start.Y;
			int x2=end.X;
			int y2=end.Y;
			int dx=x2-x1;
			int dy=y2-y1;
			int dx2,dy2;
			int ix,iy;

			if(dx>=0)
				ix=1;
			else
			{
				ix=-1;
				dx=-dx;
			}

			if(dy>=0)
				iy=1;
			else
			{
				iy=-1;
				dy=-dy;
			}

			//Increment0 met *2 definitie om gebruik 1beginpunt en niet 2 te mogen hebben (maar wel zelfde effect)
			dx2=dx<<1;
			dy2=dy<<1;
			int i,ins;
			if(dx>dy)
			{
				Point p=start;
				// The doubled error term keeps everything in integers. Example (0,0) to (4,1):
				// dx=4, dy2=2, ins starts at -2, and the steps are (0,0), (1,0), (2,1), (3,1),
				// (4,1).
				ins=dy2-dx;
				for(i=0;i<=dx;i++)
				{
					if(i==distance)
						return p;

					if(ins>=0)
					{
						ins-=dx2;
						p.Y+=iy;
					}
					ins+=dy2;
					p.X+=ix;
				}
			}
			else
			{
				Point p=start;
				ins=dx2-dy;
				for(i=0;i<=dy;i++)
				{
					if(i==distance)
						return p;
					
					if(ins>=0)
					{
						ins-=dy2;
						p.X+=ix;
					}
					ins+=dx2;
					p.Y+=iy;
				}
			}

			if(start==end)
				return start;

			return UtilConstants.EmptyPoint;
		}

		/// <summary>
		/// Returns every pixel from start to end, both included, in order. The array length equals
		/// CalcCountPoints_Line. A line with dx equal to dy takes the y-major branch.
		/// </summary>
		public static Point[] DrawLine(Point start,Point end)
		{
			int x1=start.X;
			int y1=start.Y;
			int x2=end.X;
			int y2=end.Y;
			int dx=x2-x1;
			int dy=y2-y1;
			int dx2,dy2;
			int ix,iy;

			if(dx>=0)
				ix=1;
			else
			{
				ix=-1;
				dx=-dx;
			}

			if(dy>=0)
				iy=1;
			else
			{
				iy=-1;
				dy=-dy;
			}

			//Increment0 met *2 definitie om gebruik 1beginpunt en niet 2 te mogen hebben (maar wel zelfde effect)
			dx2=dx<<1;
			dy2=dy<<1;
			int i,ins;
			Point[] points;
			if(dx>dy)
			{
				points=new Point[dx+1];
				Point p=start;
				ins=dy2-dx;
				for(i=0;i<=dx;i++)
				{
					points[i]=p;
					if(ins>=0)
					{
						ins-=dx2;
						p.Y+=iy;
					}
					ins+=dy2;
					p.X+=ix;
				}
			}
			else
			{
				points=new Point[dy+1];
				Point p=start;
				ins=dx2-dy;
				for(i=0;i<=dy;i++)
				{
					points[i]=p;
					if(ins>=0)
					{
						ins-=dy2;
						p.X+=ix;
					}
					ins+=dx2;
					p.Y+=iy;
				}
			}
			return points;
		}

		public static Point[][] DrawLineCrossMapBoundary(Point start,Point end,Point mapGrootte)
		{
			// Draws a line that wraps horizontally across the map edge, as two pieces. The y at
			// the seam is split by the horizontal share of each piece. Example: width 100, left
			// (10,20), right (90,40): share 10/19, so both pieces meet the edge near y=30.
			Point[][] resultaat=new Point[2][];
			//Wijs left en right toe
			Point left=start.X<end.X?start:end;
			Point right=start.X>=end.X?start:end;
			float floatLinks=((float)left.X)/((float)(left.X+(mapGrootte.X-1-right.X)));
			float floatRechts=1-floatLinks;
			if(start==left)
			{
				int deltaY=right.Y-left.Y;
				//Links gaat van start op beeldscherm maar eindigt op rand in map (x=0)
				resultaat[0]=DrawLine(left,new Point(0,(int)(left.Y+floatLinks*deltaY)));
				//Rechts begint bij rand in map (x=mapgrootte.x-1) maar eindigt op eind in map
				resultaat[1]=DrawLine(new Point(mapGrootte.X-1,(int)(right.Y-floatRechts*deltaY)),right);
			}
			else //right==start
			{
				int deltaY=left.Y-right.Y;
				//start gaat van eind op beeldscherm maar eindigt op rand in map (x=mapgrootte.x-1)
				resultaat[0]=DrawLine(right,new Point(mapGrootte.X-1,(int)(right.Y+floatRechts*deltaY)));
				//Rechts begint bij rand in map (x=0) maar eindigt op start in map
				resultaat[1]=DrawLine(new Point(0,(int)(left.Y-floatLinks*deltaY)),left);
			}

			return resultaat;
		}
		
		//Rechte lijn vanaf een start (op vlak zitten) tot het punt distance ver verwijderd ligt
		
		public static Point[] DrawLine(Point start,int distance,SlopeEquation se)
		{
			Point[] points;
			// Distance 0 returns only start. For shallow slopes x is stepped and y is computed
			// from the equation, so start must lie on se. Vertical lines step y by distance
			// exactly. Steep slopes step y and compute x.
			if(distance==0)
			{
				points=new Point[1];
				points[0]=start;
				return points;
			}

			//Kijk naar de richtingscomponenten -> 3 varianten
			if(Math.Abs(se.Slope)<1)
			{
				int deltaX=(int)Math.Round(distance*Math.Cos(se.Angle),0);
				int richting=deltaX>0?1:-1;
				points=new Point[Math.Abs(deltaX)+1];
				// When deltaX rounds to 0, the loop runs once and returns only the first point.
				for(int i=0;i!=deltaX+richting;i+=richting)
				{
					int x=start.X+i;
					int y=(int)Math.Round(se.Constant+se.Slope*x,0);
					points[Math.Abs(i)]=new Point(x,y);
				}
			}
			//Kan enkel als richtingscomponent x=0
			else if(se.Slope==double.NegativeInfinity || se.Slope==double.PositiveInfinity)
			{
				int deltaY=distance;
				int richting=deltaY>0?1:-1;
				points=new Point[Math.Abs(deltaY)+1];
				int x=start.X;
				for(int i=0;i!=deltaY+richting;i+=richting)
				{
					int y=start.Y+i;
					points[Math.Abs(i)]=new Point(x,y);
				}
				
			}
			else
			{
				int deltaY=(int)Math.Round(distance*Math.Sin(se.Angle),0);
				int richting=deltaY>0?1:-1;
				points=new Point[Math.Abs(deltaY)+1];
				for(int i=0;i!=deltaY+richting;i+=richting)
				{
					int y=start.Y+i;
					int x=(int)Math.Round((y-se.Constant)/se.Slope,0);
					points[Math.Abs(i)]=new Point(x,y);
				}
			}

			return points;
		}

		
		public static double CalcDistance(SlopeEquation se,Point p)
		{
			// Measures along the perpendicular through p. If its foot lies outside a finite
			// segment, the nearer endpoint is measured instead. An infinite se with no
			// intersection returns double.MaxValue.
			SlopeEquation seLoodrecht=se.Clone();
			seLoodrecht.RotateAndMakeInfinite(90,p);
			Point pIntersection=UtilGraphics.CalcSlopeEquationsIntersection(se,seLoodrecht);
			if(pIntersection==UtilConstants.EmptyPoint)
				if(se.IsInfinite)
					return double.MaxValue;
				else
				{
					double distanceToStart=CalcDistance(p,se.Start);
					double distanceToEnd=CalcDistance(p,se.End);
					return distanceToStart>distanceToEnd?distanceToEnd:distanceToStart;
				}

			return CalcDistance(p,pIntersection);
		}
		
		//Only works for X>Y
		private static void AddEllipsePoint(int CX,int CY,int X,int Y,List<Point> points)
		{
			// Mirrors one point into the four quadrants. A point on an axis (X or Y zero) is added
			// twice.
			points.Add(new Point(CX+X,CY+Y));
			points.Add(new Point(CX-X,CY+Y));
			points.Add(new Point(CX-X,CY-Y));
			points.Add(new Point(CX+X,CY-Y));
		}
		
		public static List<Point> DrawEllipse(int CX,int CY,int XRadius,int YRadius)
		{
			// Midpoint ellipse in two regions: first from (XRadius,0) stepping Y, then from
			// (0,YRadius) stepping X. The points are not in drawing order and can repeat. A radius
			// of 0 or less gives an empty list.
			List<Point> points=new List<Point>();
			if(XRadius<=0)
				return points;
			if(YRadius<=0)
				return points;

			int X,Y;
			int XChange,YChange;
			int EllipseError;
			int TwoASquare,TwoBSquare;
			int StoppingX,StoppingY;

			TwoASquare=2*XRadius*XRadius;
			TwoBSquare=2*YRadius*YRadius;
			X=XRadius;
			Y=0;
			YChange=YRadius*YRadius*(1-2*XRadius);
			XChange=XRadius*XRadius;
			EllipseError=0;
			// The terms reach 2*YRadius²*XRadius, so radii much above 1000 overflow int. 1000 and
			// 1000 give 2e9.
			StoppingX=TwoBSquare*XRadius;
			StoppingY=0;
			while (StoppingX>=StoppingY)
			{
				AddEllipsePoint(CX,CY,X,Y,points);
				Y++;
				StoppingY+=TwoASquare;
				EllipseError+=XChange;
				XChange+=TwoASquare;
				if((2*EllipseError+YChange)>0)
				{
					X--;
					StoppingX-=TwoBSquare;
					EllipseError+=YChange;
					YChange+=TwoBSquare;
				}
			}

			X=0;
			Y=YRadius;
			YChange=YRadius*YRadius;
			XChange=XRadius*XRadius*(1-2*YRadius);
			EllipseError=0;
			StoppingX=0;
			StoppingY=TwoASquare*YRadius;
			while(StoppingX<=StoppingY)
			{
				AddEllipsePoint(CX,CY,X,Y,points);
				X++;
				StoppingX+=TwoBSquare;
				EllipseError+=YChange;
				YChange+=TwoBSquare;
				if((2*EllipseError+XChange)>0)
				{
					Y--;
					StoppingY-=TwoASquare;
					EllipseError+=XChange;
					XChange+=TwoASquare;
				}
			}

			return points;
		}

		public static Point CalcSlopeEquationsIntersection(SlopeEquation se1,SlopeEquation se2)
		{
			// double.Epsilon is the smallest positive double, so this test amounts to exact slope
			// equality. Two verticals are compared by x and other parallel lines by constant.
			// Collinear segments return an endpoint that lies in the overlap.
			if(Math.Abs(se1.Slope-se2.Slope)<double.Epsilon
				||double.IsInfinity(se1.Slope)&&double.IsInfinity(se2.Slope))
			{
				if(double.IsInfinity(se1.Slope)&&double.IsInfinity(se2.Slope)?se1.Start.X!=se2.Start.X:se1.Constant!=se2.Constant)
					return UtilConstants.EmptyPoint;

				//Het kan zijn dat beide de zelfde formules/vlakken zijn: dan moet er iets anders gelden
				//We geven dit geval volledig mee: een intersectie op pStart van se1, ook als dit in se2 niet past
				//Dit kunnen we doen zolang ze beide infinite zijn. Als dit niet zo is, kan er nog steeds
				//een intersectie zijn maar niet op die strakke voorwaarde
				if(se1.IsInfinite || se2.IsInfinite)
					return se1.Start;
				else if(se2.IsPointBetweenStartEnd(se1.Start))
					return se1.Start;
				else if(se2.IsPointBetweenStartEnd(se1.End))
					return se1.End;
				else if(se1.IsPointBetweenStartEnd(se2.Start))
					return se2.Start;
				else if(se1.IsPointBetweenStartEnd(se2.End))
					return se2.End;
					
				return UtilConstants.EmptyPoint;
			}

			// Vertical segments are handled apart because their Constant cannot give y.
			if(Math.Abs(se1.Slope)==double.PositiveInfinity)
			{
				//We rekenen uit waar se2 werkende x -> we kunnen nu y bepalen
				//We kijken vervolgens na of intersectie ook effectief zowel op se2 als se1 ligt (bij
				//het uitwerken van de formule gaan we namelijk geen bereik definieren)
				int x=se1.Start.X;
				int y=se2.CalcY(x);
				Point p=new Point(x,y);
				return se1.IsPointBetweenStartEnd(p) && se2.IsPointBetweenStartEnd(p)?p:UtilConstants.EmptyPoint;
			}
			else if(Math.Abs(se2.Slope)==double.PositiveInfinity)
			{
				//Idem: we rekenen uit waar y aan ligt voor de intersectie met vl1 en nemen
				//vooraan de x-waarde
				int x=se2.Start.X;
				int y=se1.CalcY(x);
				Point p=new Point(x,y);
				return se1.IsPointBetweenStartEnd(p) && se2.IsPointBetweenStartEnd(p)?p:UtilConstants.EmptyPoint;
			}

			//Vlakvergelijking 1: a1x+b1=y
			//Vlakvergelijking 2: a2x+b2=y
			//a1x+b1=a2x+b2 <=> x=(b1-b2)/(a2-a1)
			double x2=(se1.Constant-se2.Constant)/(se2.Slope-se1.Slope);
			double y2=(se1.CalcY(x2));
			// The crossing is rounded to whole pixels before the range check, so near an endpoint
			// rounding decides between a hit and EmptyPoint.
			Point p2=new Point((int)Math.Round(x2),(int)Math.Round(y2));
			if(se1.IsPointBetweenStartEnd(p2) && se2.IsPointBetweenStartEnd(p2))
				return p2;
			
			return UtilConstants.EmptyPoint;
		}

		public static Color CalcContrastingColor(Color colorIn)
		{
			//Weging voor het omzetten van RGB kleuren naar grijswaarden:
			//    Y = (30*R+ 59*G+ 11*B)/255;
			//Deze waarde kan dan gebruikt worden om een contrasterende kleur te bepalen
			//Geldige range voor 'grayscale' is 0-100
			int grayScale=(colorIn.R*30+colorIn.G*59+colorIn.B*11)/255;
			// The scale runs from 0 to 100. Yellow (255,255,0) gives 89 and gets black, while
			// green (0,255,0) gives 59 and gets white.
			if(grayScale<85)
				return Color.White;
			else
				return Color.Black;
		}

		public static int CalcDarkLightValue(Color colorIn)
		{
			//Weging voor het omzetten van RGB kleuren naar grijswaarden:
			//    Y = (30*R+ 59*G+ 11*B)/255;
			//Geldige range voor 'grayscale' is 0-100
			int grayScale=(colorIn.R*30+colorIn.G*59+colorIn.B*11)/255;
			return grayScale; //Tussen 0 en 100 ('dark' versus 'light')
		}

		public static GraphicsPath WidenGraphicsPath(GraphicsPath path,bool clonePath,bool returnOuterPath,int wideningPixels)
		{
			// The pen is cached across calls and rebuilt only when the width changes.
			if(_penWidenGraphicsPath==null || (int)_penWidenGraphicsPath.Width!=wideningPixels)
			{
				_penWidenGraphicsPath=new Pen(Color.Black,wideningPixels);
				_penWidenGraphicsPath.Alignment=PenAlignment.Center;
			}

			// Widen changes the path in place, so when clonePath is false the caller's path is
			// altered.
			GraphicsPath pathClone=path;
			if(clonePath)
				pathClone=(GraphicsPath)path.Clone();
			
			//Anti-aliasen schijnt geen zak uit te hebben op de graphicspath: dus niet aanvragen
			pathClone.Widen(_penWidenGraphicsPath);
			GraphicsPath result=null;
			GraphicsPathIterator pathIterator=new GraphicsPathIterator(pathClone);
			pathIterator.Rewind();
			for(int i=0;i<pathIterator.SubpathCount;i++)
			{
				GraphicsPath path2=new GraphicsPath();
				bool isClosed;
				pathIterator.NextSubpath(path2,out isClosed);
				if(returnOuterPath)
				{
					// Keeps the subpath with the largest bounding-box area (outer) or the smallest
					// (inner). On a tie the first one wins. No subpaths gives null.
					if(result!=null && !(result.GetBounds().Width*result.GetBounds().Height<path2.GetBounds().Width*path2.GetBounds().Height))
						continue;

					result=path2;
				}
				else
				{
					if(result!=null && !(result.GetBounds().Width*result.GetBounds().Height>path2.GetBounds().Width*path2.GetBounds().Height))
						continue;

					result=path2;
				}
			}
			return result;
		}

		/// <summary>
		/// werkt op x-waarde en dan op y-waarde
		/// </summary>
		public static int CalcComparison(Point p1,Point p2)
		{
			if(p1.X<p2.X)
				return -1;
			else if(p1.X>p2.X)
				return 1;

			// The Y difference is returned as is, so Y values far apart, such as EmptyPoint's
			// int.MinValue, overflow and flip the sign.
			return p1.Y-p2.Y;
		}

		public static double CalcDistance(int dx,int dy)
		{
			return Math.Sqrt(Math.Pow(dx,2)+Math.Pow(dy,2));
		}

		public static double CalcDistance(Point p1,Point p2)
		{
			int deltaX=p2.X-p1.X;
			int deltaY=p2.Y-p1.Y;
			return Math.Sqrt(Math.Pow(deltaX,2)+Math.Pow(deltaY,2));
		}

		public static int CalcDistance_Manhattan(Point p1,Point p2)
		{
			int deltaX=p2.X-p1.X;
			int deltaY=p2.Y-p1.Y;
			return Math.Abs(deltaX)+Math.Abs(deltaY);
		}

		public static double CalcDistance(PointF p1,PointF p2)
		{
			double deltaX=p2.X-p1.X;
			double deltaY=p2.Y-p1.Y;
			return Math.Sqrt(Math.Pow(deltaX,2)+Math.Pow(deltaY,2));
		}

		public static Rectangle CalculateBounds(Point start,Point end)
		{
			ArrayList points=new ArrayList();
			points.Add(start);
			points.Add(end);
			return CalculateBounds((IList)points);
		}

		public static Rectangle CalculateBounds(IList points)
		{
			// Needs at least one element, and every element must be a boxed Point. Bounds are
			// inclusive: (2,3) and (5,4) give (2,3,4,2), and a single point gives 1x1.
			Point start=(Point)points[0];
			int xMin=start.X;
			int xMax=start.X;
			int yMin=start.Y;
			int yMax=start.Y;
			for(int i=1;i<points.Count;i++)
			{
				Point point=(Point)points[i];
				if(point.X<xMin)
					xMin=point.X;
				
				if(point.X>xMax)
					xMax=point.X;

				if(point.Y<yMin)
					yMin=point.Y;

				if(point.Y>yMax)
					yMax=point.Y;
			}

			return new Rectangle(xMin,yMin,xMax-xMin+1,yMax-yMin+1);
		}

		public static Rectangle CalculateBounds(FastArrayList_Point_ReadOnly points)
		{
			// Same inclusive bounds as the IList overload, and at least one point is required.
			Point start=points[0];
			int xMin=start.X;
			int xMax=start.X;
			int yMin=start.Y;
			int yMax=start.Y;
			for(int i=1;i<points.Count;i++)
			{
				Point point=points[i];
				if(point.X<xMin)
					xMin=point.X;
				
				if(point.X>xMax)
					xMax=point.X;

				if(point.Y<yMin)
					yMin=point.Y;

				if(point.Y>yMax)
					yMax=point.Y;
			}

			return new Rectangle(xMin,yMin,xMax-xMin+1,yMax-yMin+1);
		}

		public static Point TransformPoint(Point p,Matrix matrix)
		{
			Point[] points=new Point[]{p};
			matrix.TransformPoints(points);
			return points[0];
		}

		public static void TranslatePoints(ArrayList points,Point translation)
		{
			for(int i=0;i<points.Count;i++)
			{
				points[i]=TranslatePoint((Point)points[i],translation);
			}
		}

		public static void TranslatePoints(Point[] points,Point translation)
		{
			for(int i=0;i<points.Length;i++)
			{
				points[i]=TranslatePoint(points[i],translation);
			}
		}

		public static void TranslatePoints(FastArrayList_Point points,Point translation)
		{
			for(int i=0;i<points.Count;i++)
				points[i]=TranslatePoint(points[i],translation);
		}

		public static Point TranslatePoint(Point p,Point translation)
		{
			//Point.operator+(p,translation) lijkt rare resultaten op te leveren: niet gebruiken
			Point pResult=new Point(p.X,p.Y);
			pResult.X+=translation.X;
			pResult.Y+=translation.Y;
			return pResult;
		}

		public static PointF TranslatePoint(PointF p,PointF translation)
		{
			//PointF.operator+(p,translation) lijkt rare resultaten op te leveren: niet gebruiken
			PointF pResult=new PointF(p.X,p.Y);
			pResult.X+=translation.X;
			pResult.Y+=translation.Y;
			return pResult;
		}

		public static bool IsPointBetweenPoints(Point start,Point end,Point p)
		{
			//Kan alleen als p tussen minX en maxX en tussen minY en maxY zit
			if(p.X<start.X && p.X<end.X)
				return false;

			if(p.X>start.X && p.X>end.X)
				return false;

			if(p.Y<start.Y && p.Y<end.Y)
				return false;

			if(p.Y>start.Y && p.Y>end.Y)
				return false;

			return true;
		}

		public static Point GetPointBetweenPoints(Point start,Point end)
		{
			// Math.Round rounds halves to even: 0 and 3 give 2, but 0 and 5 give 2 as well.
			return new Point((int)Math.Round((start.X+end.X)/2F,0),(int)Math.Round((start.Y+end.Y)/2F,0));
		}

		public static Point GetPointBetweenPoints(Point start,Point end,float percDistance)
		{
			PointF pResult=GetPointBetweenPoints(UtilGraphics.PointToPointF(start),UtilGraphics.PointToPointF(end),percDistance);
			return UtilGraphics.PointFToPoint(pResult);
		}

		public static PointF GetPointBetweenPoints(PointF start,PointF end,float percDistance)
		{
			// Values up to 1 interpolate, and negative values extrapolate before start. Values
			// above 1 extrapolate past end: (0,0) to (10,0) at 1.5 gives (15,0).
			if(percDistance<=1)
			{
				return new PointF(start.X*(1-percDistance)+end.X*percDistance,start.Y*(1-percDistance)+end.Y*percDistance);
			}
			else
			{
				float deltaX=end.X-start.X;
				float deltaY=end.Y-start.Y;
				deltaX*=percDistance;
				deltaY*=percDistance;
				return new PointF(start.X+deltaX,start.Y+deltaY);
			}
		}

		public static Point PointFToPoint(PointF p)
		{
			// Halves round to even: 2.5 becomes 2 and 3.5 becomes 4.
			return new Point((int)Math.Round(p.X,0),(int)Math.Round(p.Y,0));
		}

		public static PointF PointToPointF(Point p)
		{
			return new PointF(p.X,p.Y);
		}

		public static void RotatePoints(ArrayList points,double rotation)
		{
			for(int i=0;i<points.Count;i++)
			{
				points[i]=RotatePoint((Point)points[i],rotation);
			}
		}

		public static void RotatePoints(Point[] points,double rotation)
		{
			for(int i=0;i<points.Length;i++)
			{
				points[i]=RotatePoint(points[i],rotation);
			}
		}

		public static void RotatePoints(FastArrayList_Point points,double rotation)
		{
			for(int i=0;i<points.Count;i++)
				points[i]=RotatePoint(points[i],rotation);
		}

		/// <summary>
		/// Rotates around (0,0) by an angle in radians. The result is truncated toward zero, not
		/// rounded: (10,0) rotated by π/4 gives (7,7), and repeated rotations add up the error.
		/// </summary>
		public static Point RotatePoint(Point punt,double rotation)
		{
			int x=(int)(punt.X*Math.Cos(rotation)-punt.Y*Math.Sin(rotation));
			int y=(int)(punt.X*Math.Sin(rotation)+punt.Y*Math.Cos(rotation));
			Point pNew=new Point(x,y);
			return pNew;
		}
		
		//Nog niet geoptimaliseerd op speed.
		//Points zitten tussen 0->width-1,0->height-1
		public static FastArrayList_Point RemovePoints(FastArrayList_Point pointsIn,Rectangle pixelBoundsMap,float percRemaining,bool skipStartEnd)
		{
			//Nieuwe om inner points in te stoppen. Deze worden later pas teruggegeven
			FastArrayList_Point pointsInner=new FastArrayList_Point((int)(pointsIn.Count*percRemaining),-1,-1,true);
			// Points on the map border always stay, and so do the first and last points when
			// skipStartEnd is set. Of the others about percRemaining survive: at 0.4 roughly 2 of
			// every 5. The left and top edges are tested against 0, not against
			// pixelBoundsMap.Left or Top.
			int start=0;
			if(skipStartEnd)
			{
				pointsInner.Add(pointsIn[0]);
				start++;
			}
			
			int end=pointsIn.Count-1;
			// With a single input point and skipStartEnd set, that point is added twice.
			if(skipStartEnd)
				end--;

			float rate=0;
			for(int i=start;i<=end;i++)
			{
				Point p=pointsIn[i];
				//Altijd bewaren: map boundaries uiterste arceringslijn (werkt namelijk op arcering gebaseerd op max arceringsafstand te vinden vanuit puntafstand gemiddelden
				//Kleine foutenmarge zit hier tussen: tijdens dit proces worden gewoon uitersten van elke map-side gebruikt)
				if(p.X==0 || p.Y==0 || p.X==pixelBoundsMap.Right-1 || p.Y==pixelBoundsMap.Bottom-1)
				{
					pointsInner.Add(p);
					continue;
				}
				
				//values: terugkerend telkens op een getal tussen 0 en 1 komen: addedtempsamenvoegen processen activeren
				rate+=percRemaining;
				// The test is strictly greater, so even percRemaining 1 skips the first interior
				// point and keeps all later ones.
				if(rate>1)
				{
					pointsInner.Add(p);
					rate--;
				}
			}
			if(skipStartEnd)
				pointsInner.Add(pointsIn[pointsIn.Count-1]);
			return pointsInner;
		}

		public static Point CalcPointFromDest(FastArrayList_Point points,Point pDest,float distanceRequired)
		{
			//Je zal het punt hebben dat ver genoeg van de eindpunt ligt
			//Verdeel de afstand dan intelligent tegenover de algebraisch berekende punten
			//http://www.wikipedia.org/wiki/Euclidean_vector
			int indexUpper;
			// Scans back from the end for the last point at least distanceRequired from pDest. If
			// no point is that far, points[0] is returned. An empty list is not handled.
			for(indexUpper=points.Count-1;indexUpper>=0 && CalcDistance(pDest,points[indexUpper])<distanceRequired;indexUpper--);
			if(indexUpper==-1)
				return points[0];
			else if(indexUpper<points.Count-1)
			{
				//index is het eerste lager dan afgelegde afstand. index+1 is het eerste hogere afgelegde afstand.
				//Voor overeenkomstigheid bij doel bereiken/niet bereiken: index->index+1 is variabele.
				float distancePartToAdd=(float)(distanceRequired-CalcDistance(pDest,points[indexUpper+1]));
				float distanceTotalPart=(float)CalcDistance(points[indexUpper],points[indexUpper+1]);
				// The share of the straight segment still needed, capped at 1. It moves from
				// points[indexUpper+1] toward points[indexUpper].
				float rate=distancePartToAdd/distanceTotalPart;
				if(rate>1)
					rate=1;
				return UtilGraphics.PointFToPoint(UtilGraphics.GetPointBetweenPoints((PointF)points[indexUpper+1],(PointF)points[indexUpper],rate));
			}
			else if(indexUpper==points.Count-1)
				return points[points.Count-1];
			else
				return points[0];
		}

		//http://mathworld.wolfram.com/Rotation.html
		private static float CalcAngleDegrees_ClockWise_ToXas(Point p)
		{
			//We menen niet de hoek met de x-as, maar gewoon de 360 graden... de x-as herkend deze gewoon niet
			if(p.X==0 && p.Y==0)
				return 0;

			// The result lies in [0,360): (1,0) gives 0, (0,-1) gives 90, (-1,0) gives 180 and
			// (0,1) gives 270.
			double a=Math.Acos(p.X/CalcDistance(p.X,p.Y));
			float angle=(float)(a*180/Math.PI);
			if(p.Y>0)
				angle=360-angle;
			return angle;
		}

		public static float CalcAngleDegrees_ClockWise_FromP0P1_ToP0P2(Point p0,Point p1,Point p2)
		{
			p1=new Point(p1.X-p0.X,p1.Y-p0.Y);
			p2=new Point(p2.X-p0.X,p2.Y-p0.Y);
			// The difference is not normalized, so it lies in (-360,360). Example: p1 straight up
			// and p2 to the right gives 90.
			return CalcAngleDegrees_ClockWise_ToXas(p1)-CalcAngleDegrees_ClockWise_ToXas(p2);
		}

		public static Point[] GetCornersRectangle(Rectangle rect)
		{
			// Order is top-left, top-right, bottom-right, bottom-left. Right and Bottom are
			// exclusive, so three of the corners lie one pixel outside the filled area.
			Point[] corners=new Point[4];
			corners[0]=new Point(rect.Left,rect.Top);
			corners[1]=new Point(rect.Right,rect.Top);
			corners[2]=new Point(rect.Right,rect.Bottom);
			corners[3]=new Point(rect.Left,rect.Bottom);
			return corners;
		}

		public static Rectangle RectangleFToRectangle(RectangleF rectF)
		{
			// Left and Top are truncated toward zero while the size is rounded up separately:
			// (0.5,0,2.2,1) becomes (0,0,3,1).
			return new Rectangle((int)rectF.Left,(int)rectF.Top,(int)Math.Ceiling((double)rectF.Width),(int)Math.Ceiling((double)rectF.Height));
		}

		public static Rectangle TransformRectangle(Rectangle rect,Matrix matrix)
		{
			//Voorbeeld: rect met rechterbovenhoek 0,0: geen translaties op matrix
			//Transformatie van rotation 180: het eindresultaat mag niet kleiner zijn dan het origineel omdat dan de rechterbovenhoek
			//verplaatst wordt -> ze moeten beiden steeds minimaal 1 op die plaats blijven liggen
			Point[] points=new Point[]{
										  rect.Location,
										  new Point(rect.Right,rect.Bottom)};
			// Only the two opposite corners are transformed and the result is not normalized.
			// Rotating (0,0,10,5) by 180° gives width -10 and height -5.
			matrix.TransformPoints(points);
			return new Rectangle(points[0].X,points[0].Y,points[1].X-points[0].X,points[1].Y-points[0].Y);
		}

		public static RectangleF TransformRectangle(RectangleF rect,Matrix matrix)
		{
			//Voorbeeld: rect met rechterbovenhoek 0,0: geen translaties op matrix
			//Transformatie van rotation 180: het eindresultaat mag niet kleiner zijn dan het origineel omdat dan de rechterbovenhoek
			//verplaatst wordt -> ze moeten beiden steeds minimaal 1 op die plaats blijven liggen
			PointF[] points=new PointF[]{
										  rect.Location,
										  new PointF(rect.Right,rect.Bottom)};
			// Same two-corner transform as the Rectangle overload, with no normalization of
			// negative sizes.
			matrix.TransformPoints(points);
			return new RectangleF(points[0].X,points[0].Y,points[1].X-points[0].X,points[1].Y-points[0].Y);
		}

		public static Rectangle TranslateRectangle(Rectangle rect,Point pTranslation)
		{
			return new Rectangle(UtilGraphics.TranslatePoint(rect.Location,pTranslation),rect.Size);
		}

		public static RectangleF TranslateRectangle(RectangleF rect,PointF pTranslation)
		{
			return new RectangleF(UtilGraphics.TranslatePoint(rect.Location,pTranslation),rect.Size);
		}

		public static bool RectangleContains(Rectangle groot,Rectangle klein)
		{
			// Edges are inclusive, so a rectangle contains itself.
			if(klein.Left<groot.Left)
				return false;
			if(klein.Top<groot.Top)
				return false;
			if(klein.Right>groot.Right)
				return false;
			if(klein.Bottom>groot.Bottom)
				return false;
			return true;
		}

		public static Point CalcIntersection(Rectangle rect,SlopeEquation se)
		{
			//Check on the sides of the rectangle
			Point p=UtilGraphics.CalcSlopeEquationsIntersection(new SlopeEquation(new Point(rect.Left,rect.Top),new Point(rect.Left,rect.Bottom-1)),se);
			if(p!=UtilConstants.EmptyPoint)
				return p;
			p=UtilGraphics.CalcSlopeEquationsIntersection(new SlopeEquation(new Point(rect.Left,rect.Top),new Point(rect.Right-1,rect.Top)),se);
			if(p!=UtilConstants.EmptyPoint)
				return p;
			p=UtilGraphics.CalcSlopeEquationsIntersection(new SlopeEquation(new Point(rect.Left,rect.Bottom-1),new Point(rect.Right-1,rect.Bottom-1)),se);
			if(p!=UtilConstants.EmptyPoint)
				return p;
			p=UtilGraphics.CalcSlopeEquationsIntersection(new SlopeEquation(new Point(rect.Right-1,rect.Top),new Point(rect.Right-1,rect.Bottom-1)),se);
			if(p!=UtilConstants.EmptyPoint)
				return p;
			return UtilConstants.EmptyPoint;
		}

		/// <summary>
		/// Als een rectangle Empty is wordt de andere terug gegeven (Rectangle.Union neemt ook het punt 0,0 van de lege rectangle mee)
		/// </summary>
		public static Rectangle Union(Rectangle rect1,Rectangle rect2)
		{
			//In tegenstelling tot Rectangle.Union zelf gaan we nu voorkeur geven aan de
			//bestaande rectangle als andere leeg zou zijn
			if(rect1==Rectangle.Empty)
				return rect2;
			else if(rect2==Rectangle.Empty)
				return rect1;

			return Rectangle.Union(rect1,rect2);
		}

		public static Point GetCorner(Rectangle rect,RectangleCornerType type)
		{
			switch(type)
			{
				case RectangleCornerType.LeftTop:
					return new Point(rect.Left,rect.Top);
				case RectangleCornerType.RightTop:
					return new Point(rect.Right,rect.Top);
				case RectangleCornerType.LeftBottom:
					return new Point(rect.Left,rect.Bottom);
				case RectangleCornerType.RightBottom:
				// CenterBottom and any other value fall through to the right-bottom corner.
				default:
					return new Point(rect.Right,rect.Bottom);
			}
		}

		public static PointF GetCorner(RectangleF rectF,RectangleCornerType type)
		{
			switch(type)
			{
				case RectangleCornerType.LeftTop:
					return new PointF(rectF.Left,rectF.Top);
				case RectangleCornerType.RightTop:
					return new PointF(rectF.Right,rectF.Top);
				case RectangleCornerType.LeftBottom:
					return new PointF(rectF.Left,rectF.Bottom);
				case RectangleCornerType.RightBottom:
				// As in the Rectangle overload, CenterBottom returns the right-bottom corner.
				default:
					return new PointF(rectF.Right,rectF.Bottom);
			}
		}

		public static bool RectanglesContainOrIntersect(Rectangle rect1,Rectangle rect2)
		{
			//Belangrijke doelstelling: laat toe om aan te geven of rect1 vol ligt in rect2 (globale variant bestaat niet behalve door minimaal 1 punt van 1 van de twee in de andere te laten liggen
			if(rect1.Contains(rect2))
				return true;

			if(rect2.Contains(rect1))
				return true;

			if(rect1.IntersectsWith(rect2))
				return true;

			return false;
		}
	}
}
