/*
 * Skin identical to the 3D skin, adding no overrides of its own.
 */
namespace Belmebex.GameRenderer.Skins
{
	public class SkinBlack : Skin3D
	{
		public SkinBlack(GameRendererSkins renderer) : base(renderer) { }
	}
}
