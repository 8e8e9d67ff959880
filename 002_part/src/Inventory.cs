/*
 * Runs the in-game user interface for the player: it decides which window is shown, turns each
 * frame's keyboard, gamepad and touch-controller input into window toggles or gameplay actions,
 * sizes the quick-slot bar once at startup, redeems coupon codes over a web request, and saves or
 * exits. Opening a window usually goes through KillGUI, which hides the windows, HUD and GUI
 * camera before the caller activates its own panels. Closing goes through GameMode, which hides
 * the windows again and restores the HUD, player motor and locked cursor. Both set didClose, so
 * Update skips the next frame, and both keep storeOpened in step with the item store panel. Every
 * frame, isWindowOpen decides isPaused and whether gameplay input is handled at all.
 */
using UnityEngine;
using Blocksters.Terrain.Story;
using BlockStory.MiniJSON;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using Blocksters.Terrain.chunk;

/// <summary>
/// The coupon message buttons reach GameMode and ShowPurchaseDiamond by their names as strings, so
/// renaming those methods breaks the buttons without a compile error. Instance is set in Start for
/// other scripts to use.
/// </summary>
public class Inventory : MonoBehaviour {
    public GameObject progressBar;
    public TouchControl control;
    public CharacterMotor motor;

    public GameObject rightJoystick;
    public GameObject leftJoystick;

    public GameObject mainSettingsButton;

    public GameObject controlPage;

    public GameObject invChest;
    public GameObject invFurnace;
    public GameObject invCauldron;
    public GameObject invAnvil;
    public GameObject invColoringBlock;
    public GameObject invPlayerTool;
    public GameObject invPlayerTabs;
    public GameObject invPlayerSlots;
    public GameObject invCrafting;
    public GameObject invCraftPlayer;
    public GameObject invCraftTable;
    public GameObject invPetInventory;
    public GameObject invPetStorage;
    public GameObject invInventory;
    public GameObject invItemStore;

    public GameObject radar;

    public GameObject teleportList;
    public GameObject worldList;
    public GameObject bedList;

    public GameObject mogaWindow;
    public GameObject pictureWindow;
    public GameObject purchaseDiamondWindow;
    public GameObject moreDiamondWindow;
    public GameObject purchaseRecipeItemWindow;
    public GameObject purchaseItemWindow;
    public VerifyPurchase verifyPurchaseWindow;

    public GameObject hud;
    public GameObject quickSlotBar;

    public GameObject craftTableStorage;
    public GameObject coloringStorage;

    public GameObject tools;

    /// <summary>
    /// Starts as an empty array rather than null.
    /// </summary>
    public GameObject []functionButtons = new GameObject[0];

    public Camera guiCamera;
    public UICamera guiCameraScript;
    public UIPanel guiCameraPanel;
    public BlurEffect openWindowBlur;

    public GameObject inventorySlotOpen;
    public GameObject inventorySlotClosed;

    public GameObject inventoryGameObject;
    public GameObject statsGameObject;
    public GameObject playerStatisticGameObject;
    public GameObject fortunaWheelPanel;
    public GameObject fortunaWheelObject;
    public GameObject giftButton;
    public GameObject giftWindow;
    public GameObject dailyDiamondsWindow;

    public GameObject questGameObject;
    public GameObject questNPCGameObject;
    public GameObject achieveGameObject;

    public Camera settingsCamera;
    public UICamera settingsCameraScript;

    public GameObject petNameWindow;
    public UILabel petNameTitle;
    public UILabel petNameWindowLabel;
    public UILabel petNameInvLabel;
    public UIButtonMessage petNameMessage;
    public UIButtonMessage bedNameMessage;
    public UIButtonMessage couponMessage;

    public MogaManager moga;

    /// <summary>
    /// Ordered left to right. AdjustQuickSlotCount measures the first five entries, then hides and
    /// removes those past the unlocked count; SetQuickSlot and clickSlot index into whatever is
    /// left.
    /// </summary>
    public List<GameObject> quickSlots;

    public GameObject quickSlotModifier;
    public QuickSlotStorage quickSlotStorage;
    /// <summary>
    /// Index into quickSlots of the slot last picked by SetQuickSlot.
    /// </summary>
    private int currentQuickSlot = 0;
    /// <summary>
    /// True once a slot has been highlighted, so SetQuickSlot knows there is an old highlight to
    /// clear first.
    /// </summary>
    private bool currentQuickSlotActive = false;
    /// <summary>
    /// Starts true, so the ToggleQuickslot(false) call in AdjustQuickSlotCount does not return
    /// early and really disables the slot hotkeys.
    /// </summary>
    private bool quickSlotsEnabled = true;
    public UITable quickslotTable;

    public GameObject UseButton;
    public GameObject SummonButton;
    public GameObject PetRevivalButton;
    public GameObject BowButton;
    public GameObject GunButton;
    public SandClock ClockButton;
    public GameObject UnmountButton;
    public GameObject FlyButton;
    public FlyController flight;
    public GameObject JumpButton;
    public ElevatorActions ElevatorButtons;

    /// <summary>
    /// Set by ShowChest; GameMode sends it "CloseChest" and then clears it.
    /// </summary>
    private GameObject currentChest;
    /// <summary>
    /// Set by GameMode and KillGUI. Update sees it on the next frame, clears it and returns, so the
    /// button release that changed a window is not handled a second time.
    /// </summary>
    private bool didClose = false;
    /// <summary>
    /// Static switch shared with other scripts; while it is false, Update returns before reading
    /// any input.
    /// </summary>
    public static bool allowInput = true;

    /// <summary>
    /// Recomputed at the start of every Update from isWindowOpen and also sent as the "Pause"
    /// message.
    /// </summary>
    public static bool isPaused = false;

    private void Awake() {
        FlyButton.SetActive(true);
        JumpButton.SetActive(true);
        leftJoystick.SetActive(true);

        // isWindowOpen reads every window reference, so all of them must be assigned in the
        // inspector before Awake runs.
        if (!isWindowOpen()) {
            UICustomCursor.current.Visible = false;
            UICustomCursor.current.Locked = true;
        }

        // Bridge to the running Android activity; Exit uses it to call "exited" before the process
        // ends.
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        StartCoroutine(AdjustQuickSlotCount());
    }

    /// <summary>
    /// Works out how many quick slots fit in the area covered by quickSlotModifier's collider, then
    /// shrinks the bar to that count. Widths are summed in units of half a slot width (extents.x),
    /// so a slot lying fully inside the area adds 2.
    /// </summary>
    private IEnumerator AdjustQuickSlotCount() {
        // The slots are switched off for a frame and then on again before any bounds are read, so
        // the measurements below use their state after that re-enable.
        foreach (GameObject slot in quickSlots) { slot.SetActive(false); }
        yield return new WaitForEndOfFrame();
        foreach (GameObject slot in quickSlots) { slot.SetActive(true); }
        Vector3 pos = quickSlotModifier.transform.localPosition;
        // Moves the modifier to x = -37.5 scaled by UITransform.Ratio; its collider bounds (b1)
        // mark the width the bar may fill.
        quickSlotModifier.transform.localPosition = new Vector3(-37.5f * UITransform.Ratio,
            pos.y, pos.z);
        Bounds b1 = quickSlotModifier.collider.bounds;
        float unlockX = 0.0f;
        // Only indexes 0 to 4 are measured, so quickSlots must hold at least five entries.
        for (int x = 0; x < 5; x++) {
            GameObject slot = quickSlots[x];
            Bounds b0 = slot.collider.bounds;
            // extent is 95% of the slot's full width. A slot counts only if its left edge is no
            // more than that distance left of the area and its right edge no more than that
            // distance right of it.
            float extent = b0.extents.x * 2;
            extent *= 0.95f;
            if (b0.min.x > b1.min.x - extent && b0.max.x < b1.max.x + extent) {
                if (b0.min.x < b1.min.x) {
                    // A slot sticking out on the left adds the part of it inside the area, from 0
                    // to 2 half-widths. Example: half-width 10 with max.x 5 units past b1.min.x
                    // adds 0.5.
                    unlockX += Mathf.Clamp((b0.max.x - b1.min.x) / b0.extents.x, 0.0f, 2.0f);
                } else if (b0.max.x > b1.max.x) {
                    unlockX += Mathf.Clamp((b1.max.x - b0.min.x) / b0.extents.x, 0.0f, 2.0f);
                } else {
                    // When the first slot lies fully inside, the gap between the area's left edge
                    // and that slot is added in half-widths too, so room left over on the left
                    // still counts.
                    if (slot == quickSlots[0]) {
                        unlockX += (b0.min.x - b1.min.x) / b0.extents.x;
                    }
                    unlockX += 2.0f;
                }
            }
        }
        // Subtracts 1.4, rounds down and clamps to 4..10. Example: four slots fully inside plus
        // one half inside gives 8 + 1 = 9, and floor(7.6) = 7 slots unlocked; a total of 5.0 gives
        // floor(3.6) = 3, which is raised to 4.
        int unlocked = Mathf.Clamp(Mathf.FloorToInt(unlockX - 1.4f), 4, 10);
        int count = quickSlots.Count - 1;
        // Walks down from the last slot and hides each one at or beyond the unlocked count.
        for (int x = count; x >= unlocked; x--) {
            quickSlots[x].SetActive(false);
        }

        currentQuickSlot = 0;
        currentQuickSlotActive = false;
        // Resets the selection and disables the slot hotkeys, which stay off until a window calls
        // ToggleQuickslot(true).
        ToggleQuickslot(false);

        // Tells the storage how many slots remain usable.
        quickSlotStorage.unlocked = unlocked;
        quickslotTable.Reposition();
        // The table lays out the remaining slots once and is then destroyed with the modifier,
        // which served only for this measurement, so neither can move the slots again.
        DestroyImmediate(quickslotTable);
        DestroyImmediate(quickSlotModifier);

        // The hidden slots are destroyed one frame later, after the repositioned layout has been
        // rendered.
        yield return new WaitForEndOfFrame();
        for (int x = count; x >= unlocked; x--) {
            DestroyImmediate(quickSlots[x]);
        }
        if (unlocked < 10) {
            // Removes the entries for slots destroyed above. The range of 10 - unlocked assumes
            // quickSlots holds exactly ten entries, matching the upper clamp of 10.
            quickSlots.RemoveRange(unlocked, 10 - unlocked);
        }

        foreach (GameObject slot in quickSlots) {
            // Slot icons are shown only after the bar has been trimmed.
            slot.GetComponent<UIQuickStorageSlot>().icon.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Triggers a slot as a left click. It ignores indexes past the trimmed list and does nothing
    /// while the shared name-entry window is open, so typing in it cannot fire slots.
    /// </summary>
    private void clickSlot(int index) {
        if (index >= quickSlots.Count) { return; }
        if (petNameWindow.activeInHierarchy) { return; }
        quickSlots[index].SendMessage("OnLeftClick", SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// True when any listed window or panel is active in the hierarchy. Update uses it for isPaused
    /// and to block gameplay input, and GameMode or purchase-window closing is skipped or chosen
    /// based on it.
    /// </summary>
    public bool isWindowOpen() {
        return inventoryGameObject.activeInHierarchy ||
            statsGameObject.activeInHierarchy ||
            questNPCGameObject.activeInHierarchy ||
            questGameObject.activeInHierarchy ||
            achieveGameObject.activeInHierarchy ||
            dieGameObject.activeInHierarchy ||
            settingsCamera.gameObject.activeInHierarchy ||
            petNameWindow.activeInHierarchy ||
            bedList.activeInHierarchy ||
            teleportList.activeInHierarchy ||
            creativeBookGo.activeInHierarchy ||
            recipeBookGo.activeInHierarchy ||
            mogaWindow.activeInHierarchy ||
            pictureWindow.activeInHierarchy ||
            purchaseDiamondWindow.activeInHierarchy ||
            moreDiamondWindow.activeInHierarchy ||
            purchaseItemWindow.activeInHierarchy ||
            playerStatisticGameObject.activeInHierarchy ||
            fortunaWheelPanel.activeInHierarchy ||
            giftWindow.activeInHierarchy ||
            dailyDiamondsWindow.activeInHierarchy ||
            messageWindow.gameObject.activeInHierarchy ||
            storeNPC.activeInHierarchy;
    }

    /// <summary>
    /// Enables or disables the UIAutoButtonKey on each quick slot that has one. A call with the
    /// current state returns at once.
    /// </summary>
    private void ToggleQuickslot(bool enable) {
        if (quickSlotsEnabled == enable) { return; }
        quickSlotsEnabled = enable;
        foreach (GameObject go in quickSlots) {
            UIAutoButtonKey key = go.GetComponent<UIAutoButtonKey>();
            if (key != null) {
                key.enabled = enable;
            }
        }
    }

    /// <summary>
    /// Runs in a fixed order: pause state, input blockers, the skip frame after a close, inventory
    /// tab cycling, close or settings keys, window hotkeys, then gameplay actions once no window is
    /// open. Each branch that acts returns, so at most one action is taken per frame.
    /// </summary>
    private void Update() {
        isPaused = isWindowOpen();
        // Sent to the components on this GameObject every frame, not only when the value changes.
        SendMessage("Pause", isPaused);
        // While the death screen or the daily diamonds window is up, a text input has focus, or
        // allowInput is false, no input is handled at all.
        if (dieGameObject.activeInHierarchy ||
            (UIInput.current != null && UIInput.current.selected) ||
            allowInput == false || dailyDiamondsWindow.activeInHierarchy) {
            return;
        }
        // Consumes the frame after a window change so the same button release is not read again.
        if (didClose) { didClose = false; return; }
        // While the inventory is open, the shoulder buttons and the quick-slot keys cycle through
        // invTabs and wrap around. Example: with four tabs, "previous" from index 0 goes to 3 and
        // clicks that tab.
        if (inventoryGameObject.activeInHierarchy) {
            if (XboxController.GetButtonUp(XboxController.Button.BumperLeft) ||
                moga.GetButtonUp(102) && moga.version == 1 ||
                Input.GetButtonUp("Quick Slot Prev")) {
                --invTabIndex;
                if (invTabIndex < 0) { invTabIndex = invTabs.Length - 1; }
                invTabs[invTabIndex].SendMessage("OnClick");
                return;
            }
            if (XboxController.GetButtonUp(XboxController.Button.BumperRight) ||
                moga.GetButtonUp(103) && moga.version == 1 ||
                Input.GetButtonUp("Quick Slot Next")) {
                ++invTabIndex;
                if (invTabIndex >= invTabs.Length) { invTabIndex = 0; }
                invTabs[invTabIndex].SendMessage("OnClick");
                return;
            }
        }
        // Back-style buttons close the top window, or open settings when none of the listed
        // windows is open.
        if (Input.GetButtonUp("Settings") ||
            Input.GetButtonUp("Exit") ||
            RapeController.GetButtonUp(RapeController.Button.Back) ||
            RapeController.GetButtonUp(RapeController.Button.B) ||
            moga.GetButtonUp(108) ||
            moga.GetButtonUp(97)) {
            if (inventoryGameObject.activeInHierarchy ||
                settingsCamera.gameObject.activeInHierarchy ||
               questGameObject.activeInHierarchy ||
               statsGameObject.activeInHierarchy ||
                petNameWindow.activeInHierarchy ||
               bedList.activeInHierarchy ||
               teleportList.activeInHierarchy ||
               creativeBookGo.activeInHierarchy ||
               recipeBookGo.activeInHierarchy ||
               mogaWindow.activeInHierarchy ||
               pictureWindow.activeInHierarchy ||
               purchaseDiamondWindow.activeInHierarchy ||
               purchaseItemWindow.activeInHierarchy ||
               moreDiamondWindow.activeInHierarchy ||
               playerStatisticGameObject.activeInHierarchy ||
               fortunaWheelPanel.activeInHierarchy ||
               giftWindow.activeInHierarchy ||
               achieveGameObject.activeInHierarchy) {
                // Inside the inventory, the more-diamonds overlay is closed by itself first. The
                // inventory itself does not close while an item is being dragged.
                if (inventoryGameObject.activeInHierarchy) {
                    if (moreDiamondWindow.activeInHierarchy) {
                        ShowMoreDiamond();
                    } else if (UIItemSlot.draggedItem == null) {
                        didClose = true;
                        GameMode();
                    }
                } else if (purchaseDiamondWindow.activeInHierarchy) {
                    ShowPurchaseDiamond();
                } else {
                    didClose = true;
                    GameMode();
                }
            } else {
                // With none of the listed windows open, the same buttons open the settings screen.
                MainSettings();
            }
            return;
        }  else if (!inventoryGameObject.activeInHierarchy && isWindowOpen() &&
            (Input.GetButtonUp("Exit"))) {
            GameMode();
            return;
        } else if (Input.GetButtonUp("Inventory") || RapeController.GetButtonUp(RapeController.Button.Start) ||
            XboxController.GetButtonUp(XboxController.Button.LeftStick) ||
            moga.GetButtonUp(109) ||
            moga.GetButtonUp(106)) {
            ShowInventory();
            return;
        } else if (Input.GetButtonUp("Gift")) {
            ShowGiftPanel();
            return;
        } else if (Input.GetButtonUp("Recipe Book")) {
            InitRecipeBook();
            return;
        }
        // Achievements, stats, skill points and quests cannot be opened by hotkey in creative
        // worlds.
        if (MasterDatabase.instance.terrain.world.Mode != WorldMode.Creative) {
            // Each of these hotkeys toggles: it opens its panel, or returns to the game when that
            // panel is already up.
            if (Input.GetButtonUp("Achievements")) {
                if (!achieveGameObject.activeInHierarchy) {
                    ShowAchievePanel();
                } else {
                    GameMode();
                }
                return;
            } else if (Input.GetButtonUp("Stats") ||
                RapeController.GetButtonUp(RapeController.Button.Static) ||
                XboxController.GetButtonUp(XboxController.Button.RightStick)) {
                Debug.Log("--------------DDDD Press JORVEN");
                if (!playerStatisticGameObject.activeInHierarchy) {
                    Debug.Log("--------------DDDD Press JORVEN + 1");
                    ShowPlayerStatisticPanel();
                } else {
                    GameMode();
                }
                return;
            } else if (Input.GetButtonUp("Skill Points") || XboxController.DPadUpUp ||
                RapeController.DPadUpUp ||
                (moga.GetButtonUp(20) && moga.version == 1)) {
                if (!statsGameObject.activeInHierarchy) {
                    ShowStatsPanel();
                } else {
                    GameMode();
                }
                return;
            } else if (Input.GetButtonUp("Quests") || XboxController.DPadLeftUp ||
                (moga.GetButtonUp(21) && moga.version == 1)) {
                // Opening goes through QuestManager rather than ShowQuestPanel.
                if (!questGameObject.activeInHierarchy) { QuestManager.instance.OnQuestButton(); } else { GameMode(); }
                return;
            }
        }
        // Everything below is gameplay input, handled only while no window is open.
        if (isWindowOpen()) { return; }

        if (Input.GetButtonUp("Use") || XboxController.GetButtonUp(XboxController.Button.X)
            || RapeController.GetButtonUp(RapeController.Button.X)
            || moga.GetButtonUp(99)) {
            // Broadcast to every component under tools; a tool without a UseButton method is
            // skipped without error.
            tools.BroadcastMessage("UseButton", SendMessageOptions.DontRequireReceiver);
            return;
        }
        if(Input.GetButtonUp("Use Offhand")) {
            tools.BroadcastMessage("UseOffhand", SendMessageOptions.DontRequireReceiver);
            return;
        }
        // Unmounting is checked only while the player is mounted.
        if (PlayerMounted.isMounted) {
            if(Input.GetButtonUp("Unmount") ||
                XboxController.GetButtonUp(XboxController.Button.B) ||
                moga.GetButtonUp(97)) {
                PlayerMounted.UnMount();
                return;
            }
        }
        if (Input.GetButtonUp("Fly") ||
            XboxController.GetButtonUp(XboxController.Button.Y) ||
            moga.GetButtonUp(100)) {
            flight.ToggleFly();
            return;
        }

        // UICamera.currentCamera is set to the GUI camera first so the IsOver check below is made
        // against the GUI panel.
        UICamera.currentCamera = guiCamera;
        // Quick-slot scrolling (wheel, shoulder buttons or keys) works only while the cursor is
        // over the GUI panel. SetQuickSlot wraps the index, so scrolling past either end continues
        // from the other end.
        if (UICustomCursor.IsOver(guiCameraPanel)) {
            float wheel = Input.GetAxis("Mouse ScrollWheel");
            if (XboxController.GetButtonUp(XboxController.Button.BumperLeft) ||
                RapeController.GetButtonUp(RapeController.Button.L) ||
                (moga.GetButtonUp(102) && moga.version == 1) ||
                wheel < 0.0f ||
                Input.GetButtonUp("Quick Slot Prev")) {
                SetQuickSlot(currentQuickSlot - 1, true);
                return;
            }
            if (XboxController.GetButtonUp(XboxController.Button.BumperRight) ||
                RapeController.GetButtonUp(RapeController.Button.R) ||
                (moga.GetButtonUp(103) && moga.version == 1) ||
                wheel > 0.0f ||
                Input.GetButtonUp("Quick Slot Next")) {
                SetQuickSlot(currentQuickSlot + 1, true);
                return;
            }
        }
        // These d-pad and controller shortcuts open the achievements panel and the diamond
        // purchase window.
        if (XboxController.DPadDownUp ||
            (moga.GetButtonUp(19) && moga.version == 1)) {
            AchievementManager achiMgr = AchievementManager.instance;
            achiMgr.ShowPanel();
            return;
        }
        if (XboxController.DPadRightUp ||
            (moga.GetButtonUp(22) && moga.version == 1)) {
            ShowPurchaseDiamond();
        }
    }

    /// <summary>
    /// Passes the jump button state straight to the character motor.
    /// </summary>
    private void OnJump(bool pressed) {
        motor.SetInputJump(pressed);
    }

    /// <summary>
    /// Activate player controller.
    /// </summary>
    public void ActivatePlayerController() {
        motor.enabled = true;
    }



    /// <summary>
    /// Moves the highlight to a slot index, wrapping it into range, and clicks the slot. When
    /// onlyEquip is true, the click happens only if the slot's UIEquip reports it is not yet
    /// equipped, so every quick slot needs a UIEquip component.
    /// </summary>
    private void SetQuickSlot(int slot, bool onlyEquip) {
        if (currentQuickSlotActive) {
            UICamera.Highlight(quickSlots[currentQuickSlot], false);
        }
        currentQuickSlot = slot;
        // Wraps by one step only. Example: with 6 slots, -1 becomes 5 and 6 becomes 0; a value
        // such as -8 would stay out of range.
        if (currentQuickSlot < 0) {
            currentQuickSlot += quickSlots.Count;
        } else if (currentQuickSlot >= quickSlots.Count) {
            currentQuickSlot = 0;
        }
        UICamera.Highlight(quickSlots[currentQuickSlot], true);
        if (onlyEquip) {
            UIEquip equipable = quickSlots[currentQuickSlot].GetComponent<UIEquip>();
            if (!equipable.IsEquipped()) { clickSlot(currentQuickSlot); }
        } else {
            clickSlot(currentQuickSlot);
        }
        // Marked only after a highlight exists, so the next call clears it.
        currentQuickSlotActive = true;
    }

    /// <summary>
    /// Clears GUI highlights and switches between the open and closed slot indicators.
    /// </summary>
    private void ToggleInventory(bool open) {
        UICamera.ClearHighlights();
        inventorySlotOpen.SetActive(open);
        inventorySlotClosed.SetActive(!open);
    }

    /// <summary>
    /// Toggles the player's own inventory with the player crafting grid, tools and tabs, hiding
    /// every crafting-station panel and the chest panel.
    /// </summary>
    private void ShowInventory() {
        if (!inventoryGameObject.activeSelf) {
            Analytics.LogEvent("Show Inventory");
            // KillGUI runs first because it hides the HUD, quick-slot bar and GUI camera; the
            // lines below switch back on what the inventory needs.
            KillGUI();
            guiCamera.enabled = true;
            guiCameraScript.enabled = true;
            invInventory.SetActive(true);
            quickSlotBar.SetActive(true);
            invChest.SetActive(false);
            invPlayerTool.SetActive(true);
            invPlayerTabs.SetActive(true);
            invCraftPlayer.SetActive(true);
            invCraftTable.SetActive(false);
            invFurnace.SetActive(false);
            invCauldron.SetActive(false);
            invAnvil.SetActive(false);
            invColoringBlock.SetActive(false);
            invPetInventory.SetActive(false);
            ToggleQuickslot(true);
            ToggleInventory(true);
            inventoryGameObject.SetActive(true);
            UICustomCursor.current.Locked = false;
            // Runs after the inventory is active: the item grid stays hidden while the item store
            // panel is showing.
            invInventory.SetActive(!invItemStore.activeSelf);
        } else {
            GameMode();
        }
    }

    private void ShowHUDMenu() {
        UICustomCursor.current.Locked = false;
    }

    /// <summary>
    /// Opens the inventory with the chest panel, without calling KillGUI, so each panel is set here
    /// one by one. The chest is remembered so GameMode can send it "CloseChest".
    /// </summary>
    private void ShowChest(GameObject chest) {
        ToggleQuickslot(true);
        ToggleInventory(true);
        currentChest = chest;
        Analytics.LogEvent("Show Chest");
        hud.SetActive(false);
        quickSlotBar.SetActive(true);
        inventoryGameObject.SetActive(true);
        invPlayerTabs.SetActive(false);
        invCraftPlayer.SetActive(false);
        invCraftTable.SetActive(false);
        invFurnace.SetActive(false);
        invCauldron.SetActive(false);
        invAnvil.SetActive(false);
        invColoringBlock.SetActive(false);
        invChest.SetActive(true);
        invPetInventory.SetActive(false);
        invPlayerTool.SetActive(false);
        invInventory.SetActive(true);
        UICustomCursor.current.Locked = false;
        ToggleWindowBlur(true);
    }

    /// <summary>
    /// Opens the crafting-table view for the clicked block. The table storage loads that block's
    /// data before the panel becomes active.
    /// </summary>
    private void ShowCraft(BlockHit block) {
        ToggleQuickslot(true);
        ToggleInventory(true);
        Analytics.LogEvent("Show Craft");
        craftTableStorage.SendMessage("LoadData", block.location);
        hud.SetActive(false);
        quickSlotBar.SetActive(true);
        inventoryGameObject.SetActive(true);
        invPlayerTabs.SetActive(true);
        invCraftPlayer.SetActive(false);
        invChest.SetActive(false);
        invCraftTable.SetActive(true);
        invFurnace.SetActive(false);
        invCauldron.SetActive(false);
        invAnvil.SetActive(false);
        invColoringBlock.SetActive(false);
        invPetInventory.SetActive(false);
        invPlayerTool.SetActive(true);
        invInventory.SetActive(!invItemStore.activeSelf);
        UICustomCursor.current.Locked = false;
        ToggleWindowBlur(true);
    }

    /// <summary>
    /// Opens the furnace view. The block location is stored in static fields read by the output and
    /// notification components, so they act on this furnace. The item store is hidden here, and
    /// GameMode or KillGUI put it back from storeOpened when the furnace or cauldron panel is
    /// active at close.
    /// </summary>
    private void ShowFurnace(BlockHit block) {
        ToggleQuickslot(true);
        ToggleInventory(true);
        Analytics.LogEvent("Show Furnace");
        CraftingOutputSlotSpeedUp.location = block.location;
        Notify.location = block.location;
        hud.SetActive(false);
        quickSlotBar.SetActive(true);
        inventoryGameObject.SetActive(true);
        invPlayerTabs.SetActive(false);
        invPlayerSlots.SetActive(false);
        invCraftPlayer.SetActive(false);
        invCraftTable.SetActive(false);
        invFurnace.SetActive(true);
        invCauldron.SetActive(false);
        invAnvil.SetActive(false);
        invColoringBlock.SetActive(false);
        invChest.SetActive(false);
        invPetInventory.SetActive(false);
        invPlayerTool.SetActive(true);
        invInventory.SetActive(true);
        invCrafting.SetActive(true);
        invItemStore.SetActive(false);
        UICustomCursor.current.Locked = false;
        ToggleWindowBlur(true);
    }

    /// <summary>
    /// Same layout as the furnace, but it activates the cauldron panel; the block location goes to
    /// the same static fields.
    /// </summary>
    private void ShowCauldron(BlockHit block) {
        ToggleQuickslot(true);
        ToggleInventory(true);
        Analytics.LogEvent("Show Furnace");
        CraftingOutputSlotSpeedUp.location = block.location;
        Notify.location = block.location;
        hud.SetActive(false);
        quickSlotBar.SetActive(true);
        inventoryGameObject.SetActive(true);
        invPlayerTabs.SetActive(false);
        invPlayerSlots.SetActive(false);
        invCraftPlayer.SetActive(false);
        invCraftTable.SetActive(false);
        invFurnace.SetActive(false);
        invCauldron.SetActive(true);
        invAnvil.SetActive(false);
        invColoringBlock.SetActive(false);
        invChest.SetActive(false);
        invPetInventory.SetActive(false);
        invPlayerTool.SetActive(true);
        invInventory.SetActive(true);
        invCrafting.SetActive(true);
        invItemStore.SetActive(false);
        UICustomCursor.current.Locked = false;
        ToggleWindowBlur(true);
    }

    /// <summary>
    /// Opens the anvil view and stores the block location for the repair slot and notifications.
    /// The item store is hidden here, but the close path restores it only for the furnace and
    /// cauldron.
    /// </summary>
    private void ShowAnvil(BlockHit block) {
        ToggleQuickslot(true);
        ToggleInventory(true);
        Analytics.LogEvent("Show Anvil");
        RepairSlot.location = block.location;
        Notify.location = block.location;
        hud.SetActive(false);
        quickSlotBar.SetActive(true);
        inventoryGameObject.SetActive(true);
        invPlayerTabs.SetActive(false);
        invPlayerSlots.SetActive(false);
        invCraftPlayer.SetActive(false);
        invCraftTable.SetActive(false);
        invFurnace.SetActive(false);
        invCauldron.SetActive(false);
        invAnvil.SetActive(true);
        invColoringBlock.SetActive(false);
        invChest.SetActive(false);
        invPetInventory.SetActive(false);
        invPlayerTool.SetActive(true);
        invInventory.SetActive(true);
        invCrafting.SetActive(true);
        invItemStore.SetActive(false);
        UICustomCursor.current.Locked = false;
        ToggleWindowBlur(true);
    }

    /// <summary>
    /// Opens the coloring-block view for the clicked block after its storage has loaded that
    /// block's data.
    /// </summary>
    private void ShowColoringBlock(BlockHit block) {
        ToggleQuickslot(true);
        ToggleInventory(true);
        Analytics.LogEvent("Show Coloring Block");
        coloringStorage.SendMessage("LoadData", block.location);
        hud.SetActive(false);
        quickSlotBar.SetActive(true);
        inventoryGameObject.SetActive(true);
        invPlayerTabs.SetActive(false);
        invPlayerSlots.SetActive(false);
        invCraftPlayer.SetActive(false);
        invCraftTable.SetActive(false);
        invFurnace.SetActive(false);
        invCauldron.SetActive(false);
        invAnvil.SetActive(false);
        invColoringBlock.SetActive(true);
        invChest.SetActive(false);
        invPetInventory.SetActive(false);
        invPlayerTool.SetActive(true);
        invInventory.SetActive(true);
        invCrafting.SetActive(true);
        invItemStore.SetActive(false);
        // Shows the coloring index icon and hides the recipe and creative book icons when they are
        // assigned; GameMode and KillGUI reverse this.
        coloringIndexIcon.SetActive(true);

        if (recipeBookIcon != null) {
            recipeBookIcon.SetActive(false);
        }
        if (creativeBookIcon != null) {
            creativeBookIcon.SetActive(false);
        }
        UICustomCursor.current.Locked = false;
        ToggleWindowBlur(true);
    }

    /// <summary>
    /// The blur can be switched on only while allowWindowBlur is true; otherwise every call
    /// switches it off.
    /// </summary>
    public void ToggleWindowBlur(bool enable) {
        if (allowWindowBlur) {
            openWindowBlur.enabled = enable;
        } else {
            openWindowBlur.enabled = false;
        }
    }

    public void ShowQuestPanelNPC() {
        KillGUI();
        // KillGUI has just switched the blur on, so this panel turns it off again.
        ToggleWindowBlur(false);
        questNPCGameObject.SetActive(true);     
    }

    public void ShowQuestPanel() {
        KillGUI();
        questGameObject.SetActive(true);
    }

    public void ShowAchievePanel() {
        KillGUI();
        achieveGameObject.SetActive(true);
    }

    private void ShowStatsPanel() {
        KillGUI();
        Analytics.LogEvent("Show Stats");
        statsGameObject.SetActive(true);
        // Asks the components on this GameObject to collect stats; a missing receiver is not an
        // error.
        SendMessage("CollectStats", SendMessageOptions.DontRequireReceiver);
    }

    private void ShowPlayerStatisticPanel() {
        KillGUI();
        Analytics.LogEvent("Show Playerstats");
        Debug.Log("--------------DDDD Press JORVEN + 2");
        playerStatisticGameObject.SetActive(true);
    }

    private void ShowFortunaWheelPanel() {
        KillGUI();
        Analytics.LogEvent("Show Fortuna Wheel");
        fortunaWheelPanel.SetActive(true);
        fortunaWheelObject.SetActive(true);
    }

    /// <summary>
    /// Opens only while the gift button is shown, so the hotkey respects the same availability as
    /// the button.
    /// </summary>
    private void ShowGiftPanel() {
        if (!giftButton.activeInHierarchy) { return; }
        KillGUI();
        Analytics.LogEvent("Show Gift");
        giftWindow.SetActive(true);
    }

    /// <summary>
    /// Window and icon references used by the book, store and coloring methods below; the two book
    /// icons may be left unassigned and are null-checked everywhere they are used.
    /// </summary>
    public GameObject recipeBookGo;
    public GameObject creativeBookGo;
    public GameObject storeItemsGo;
    public GameObject storeNPC;
    public GameObject recipeBookIcon;
    public GameObject coloringIndexIcon;
    public GameObject creativeBookIcon;
    public RecipeBookManager recipeBookManager;

    private void ShowCreativeBook() {
        KillGUI();
        creativeBookGo.SetActive(true);
        Analytics.LogEvent("Show Creative");
    }

    /// <summary>
    /// ShowItemsStore and CloseItemsStore change the store panel only when its active state
    /// differs, without touching other windows.
    /// </summary>
    private void ShowItemsStore() {
        if (!storeItemsGo.activeSelf) {
            storeItemsGo.SetActive(true);
        }
    }

    private void CloseItemsStore() {
        if (storeItemsGo.activeSelf) {
            storeItemsGo.SetActive(false);
        }
    }

    public void ShowStoreNPC() {
        KillGUI();
        storeNPC.SetActive(true);
        Analytics.LogEvent("Show NPC Store");
    }

    /// <summary>
    /// Tab checkboxes of the recipe book; InitRecipeBook checks exactly one of them.
    /// </summary>
    public UICheckbox recipeBookStandard;
    public UICheckbox recipeBookFurnace;
    public UICheckbox recipeBookCauldron;
    public UICheckbox recipeBookAnvil;
    public UICheckbox recipeBookColoring;

    /// <summary>
    /// Toggles the recipe book. When it opens, it clears all tabs and then selects the one for the
    /// crafting panel that is open at that moment.
    /// </summary>
    private void InitRecipeBook() {
        if (!recipeBookGo.activeInHierarchy) {
            recipeBookStandard.isChecked = false;
            recipeBookFurnace.isChecked = false;
            recipeBookCauldron.isChecked = false;
            recipeBookAnvil.isChecked = false;
            recipeBookColoring.isChecked = false;

            // These checks must run before KillGUI below, which deactivates the station panels and
            // would leave only the default branch.
            if (invCraftPlayer.activeInHierarchy ||
                invCraftTable.activeInHierarchy) {
                recipeBookStandard.isChecked = true;
                ShowRecipeBookStandard();
            } else if (invFurnace.activeInHierarchy) {
                recipeBookFurnace.isChecked = true;
                ShowRecipeBookFurnace();
            } else if (invCauldron.activeInHierarchy) {
                recipeBookCauldron.isChecked = true;
                ShowRecipeBookCauldron();
            } else if (invAnvil.activeInHierarchy) {
                recipeBookAnvil.isChecked = true;
                ShowRecipeBookAnvil();
            } else if (invColoringBlock.activeInHierarchy) {
                recipeBookColoring.isChecked = true;
                ShowRecipeBookColoring();
            } else {
                recipeBookStandard.isChecked = true;
                ShowRecipeBookStandard();
            }

            KillGUI();
            recipeBookGo.SetActive(true);
        } else {
            CloseRecipeBook();
        }
    }

    private void ShowRecipeBookStandard() {
        recipeBookManager.Set(RecipieBookRecipe.eRecipeType.INVENTORY_CRAFTING);
        Analytics.LogEvent("Show Recipe Book");
    }

    private void ShowRecipeBookFurnace() {
        recipeBookManager.Set(RecipieBookRecipe.eRecipeType.FURNACE);
        Analytics.LogEvent("Show Furnace Recipe Book");
    }

    private void ShowRecipeBookCauldron() {
        recipeBookManager.Set(RecipieBookRecipe.eRecipeType.CAULDRON);
        Analytics.LogEvent("Show Cauldron Recipe Book");
    }

    private void ShowRecipeBookAnvil() {
        recipeBookManager.Set(RecipieBookRecipe.eRecipeType.ANVIL);
        Analytics.LogEvent("Show Anvil Recipe Book");
    }

    private void ShowRecipeBookColoring() {
        recipeBookManager.Set(RecipieBookRecipe.eRecipeType.COLORING_TABLE);
        Analytics.LogEvent("Show Coloring Table Recipe Book");
    }

    private void CloseRecipeBook() {
        GameMode();
    }

    /// <summary>
    /// Opens the settings screen and its button, after hiding the other windows.
    /// </summary>
    private void MainSettings() {
        KillGUI();        
        settingsCamera.gameObject.SetActive(true);
        mainSettingsButton.SetActive(true);
        Analytics.LogEvent("Show Settings");
    }

    /// <summary>
    /// Both lists live under teleportList, so the parent is activated along with the chosen list.
    /// </summary>
    public void ShowWorldList() {
        KillGUI();
        worldList.SetActive(true);
        teleportList.SetActive(true);
        Analytics.LogEvent("Show World teleport");
    }

    public void ShowBedList() {
        KillGUI();
        bedList.SetActive(true);
        teleportList.SetActive(true);
        Analytics.LogEvent("Show Bed teleport");
    }

    public void ShowMogaWindow() {
        StartCoroutine(_ShowMogaWindow());
    }

    /// <summary>
    /// Waits one second before replacing the GUI with the controller window; the coroutine belongs
    /// to this component and stops if it is disabled.
    /// </summary>
    private IEnumerator _ShowMogaWindow() {
        yield return new WaitForSeconds(1.0f);
        KillGUI();
        mogaWindow.SetActive(true);
    }

    public GameObject dieGameObject;

    /// <summary>
    /// Shows the death screen, fades to black and hides the other windows first.
    /// </summary>
    private void DiePanel(string msg) {
        KillGUI();
        bool rewardedDeath = false;
        if (rewardedDeath) {
            rewardedDiePanel.SetActive(true);
        } else {
            // A null or empty message falls back to the translated default text.
            nonRewardedDieLabel.text = string.IsNullOrEmpty(msg) ?
                T.UI("You DIED!!!") : msg;
            nonRewardedDiePanel.SetActive(true);
        }
        dieGameObject.SetActive(true);
        FadeDie.DoFade(Color.black, 2.0f);
    }

    public GameObject rewardedDiePanel;
    public UILabel nonRewardedDieLabel;
    public GameObject nonRewardedDiePanel;

    public void ShowPicture() {
        KillGUI();
        pictureWindow.SetActive(true);
        Analytics.LogEvent("Show Picture");
    }

    public HiResScreenShots screenShot;

    /// <summary>
    /// Toggles the diamond purchase window. When it opens over the inventory, the slot indicator is
    /// switched to closed before KillGUI hides the inventory.
    /// </summary>
    public void ShowPurchaseDiamond() {
        if (!purchaseDiamondWindow.activeInHierarchy) {
            if (inventoryGameObject.activeInHierarchy) {
                ToggleInventory(false);
            }
            KillGUI();
            purchaseDiamondWindow.SetActive(true);
            Analytics.LogEvent("Show Purchase Diamond");
        } else {
            // The GUI camera object is reactivated because ShowMoreDiamond may have deactivated
            // it, and the game resumes only when no other window is left open.
            purchaseDiamondWindow.SetActive(false);
            if (!isWindowOpen()) {
                guiCamera.gameObject.SetActive(true);
                GameMode();
            }
        }
    }

    /// <summary>
    /// Toggles an overlay without calling KillGUI, so it can sit over an open window. Only when no
    /// other window is open does it unlock the cursor and deactivate the GUI camera object.
    /// </summary>
    public void ShowMoreDiamond() {
        if (!moreDiamondWindow.activeInHierarchy) {
            if (!isWindowOpen()) {
                UICustomCursor.current.Locked = false;
                guiCamera.gameObject.SetActive(false);
            }
            moreDiamondWindow.SetActive(true);
            Analytics.LogEvent("Show More Diamond");
        } else {
            moreDiamondWindow.SetActive(false);
            if (!isWindowOpen()) {
                guiCamera.gameObject.SetActive(true);
                GameMode();
            }
        }
    }

    /// <summary>
    /// Clears the default button for key presses, then activates the window before passing it the
    /// trade, so Activate runs on an active object.
    /// </summary>
    public void ShowVerifyPurchase(GameObject reference, InvGameItem offerItem,
        InvGameItem askItem, string desc) {
        UIAutoButtonKey.currentDefault = null;
        verifyPurchaseWindow.gameObject.SetActive(true);
        verifyPurchaseWindow.Activate(reference, offerItem, askItem, desc);
    }

    /// <summary>
    /// Does nothing for a null experiment.
    /// </summary>
    public void ShowVerifyPurchase(ItemExperiment experiment, string desc) {
        if (experiment != null) {
            ShowVerifyPurchase(experiment.gameObject, experiment.OfferItem,
                experiment.AskItem, desc);
        }
    }

    public void CloseVerifyPurchase() {
        verifyPurchaseWindow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the other windows and opens the item purchase window; the sku argument is not read
    /// here.
    /// </summary>
    public void ShowPurchaseItem(string sku) {
        KillGUI();
        purchaseItemWindow.SetActive(true);
        Analytics.LogEvent("Show Purchase Item");
    }

    /// <summary>
    /// The bed, pet and coupon prompts share one window. Each opener sets the title and enables
    /// exactly one of the three button messages, which decides what the submit button does.
    /// </summary>
    public void ShowBedNamePanel() {
        KillGUI();
        petNameTitle.text = T.UI("Enter spawn point name");
        bedNameMessage.enabled = true;
        petNameMessage.enabled = false;
        couponMessage.enabled = false;
        petNameWindow.SetActive(true);
        Analytics.LogEvent("Show Bed Name");
    }

    public void ShowPetNamePanel() {
        KillGUI();
        petNameTitle.text = T.UI("Please enter pet name");
        // The field is prefilled with the current pet's name.
        petNameWindowLabel.text = PetNames.GetPetName(PetNames.current);
        bedNameMessage.enabled = false;
        petNameMessage.enabled = true;
        couponMessage.enabled = false;
        petNameWindow.SetActive(true);
        Analytics.LogEvent("Show Pet Name");
    }

    /// <summary>
    /// Opens the inventory beside a pet's storage panel. The panel is rebound and refreshed only
    /// when a different storage is passed.
    /// </summary>
    public void ShowPetInventoryDialog(ItemStorage storage) {
        ToggleQuickslot(true);
        UICamera.ClearHighlights();
        ToggleInventory(true);
        Analytics.LogEvent("Show Pet Inventory");
        hud.SetActive(false);
        quickSlotBar.SetActive(true);
        inventoryGameObject.SetActive(true);
        invPlayerTabs.SetActive(false);
        invPlayerTool.SetActive(false);
        invCraftPlayer.SetActive(false);
        invFurnace.SetActive(false);
        invChest.SetActive(false);
        invCraftTable.SetActive(false);
        invAnvil.SetActive(false);
        invInventory.SetActive(true);
        UIItemStorage storageHelper = invPetStorage.GetComponent<UIItemStorage>();
        if (storageHelper.storage != storage) {
            storageHelper.storage = storage;
            storageHelper.Refresh();
            // storage is expected to be an InventoryStorage; its storageName is read on the next
            // lines.
            petLockedRows.storage = (object)storage as InventoryStorage;
            ABTestingStorageExperiment experiment =
                invPetStorage.GetComponent<ABTestingStorageExperiment>();
            string storageName = ((object)storage as InventoryStorage).storageName;
            // Names the first three experiment variants after the storage, so the experiment needs
            // at least three. Example: storageName "Pet" gives "Pet Inventory Row 2" through "Pet
            // Inventory Row 4".
            experiment.variant[0].variantName = storageName + " Inventory Row 2";
            experiment.variant[1].variantName = storageName + " Inventory Row 3";
            experiment.variant[2].variantName = storageName + " Inventory Row 4";
        }
        invPetInventory.SetActive(true);
        UICustomCursor.current.Locked = false;
    }

    public StorageLockedRows playerLockedRows;
    public StorageLockedRows petLockedRows;

    /// <summary>
    /// couponCode is the text field read by RedeemCoupon; couponCodeText holds the formatted code
    /// between RedeemCoupon and ValidateCoupon.
    /// </summary>
    public UILabel couponCode;
    private string couponCodeText;

    public void ShowRedeemCoupon() {
        KillGUI();
        petNameTitle.text = T.UI("Enter Coupon Code");
        // Clears the shared input label, which may still hold a pet or bed name.
        petNameWindowLabel.text = string.Empty;
        bedNameMessage.enabled = false;
        petNameMessage.enabled = false;
        couponMessage.enabled = true;
        petNameWindow.SetActive(true);
    }

    /// <summary>
    /// Keeps only numeric characters and puts a hyphen before each group of three after the first.
    /// Example: "12a3456789" becomes "123-456-789"; input with no digits gives an empty code and no
    /// request is sent.
    /// </summary>
    public void RedeemCoupon() {
        StringBuilder sb = new StringBuilder();
        int i = 0;
        foreach (char c in couponCode.text) {
            if (char.IsNumber(c)) {
                if ((i > 0) && ((i % 3) == 0)) { sb.Append('-'); }
                ++i;
                sb.Append(c);
            }
        }
        couponCodeText = sb.ToString();
        // Closes the entry window before the request starts.
        GameMode();
        if (!string.IsNullOrEmpty(couponCodeText)) {
            StartCoroutine(ValidateCoupon());
        }
    }

    /// <summary>
    /// Sends the formatted code to a redeem endpoint and shows the result in the message window.
    /// </summary>
    private IEnumerator ValidateCoupon() {
        string url = "https://www.game-services.example/api/diamond/" + couponCodeText + "/redeem";
        Debug.Log("COUPON: url = " + url);
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Accept"] = "application/json";
        headers["Content-Type"] = "application/json";
        // Passing a one-byte body makes WWW send a POST with the JSON headers instead of a GET.
        WWW www = new WWW(url, new byte[1], headers);
        yield return www;

        // Windows are cleared only after the response arrives, just before the result message is
        // shown.
        KillGUI();

        string text = www.text;
        Debug.Log("COUPON: " + text);
        if (!string.IsNullOrEmpty(text)) {
            // The response must be a JSON object with an "amount" field. A positive amount awards
            // diamonds; zero, a negative number or an empty response shows the failure message.
            Dictionary<string, object> table =
                (Dictionary<string, object>)BlockStory.MiniJSON.Json.Deserialize(www.text);
            int amount = Convert.ToInt32(table["amount"]);
            Debug.Log("COUPON: Award " + amount + " Diamonds");
            if (amount > 0) {
                DiamondManager.Award(amount);

                // Only the OK button is shown, and it calls GameMode on this object by name.
                messageWindow.accept.visible = false;
                messageWindow.cancel.visible = false;
                messageWindow.ok.visible = true;
                messageWindow.ok.text = "Ok";
                messageWindow.ok.target = gameObject;
                messageWindow.ok.function = "GameMode";
                messageWindow.message = "Awarded " + amount + " Diamonds!";
                messageWindow.gameObject.SetActive(true);
            } else {
                CouponFailure();
            }
        } else {
            CouponFailure();
        }
    }

    /// <summary>
    /// Sets the two-button failure message: the accept button, labeled Cancel, returns to the game,
    /// and the cancel button, labeled Get More, opens the diamond purchase window. The same text is
    /// shown for any failed redemption.
    /// </summary>
    private void CouponFailure() {
        messageWindow.accept.visible = true;
        messageWindow.accept.text = T.UI("Cancel");
        messageWindow.accept.target = gameObject;
        messageWindow.accept.function = "GameMode";
        messageWindow.cancel.visible = true;
        messageWindow.cancel.text = T.UI("Get More");
        messageWindow.cancel.target = gameObject;
        messageWindow.cancel.function = "ShowPurchaseDiamond";
        messageWindow.ok.visible = false;
        messageWindow.message = T.UI("Coupon already redeemed.\n\nWould you like to purchase more Diamonds?");
        messageWindow.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Shared dialog used for coupon results; isWindowOpen counts it, and both GameMode and KillGUI
    /// hide it.
    /// </summary>
    public MessageWindowModifier messageWindow;

    /// <summary>
    /// Returns to gameplay. It hides the windows and station panels, restores the HUD, quick-slot
    /// bar and GUI camera, re-enables the player motor, closes any open chest, disables the slot
    /// hotkeys and blur, and hides and locks the cursor.
    /// </summary>
    public void GameMode() {
        // When a furnace or cauldron is open, their view had hidden the item store, so its saved
        // visibility is restored. From any other view, the current visibility is saved instead.
        if (invFurnace.activeSelf || invCauldron.activeSelf) {
            invItemStore.SetActive(storeOpened);
        } else {
            storeOpened = invItemStore.activeSelf;
        }

        mogaWindow       .SetActive(false);
        pictureWindow    .SetActive(false);
        creativeBookGo   .SetActive(false);
        recipeBookGo     .SetActive(false);

        petNameWindow    .SetActive(false);
        inventoryGameObject.SetActive(false);
        questGameObject  .SetActive(false);
        questNPCGameObject.SetActive(false);
        achieveGameObject.SetActive(false);
        statsGameObject  .SetActive(false);
        settingsCamera.gameObject.SetActive(false);
        dieGameObject    .SetActive(false);
        mainSettingsButton.SetActive(false);
        teleportList     .SetActive(false);
        worldList        .SetActive(false);
        bedList          .SetActive(false);
        playerStatisticGameObject.SetActive(false);
        fortunaWheelPanel.SetActive(false);
        fortunaWheelObject.SetActive(false);
        giftWindow.SetActive(false);
        pictureWindow    .SetActive(false);
        purchaseDiamondWindow.SetActive(false);
        moreDiamondWindow.SetActive(false);
        purchaseRecipeItemWindow.SetActive(false);
        verifyPurchaseWindow.gameObject.SetActive(false);
        invFurnace       .SetActive(false);
        invCauldron      .SetActive(false);
        invColoringBlock .SetActive(false);
        coloringIndexIcon.SetActive(false);
        invPetInventory  .SetActive(false);
        storeNPC         .SetActive(false);
        if (recipeBookIcon != null) {
            recipeBookIcon.SetActive(true);
        }
        if (creativeBookIcon != null) {
            creativeBookIcon.SetActive(true);
        }
        messageWindow.gameObject.SetActive(false);
        // Makes Update skip the next frame so the key that closed the window is not read again.
        didClose = true;

        ActivatePlayerController();
        guiCamera.enabled = true;
        guiCameraScript.enabled = true;
        hud.SetActive(true);
        quickSlotBar.SetActive(true);

        if (currentChest != null) {
            currentChest.SendMessage("CloseChest");
            currentChest = null;
        }

        // The on-screen joystick comes back only when no hardware controller is detected.
        if (!ControllerCheck.hasController) {
            leftJoystick.SetActive(true);
        }
        
        ToggleQuickslot(false);
        ToggleInventory(false);
        ToggleWindowBlur(false);
        UICustomCursor.current.Visible = false;
        UICustomCursor.current.Locked = true;
    }

    /// <summary>
    /// Clears the screen for a window about to open: it hides the windows, HUD, quick-slot bar and
    /// left joystick, disables the GUI camera and unlocks the cursor. Callers then activate only
    /// what their window needs.
    /// </summary>
    public void KillGUI() {
        // Same saving and restoring of the item store's visibility as in GameMode.
        if (invFurnace.activeSelf || invCauldron.activeSelf) {
            invItemStore.SetActive(storeOpened);
        } else {
            storeOpened = invItemStore.activeSelf;
        }

        // The GUI camera is disabled here, so callers such as ShowInventory must enable it again.
        guiCamera        .enabled = false;
        guiCameraScript  .enabled = false;
        hud              .SetActive(false);
        quickSlotBar     .SetActive(false);
        mogaWindow       .SetActive(false);
        pictureWindow    .SetActive(false);
        creativeBookGo   .SetActive(false);
        recipeBookGo     .SetActive(false);

        petNameWindow    .SetActive(false);
        inventoryGameObject.SetActive(false);
        questGameObject  .SetActive(false);
        questNPCGameObject.SetActive(false);
        achieveGameObject.SetActive(false);
        statsGameObject  .SetActive(false);
        settingsCamera.gameObject.SetActive(false);
        dieGameObject    .SetActive(false);
        mainSettingsButton.SetActive(false);
        teleportList     .SetActive(false);
        worldList        .SetActive(false);
        bedList          .SetActive(false);
        playerStatisticGameObject.SetActive(false);
        fortunaWheelPanel.SetActive(false);
        fortunaWheelObject.SetActive(false);
        giftWindow.SetActive(false);
        pictureWindow    .SetActive(false);
        purchaseDiamondWindow.SetActive(false);
        moreDiamondWindow.SetActive(false);
        verifyPurchaseWindow.gameObject.SetActive(false);
        invFurnace       .SetActive(false);
        invCauldron      .SetActive(false);
        invColoringBlock .SetActive(false);
        coloringIndexIcon.SetActive(false);
        invPetInventory  .SetActive(false);
        storeNPC         .SetActive(false);
        if (recipeBookIcon != null) {
            recipeBookIcon.SetActive(true);
        }
        if (creativeBookIcon != null) {
            creativeBookIcon.SetActive(true);
        }
        messageWindow.gameObject.SetActive(false);
        if (leftJoystick != null) {
            leftJoystick.SetActive(false);
        }
        UICustomCursor.current.Locked = false;
        // The blur goes through ToggleWindowBlur, so it stays off unless allowWindowBlur is set.
        ToggleWindowBlur(true);
        didClose = true;
        // Switching the motor off and on runs its OnDisable and OnEnable callbacks while leaving
        // it enabled.
        motor.enabled = false;
        motor.enabled = true;

    }

    /// <summary>
    /// When focus changes and no window is open, the cursor is hidden and locked again.
    /// </summary>
    private void OnApplicationFocus(bool focusStatus) {
        if (!isWindowOpen()) {
            UICustomCursor.current.Visible = false;
            UICustomCursor.current.Locked = true;
        }
    }

    public TouchLook[] touchLook;

    /// <summary>
    /// Selects the look-control scheme: "Drag" enables the touch-look components, "Joy" the right
    /// joystick, "Tilt" device tilt. The other schemes are switched off, and any other string
    /// changes nothing.
    /// </summary>
    public void Rotation(string type) {
        if (type == "Drag") {
            foreach (TouchLook look in touchLook) {
                look.enabled = true;
            }
            this.control.tiltRotation = false;
            this.control.joyRotation = false;
            rightJoystick.SetActive(false);
        } else if (type == "Joy") {
            rightJoystick.SetActive(true);
            foreach (TouchLook look in touchLook) {
                look.enabled = false;
            }
            this.control.tiltRotation = false;
            this.control.joyRotation = true;
        } else if (type == "Tilt") {
            this.control.joyRotation = false;
            foreach (TouchLook look in touchLook) {
                look.enabled = false;
            }
            this.control.tiltRotation = true;
            rightJoystick.SetActive(false);
        }
    }

    /// <summary>
    /// Stores the current reading as the zero point; FixedUpdate subtracts it.
    /// </summary>
    private void CalibrateTilt() {
        control.tilt.calibrate = GetCurrentAcceleration();
    }

    private void ExitToMenuWithoutSaving() {
        StartCoroutine(MenuNotSavingExit());
    }

    private void ExitToMenu() {
        StartCoroutine(MenuExit());
    }

    private void ExitToDesctop() {
        StartCoroutine(Exit());
    }

    /// <summary>
    /// Closes the windows, tells the Player-tagged object to save its character data, and saves the
    /// current character prefs.
    /// </summary>
    private void Save() {
        GameMode();
        
        GameObject.FindWithTag("Player").BroadcastMessage("SaveCharacterData");
        CharPrefs.Current().Save();
    }

    /// <summary>
    /// Leaves for the "Menu" scene after one second without saving anything.
    /// </summary>
    private IEnumerator MenuNotSavingExit() {
        KillGUI();
        yield return new WaitForSeconds(1.0f);
        LevelLoadFade.FadeAndLoadLevel("Menu", Color.black, 2f, 2f, progressBar);
    }
    
    /// <summary>
    /// Saves the character first, then clears the GUI and loads "Menu" after one second.
    /// </summary>
    private IEnumerator MenuExit() {
        GameObject.FindWithTag("Player").BroadcastMessage("SaveCharacterData");
        CharPrefs.Current().Save();
        KillGUI();

        yield return new WaitForSeconds(1.0f);
        LevelLoadFade.FadeAndLoadLevel("Menu", Color.black, 2f, 2f, progressBar);
    }

    /// <summary>
    /// Saves the character, stores the diamond count under "Save Diamond" and flushes PlayerPrefs
    /// before notifying the activity and ending the process.
    /// </summary>
    private IEnumerator Exit() {
        GameObject.FindWithTag("Player").BroadcastMessage("SaveCharacterData");
        CharPrefs.Current().Save();
        Debug.Log("-----------------DDDDD Application.Quit()");
        PlayerPrefs.SetInt("Save Diamond", DiamondManager.value);
        Debug.Log("------------DDD DiamondManager.value=" + DiamondManager.value);
        PlayerPrefs.Save();
        jo.Call("exited");
        KillGUI();
        // The GUI is cleared two seconds before the process is killed.
        yield return new WaitForSeconds(2.0f);

        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    /// <summary>
    /// These six methods open app store pages through Application.OpenURL and log which one was
    /// chosen.
    /// </summary>
    private void RateApp() {
        Debug.Log("Sending to Google Play for light", this);
        Application.OpenURL("market://details?id=YOUR_LITE_APP_ID");
    }

    private void ByFull() {
        Debug.Log("Sending to Google Play for buy", this);
        Application.OpenURL("market://details?id=YOUR_FULL_APP_ID");
    }

    private void RateAppAmazon() {
        Debug.Log("Sending to Amazon for light", this);
        Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=YOUR_LITE_APP_ID");
    }

    private void ByFullAmazon() {
        Debug.Log("Sending to Amazon for buy", this);
        Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=YOUR_FULL_APP_ID");
    }

    private void RateAppApple() {
        Debug.Log("Sending to Apple for light", this);
        Application.OpenURL("itms-apps://itunes.com/apps/YOUR_LITE_APP_NAME");
    }

    private void ByFullApple() {
        Debug.Log("Sending to Apple for buy", this);
        Application.OpenURL("itms-apps://itunes.com/apps/YOUR_FULL_APP_NAME");
    }

    /// <summary>
    /// On desktop, editor and web platforms the tilt is simulated from the cursor position;
    /// elsewhere the device accelerometer is used.
    /// </summary>
    private Vector3 GetCurrentAcceleration() {
        if (Application.platform == RuntimePlatform.FlashPlayer ||
            Application.platform == RuntimePlatform.LinuxPlayer ||
            Application.platform == RuntimePlatform.NaCl ||
            Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.OSXWebPlayer ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.WindowsWebPlayer) {
            Vector2 v = (Vector2)UICustomCursor.current.Position;
            // Example: on a 1920x1080 screen, a cursor at (960, 540) gives (0.5, 0.5, 0); moving
            // right lowers y, and moving up raises x.
            Vector3 acc = new Vector3(v.y / Screen.height, 1.0f - v.x / Screen.width);
            return acc;
        } else {
            return Input.acceleration;
        }
    }
    public GameObject tiltDot;

    /// <summary>
    /// While the controls page is open, it moves tiltDot to show the calibrated tilt.
    /// </summary>
    private void FixedUpdate() {
        if (controlPage == null) { return; }
        if (controlPage.activeInHierarchy) {
            Vector3 pos = (GetCurrentAcceleration() - control.tilt.calibrate) *
                control.tilt.sensitivity;
            pos.z = 0;
            // The offset is kept within unit length so the dot stays within 100 units of the
            // center. Example: an offset of (0.3, 0.4) with sensitivity 2 gives (0.6, 0.8), length
            // exactly 1, so it is not normalized.
            if (pos.sqrMagnitude > 1.0f) {
                pos.Normalize();
            }
            
            // x and y are swapped and scaled by 100: the (0.6, 0.8) example places the dot at
            // (-80, 60).
            Vector3 newPos = new Vector3(-pos.y * 100.0f, pos.x * 100.0f,
                tiltDot.transform.localPosition.z);

            tiltDot.transform.localPosition = newPos;
        }
    }
    /// <summary>
    /// Publishes the static Instance, clears UI selection, and hides the inventory only after the
    /// first frame has ended, so it starts active for that frame.
    /// </summary>
    private System.Collections.IEnumerator Start() {
        Instance = this;
        UICamera.selectedObject = null;
        yield return new WaitForEndOfFrame();
        inventoryGameObject.SetActive( false );
        // Hands Digger the loot component from the object tagged "DiamondMineDrop"; that tag must
        // exist in the scene.
        Digger.dropChance = GameObject.FindWithTag("DiamondMineDrop").GetComponent<ItemDropLoot>();
    }


    /// <summary>
    /// Index of the inventory tab last clicked through the controller tab cycling in Update.
    /// </summary>
    private int invTabIndex = 0;
    public GameObject[] invTabs;
    private AndroidJavaClass jc;
    private AndroidJavaObject jo;
    /// <summary>
    /// Whether the item store was showing when the last window closed from a view other than the
    /// furnace or cauldron.
    /// </summary>
    private bool storeOpened = false;
    public static Inventory Instance;
    /// <summary>
    /// Off by default, which keeps the window blur disabled in every ToggleWindowBlur call.
    /// </summary>
    public bool allowWindowBlur = false;
}
