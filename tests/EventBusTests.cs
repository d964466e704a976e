/*
 * Drives the top border's tab and back buttons against the panels singleton, and checks the event
 * manager's listener rules. BuildTopBar creates the panels, the panel view container and the top
 * border inside one engine build, then steps once so they start before any click. The first test
 * goes shop, back and back over two visits of the Game scene. It then reads the manager's private
 * listener table to count what is left for the panel-switch event. The second test registers a
 * destroyed listener and a live one, and posts again from inside a handler.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The menus' event bus: the level map and shop tabs, the back button, and the bus's own rules.
/// </summary>
public class EventBusTests : GameTest
{
    /// <summary>
    /// Set by BuildTopBar and replaced on each call, so after the second visit they point at the
    /// new scene's objects.
    /// </summary>
    GameObjectSingleTon panels;
    TopBorder topBorder;

    void BuildTopBar()
    {
        EngineHost.Build(() =>
        {
            panels = new GameObject("Panels").AddComponent<GameObjectSingleTon>();
            panels.LevelMapMenu = new GameObject("LevelMapMenu");
            panels.ShopMenu = new GameObject("ShopMenu");
            // The shop and loading panels start hidden, so the assertions after each click see a
            // change from the initial state.
            panels.ShopMenu.SetActive(false);
            panels.LoadingPanel = new GameObject("LoadingPanel");
            panels.LoadingPanel.SetActive(false);
            new GameObject("PanelViewContainer").AddComponent<PanelViewContainer>();
            topBorder = new GameObject("TopBorder").AddComponent<TopBorder>();
        });
        // The step runs the frame in which the new components start, before the test clicks
        // anything.
        EngineHost.Step();
    }

    [Fact]
    public void TheTabsSwitchThePanelsAndBackLeavesForTheMenu()
    {
        BuildTopBar();

        topBorder.ShopButtonClick();
        Assert.True(panels.ShopMenu.activeSelf);
        Assert.False(panels.LevelMapMenu.activeSelf);

        topBorder.BackButtonClick();
        Assert.False(panels.ShopMenu.activeSelf);
        Assert.True(panels.LevelMapMenu.activeSelf);
        // The first back only returns from the shop to the level map, and no level is loaded yet.
        Assert.Null(EngineHost.LoadedLevel);

        // A second back from the level map shows the loading panel; the menu level is loaded on
        // the next step.
        topBorder.BackButtonClick();
        Assert.True(panels.LoadingPanel.activeSelf);
        EngineHost.Step();
        Assert.Equal("Menu", EngineHost.LoadedLevel);
        // The manager is still there after the load, and the rest of the test keeps using its
        // Instance.
        Assert.True(EventManager.Instance != null);

        // The Game scene again: the first visit's listeners are dead and dropped on the way back.
        BuildTopBar();
        topBorder.ShopButtonClick();
        Assert.True(panels.ShopMenu.activeSelf);
        topBorder.LevelMapButtonClick();
        topBorder.BackButtonClick();
        EngineHost.Step();
        // One menu load per visit, so two in total.
        Assert.Equal(new[] { "Menu", "Menu" }, EngineHost.LoadedLevels);
        // Listeners is private, so it is read through GetField.
        var listeners = EventManager.Instance.GetField<Dictionary<EVENT_TYPE, List<EventManager.OnEvent>>>("Listeners");
        // Exactly one listener for the switch event means the first visit's destroyed top border
        // was removed and only the new one stays.
        Assert.Single(listeners[EVENT_TYPE.SWITCH_TACTICS_VIEW_PANEL]);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// A listener that counts its calls; once, from inside its handler, it subscribes again to
    /// the event being posted and posts another one.
    /// </summary>
    class Listener : MonoBehaviour
    {
        public int Calls;
        public bool PostOnce;

        /// <summary>
        /// Re-adding itself and posting another event while a dispatch is running must neither
        /// break that dispatch nor call this handler again for the same post.
        /// </summary>
        public void Handler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
        {
            Calls++;
            if (!PostOnce) return;
            // Cleared before the nested post, so the nested call to this handler does not repeat
            // the step.
            PostOnce = false;
            EventManager.Instance.AddListener(Event_Type, Handler);
            EventManager.Instance.PostNotification(EVENT_TYPE.SHIP_BAG_BUTTONS_STATE, this);
        }
    }

    [Fact]
    public void DestroyedListenersAreSkippedAndAHandlerMayPostAgain()
    {
        Listener gone = new GameObject("Gone").AddComponent<Listener>();
        Listener kept = new GameObject("Kept").AddComponent<Listener>();
        EventManager.Instance.AddListener(EVENT_TYPE.SHOW_MONEY_COUNT, gone.Handler);
        EventManager.Instance.AddListener(EVENT_TYPE.SHOW_MONEY_COUNT, kept.Handler);
        EventManager.Instance.AddListener(EVENT_TYPE.SHIP_BAG_BUTTONS_STATE, kept.Handler);
        Object.Destroy(gone.gameObject);
        // The destroy takes effect at this step, so gone is a dead object that was never removed
        // from the listener list.
        EngineHost.Step();

        kept.PostOnce = true;
        EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_MONEY_COUNT, kept);
        // Nothing listens to SUPER_SHOP_EVENT here, so this post adds no calls.
        EventManager.Instance.PostNotification(EVENT_TYPE.SUPER_SHOP_EVENT, kept, 1);

        Assert.Equal(0, gone.Calls);
        // Two calls: one for the money post and one for the bag-buttons post made inside it. The
        // handler re-added during the first dispatch was not run again for that post.
        Assert.Equal(2, kept.Calls);
    }
}
