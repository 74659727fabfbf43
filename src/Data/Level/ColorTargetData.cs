/*
 * Serializable data for one color target: its position string, color string and whether it is
 * required.
 */
namespace Scripts.Data.Level
{
    [System.Serializable]
    public class ColorTargetData
    {
        public string Position;
        public string Color;
        public bool IsRequired;
    }
}
