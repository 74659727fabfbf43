namespace Scripts.Data.Level
{
    /// <summary>
    /// Only a cell position is stored for each black hole.
    /// </summary>
    [System.Serializable]
    public class BlackHoleData
    {
        public string Position;
    }
}
