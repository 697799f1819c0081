/*
 * A world skin that adds nothing to Skin3D. Both constructors are empty, and the instance one
 * passes the renderer to the base.
 */
namespace Belmebex.GameRenderer.Skins
{
	using System.Windows.Forms;
	using System.Resources;
	using System.Drawing.Drawing2D;
	using Belmebex.Resources;

	public class SkinWorld : Skin3D
	{
		#region Constructor

		static SkinWorld()
		{
		}

		public SkinWorld(GameRendererSkins renderer) : base(renderer)
		{
		}

		#endregion Constructor
	}
}
