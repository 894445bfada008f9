namespace Slots.UICommon.Extensions
{
    public static class UITextureExtensions
    {
        /// <summary>
        /// Sets the widget's size in pixels.
        /// </summary>
        public static void SetDimensions(this UITexture texture, int width, int height)
        {
            texture.width = width;
            texture.height = height;
        }
    }
}
