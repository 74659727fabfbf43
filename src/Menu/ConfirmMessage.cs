using UnityEngine;

namespace Scripts.Menu
{
    /// <summary>
    /// A question with a confirm and a cancel button; the screen showing it joins their clicks.
    /// </summary>
    public class ConfirmMessage : MonoBehaviour
    {
        private Button _confirmButton;
        private Button _cancelButton;

        public Button ConfirmButton
        {
            get { return _confirmButton ?? (_confirmButton = transform.Find("ConfirmButton").GetComponent<Button>()); }
        }

        public Button CancelButton
        {
            get { return _cancelButton ?? (_cancelButton = transform.Find("CancelButton").GetComponent<Button>()); }
        }
    }
}
