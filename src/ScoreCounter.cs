using System.Linq;
using UnityEngine;

namespace Scripts
{
    /// <summary>
    /// Shows a score of up to five digits with digit sprites on the children "Digit0" (ones) to
    /// "Digit4" (ten-thousands).
    /// </summary>
    public class ScoreCounter : MonoBehaviour
    {
        private int _shownValue = -1;
        private SpriteRenderer[] _digits;

        /// <summary>
        /// The digit sprites, 0 to 9.
        /// </summary>
        public Sprite[] DigitSprites;

        public int Value { get; set; }

        protected SpriteRenderer[] Digits
        {
            get
            {
                return _digits ?? (_digits = Enumerable.Range(0, 5)
                    .Select(i => transform.Find("Digit" + i).GetComponent<SpriteRenderer>())
                    .ToArray());
            }
        }

        protected void Update()
        {
            // Sprites are changed only when the value has changed since the last frame.
            if (_shownValue == Value)
            {
                return;
            }
            _shownValue = Value;

            var rest = _shownValue;
            foreach (var digit in Digits)
            {
                digit.sprite = DigitSprites[rest % 10];
                rest /= 10;
            }
        }
    }
}
