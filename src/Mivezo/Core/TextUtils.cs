namespace Mivezo.Core
{
    public static class TextUtils
    {
        /// <summary>
        /// A slug's level as the player counts it: the model's first level, 0, is level 1.
        /// </summary>
        public static string GetSlugLevel(int level)
        {
            return (level + 1).ToString();
        }
    }
}
