using System;
using Scripts.Level;
using UnityEngine;

namespace Scripts.Screens
{
    /// <summary>
    /// Shows one info message; closing it (close button or back) calls the callback given to Load
    /// once. Code is the info code from the game data (or "HINT_BONUS").
    /// </summary>
    public class InfoScreen : PanelScreen
    {
        public string Code;
        public Sprite Message;

        private Action _onClosed;
        private SpriteRenderer _messageRenderer;

        public override GameScreenGroup Group
        {
            get { return GameScreenGroup.Level; }
        }

        protected SpriteRenderer MessageRenderer
        {
            get { return _messageRenderer ?? (_messageRenderer = transform.Find("Message").GetComponent<SpriteRenderer>()); }
        }

        public void Load(Action onClosed)
        {
            _onClosed = onClosed;
        }

        public override void Enter()
        {
            base.Enter();

            MessageRenderer.sprite = Message;
        }

        public override void Back()
        {
            var onClosed = _onClosed;
            _onClosed = null;
            if (onClosed != null)
            {
                onClosed();
            }
        }

        protected void Awake()
        {
            transform.Find("CloseButton").GetComponent<Button>().Click += Back;
        }
    }
}
