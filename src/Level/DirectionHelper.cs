namespace Scripts.Level
{
    public static class DirectionHelper
    {
        /// <summary>
        /// The direction of the same edge seen from the neighbouring tile, e.g. Down gives Up.
        /// </summary>
        public static Direction GetOpposite(Direction direction)
        {
            switch (direction)
            {
                case Direction.UpLeft: return Direction.DownRight;
                case Direction.Up: return Direction.Down;
                case Direction.UpRight: return Direction.DownLeft;
                case Direction.DownLeft: return Direction.UpRight;
                case Direction.Down: return Direction.Up;
                case Direction.DownRight: return Direction.UpLeft;
            }

            return Direction.None;
        }
    }
}
