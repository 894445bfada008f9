// Stand-in for Unity's textures, materials, colliders and particle systems (no renderer or physics
// here): they hold their values and draw nothing.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public sealed class Collider : Component
    {
        public bool enabled = true;
    }

    public sealed class ParticleSystem : Component
    {
    }
}
