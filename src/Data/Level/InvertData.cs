/*
 * Serializable data that marks an invert piece by its position string alone.
 */
namespace Scripts.Data.Level
{
    [System.Serializable]
    public class InvertData
    {
        public string Position;
    }
}
