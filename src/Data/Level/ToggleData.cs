/*
 * Serializable data for one toggle: its position string and an int hint value.
 */
namespace Scripts.Data.Level
{
    [System.Serializable]
    public class ToggleData
    {
        public string Position;
        public int Hint;
    }
}
