using System;
using Scripts.Level;
using Scripts.Menu;
using UnityEngine.Purchasing;

namespace Scripts.Screens
{
    /// <summary>
    /// Hint shop shared by MenuBuy and LevelBuy: one price tag per hint pack, in child order. A
    /// paid purchase adds the pack's hints and calls the purchased callback; an unpaid one leaves
    /// the screen open. Cancel and back call the cancelled callback.
    /// </summary>
    public abstract class BuyScreen : PanelScreen
    {
        public int[] HintPacks = { 5, 15, 40 };

        private Action _onPurchased;
        private Action _onCancelled;
        private bool _showHud;

        public void Load(Action onPurchased, Action onCancelled, bool showHud)
        {
            _onPurchased = onPurchased;
            _onCancelled = onCancelled;
            _showHud = showHud;
        }

        public override void Enter()
        {
            base.Enter();

            if (_showHud)
            {
                Game.Hud.Show();
            }
        }

        public override void Back()
        {
            _onCancelled();
        }

        protected void Awake()
        {
            var priceTags = GetComponentsInChildren<PriceTag>(true);
            for (var i = 0; i < priceTags.Length; i++)
            {
                var count = HintPacks[i];
                priceTags[i].Click += () => Buy(count);
            }
            transform.Find("CancelButton").GetComponent<Button>().Click += Back;
        }

        private void Buy(int count)
        {
            Store.Purchase("hints" + count, paid =>
            {
                if (!paid) { return; }

                Game.PlayerData.AddHints(count);
                _onPurchased();
            });
        }
    }
}
