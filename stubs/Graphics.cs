// Stand-in for the XNA 3.1 graphics types that MonoGame lacks: SpriteBlendMode with its
// SpriteBatch.Begin, and ResolveTexture2D, of which Game1 only declares a field.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode
    {
        AlphaBlend
    }

    public static class SpriteBlendModeExtensions
    {
        // XNA 3.1's AlphaBlend: source alpha over inverse source alpha, on a deferred batch.
        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
        }
    }

    public class ResolveTexture2D
    {
    }
}
