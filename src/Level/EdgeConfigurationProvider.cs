namespace Scripts.Level
{
    public static class EdgeConfigurationProvider
    {
        /// <summary>
        /// Nothing the level editor uses reads an edge configuration, so there is nothing to set up.
        /// </summary>
        public static void Init()
        {
        }
    }
}
