namespace Belmebex.MapRenderer.Skins
{
    class SkinWorld : Skin3D
    {
        internal SkinWorld(MapRendererSkins renderer) : base (renderer)
        {
        }
    }
}
