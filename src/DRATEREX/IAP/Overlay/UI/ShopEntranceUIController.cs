/*
 * Controls the starter UI. The constructor initializes the UI and wires its shop button, and
 * clicks call the open-shop callback unless the screen is covered. Backend data decides whether
 * the exclamation point shows.
 */
using System;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
    public class ShopEntranceUIController
    {
        private readonly IStarterUI _ui;
        private readonly System.Action _openShopAction;
        private readonly IScreenInfo _screenInfo;
        private IAPBackendData _data;

        public ShopEntranceUIController(IStarterUI ui, System.Action onOpenShop, IScreenInfo screenInfo)
        {
            _ui = ui;
            _ui.Initialize();
            // The button handler is assigned directly, replacing any handler the button already
            // had.
            _ui.ShopButton.Click = ButtonClicked;
            _screenInfo = screenInfo;
            _openShopAction = onOpenShop;
        }

        public void ShowUI()
        {
            _ui.Show();
        }

        public void HideUI()
        {
            _ui.Hide();
        }

        public void ButtonClicked()
        {
            // A click while the screen is covered is ignored.
            if (_screenInfo.IsScreenCovered()) return;

            _openShopAction();
        }

        public void DoBackendDataLoaded(IAPBackendData data)
        {
            if (data.ExclamationPointDisplayed)
            {
                _ui.DisplayExclamationPoint();
            }
            else
            {
                _ui.HideExclamationPoint();
            }
        }
    }
}
