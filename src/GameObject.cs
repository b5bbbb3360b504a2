/*
 * Holds a sprite texture with its drawing state: position, rotation, pivot, scale, tint and brush
 * settings. The constructor starts it inactive, unrotated, white and unmixed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace rpaint
{
    public class GameObject
    {
        public Texture2D sprite;
        public Vector2 position;
        public float rotation;
        public Vector2 center;
        public bool alive;
        public float size;
        public int brushtype;
        public Color color;
       public bool colormix;
       public Vector4 colortype;

        public GameObject(Texture2D loadedTexture)
        {
            rotation = 0.0f;
            position = Vector2.Zero;
            sprite = loadedTexture;
            brushtype = 0;
            // Integer division halves the texture size, so a 33x33 texture gives a pivot of
            // (16,16).
            center = new Vector2((sprite.Width / 2), (sprite.Height / 2));
            alive = false;
            colormix = false;
            color = Color.White;
            size = 1.75f;
        }
    }
}
