/*
 * Shows an explosion image animation from a fixed resource and plays the explosion sound on its
 * first render. It draws only in the MapExtras_BeforeVisitedCache stage. The sound state also
 * controls completion: while the sound is still pending, completion only repaints the complete
 * bounds. Base completion happens only after the sound has played.
 */
namespace Belmebex.GameRenderer.Animation.Atomic
{
	using System.Drawing;
	using Belmebex.MapRenderer;
	using Belmebex.Sound;

	public class Destroy : Image_Rotate
	{
		/// <summary>
		/// Starts as Play in the constructor and moves to HasPlayed on the first render that
		/// reaches the switch.
		/// </summary>
		private enum SoundType { DontPlay, Play, HasPlayed };

		#region Fields

		private Player _soundPlayer;
		private SoundType _soundType;
		#endregion Fields

		#region Constructor

		public Destroy(GameRendererSkins gameRendererSkins,
				Point pMap_Image,
				float animationSpeed) :
			base(gameRendererSkins,
				(Bitmap)Belmebex.Resources.UtilResource.GetInstance().GetImage("images/belmebex/explosions/1.png"),
				pMap_Image, 0, 0, 120,
				0.1f, 1,
				2, animationSpeed)
		{
			_soundPlayer = Belmebex.Sound.Player.GetInstance();
			_soundType = SoundType.Play;
		}

		#endregion Constructor

		#region Methods

		#region Base Methods

		internal override void Render(RenderMapStageType renderMapStageType, Graphics g)
		{
			if (renderMapStageType != RenderMapStageType.MapExtras_BeforeVisitedCache)
				return;

			base.Render(renderMapStageType, g);

			switch (_soundType)
			{
				case SoundType.DontPlay:
					break;
				case SoundType.Play:
					_soundType = SoundType.HasPlayed;
					_soundPlayer.PlaySound(Belmebex.Sound.SoundType.Explosion, true);
					break;
				case SoundType.HasPlayed:
					break;
			}
		}

		/// <summary>
		/// In the Play state this asks for a repaint of the complete bounds instead of finishing,
		/// so the next Render can play the sound. Base completion runs only from HasPlayed.
		/// </summary>
		protected override void OnAnimationCompleted()
		{
			switch (_soundType)
			{
				case SoundType.DontPlay:
					break;
				case SoundType.Play:
					GameRendererSkins.InvalidateMap(_bounds_Complete);
					break;
				case SoundType.HasPlayed:
					base.OnAnimationCompleted();
					break;
			}
		}

		#endregion Base Methods

		#endregion Methods
	}
}
