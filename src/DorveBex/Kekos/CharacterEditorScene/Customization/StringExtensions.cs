namespace DorveBex.Kekos.CharacterEditorScene.Customization
{
    public static class StringExtensions
    {
        /// <summary>
        /// The text before the first stop, or "" when stop is absent.
        /// </summary>
        public static string GetUntilOrEmpty(this string text, string stop)
        {
            int index = text.IndexOf(stop);
            return index < 0 ? "" : text.Substring(0, index);
        }
    }
}
