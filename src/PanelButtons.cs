/*
 * Places the in-game HUD pieces (coin frame, pause button, attack-button panel, and the
 * final-attack and bomb buttons inside that panel) according to two layout choices stored in
 * DataManager.instance.playerInfo. Refresh copies both stored integers, casts them to
 * PANEL_POSITION and BUTTON_POSITION, and then runs two switches in order. The first switch pins
 * each top-level element to a screen corner. The second switch resizes the attack panel and pins
 * the two buttons to corners inside it. OnEnable calls Refresh, so the saved layout is reapplied
 * every time the HUD is activated.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelButtons : MonoBehaviour
{
    /// <summary>
    /// Copied from playerInfo on each Refresh; the fields are only read inside that call.
    /// </summary>
    PANEL_POSITION panelPosition;
    public RectTransform panelCoinFrame;
    public RectTransform buttonPause;
    public RectTransform panelAttackButton;
    BUTTON_POSITION buttonPosition;
    public RectTransform buttonFinalAttack;
    public RectTransform buttonBomb;

    private void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        // A stored value that matches no case skips that switch and leaves those rect transforms
        // as they were.
        panelPosition = (PANEL_POSITION)DataManager.instance.playerInfo.panelPosition;
        buttonPosition = (BUTTON_POSITION)DataManager.instance.playerInfo.buttonPosition;

        // In every case the pivot equals the anchor, so anchoredPosition is the offset of the
        // element's own corner from that screen corner. For example, BOTTOM_LEFT gives pause pivot
        // (1,1) at (-50,-50), which puts its top-right corner 50 px left of and 50 px below the
        // screen's top-right corner.
        switch (panelPosition)
        {
            // The attack panel sits bottom-left, 50 px in and 80 px up, while the coin frame and
            // pause button share the top edge.
            case PANEL_POSITION.BOTTOM_LEFT:
                panelCoinFrame.pivot = new Vector2(0, 1);
                panelCoinFrame.anchorMin = new Vector2(0, 1);
                panelCoinFrame.anchorMax = new Vector2(0, 1);
                panelCoinFrame.anchoredPosition = new Vector2(50, -50);

                buttonPause.pivot = Vector2.one;
                buttonPause.anchorMin = Vector2.one;
                buttonPause.anchorMax = Vector2.one;
                buttonPause.anchoredPosition = new Vector2(-50, -50);

                panelAttackButton.pivot = Vector2.zero;
                panelAttackButton.anchorMin = Vector2.zero;
                panelAttackButton.anchorMax = Vector2.zero;
                panelAttackButton.anchoredPosition = new Vector2(50, 80);
                break;

            // This has the same top row as BOTTOM_LEFT; only the attack panel is mirrored to the
            // bottom-right, hence x = -50.
            case PANEL_POSITION.BOTTOM_RIGHT:
                panelCoinFrame.pivot = new Vector2(0, 1);
                panelCoinFrame.anchorMin = new Vector2(0, 1);
                panelCoinFrame.anchorMax = new Vector2(0, 1);
                panelCoinFrame.anchoredPosition = new Vector2(50, -50);

                buttonPause.pivot = Vector2.one;
                buttonPause.anchorMin = Vector2.one;
                buttonPause.anchorMax = Vector2.one;
                buttonPause.anchoredPosition = new Vector2(-50, -50);

                panelAttackButton.pivot = new Vector2(1, 0);
                panelAttackButton.anchorMin = new Vector2(1, 0);
                panelAttackButton.anchorMax = new Vector2(1, 0);
                panelAttackButton.anchoredPosition = new Vector2(-50, 80);
                break;
            // The TOP cases move the coin frame and pause button to the bottom edge. The coin
            // frame gets no vertical inset (y = 0), while pause keeps 50 px.
            case PANEL_POSITION.TOP_LEFT:
                panelCoinFrame.pivot = Vector2.zero;
                panelCoinFrame.anchorMin = Vector2.zero;
                panelCoinFrame.anchorMax = Vector2.zero;
                panelCoinFrame.anchoredPosition = new Vector2(50, 0);

                buttonPause.pivot = new Vector2(1, 0);
                buttonPause.anchorMin = new Vector2(1, 0);
                buttonPause.anchorMax = new Vector2(1, 0);
                buttonPause.anchoredPosition = new Vector2(-50, 50);

                panelAttackButton.pivot = new Vector2(0, 1);
                panelAttackButton.anchorMin = new Vector2(0, 1);
                panelAttackButton.anchorMax = new Vector2(0, 1);
                panelAttackButton.anchoredPosition = new Vector2(50, -80);
                break;
            case PANEL_POSITION.TOP_RIGHT:
                panelCoinFrame.pivot = Vector2.zero;
                panelCoinFrame.anchorMin = Vector2.zero;
                panelCoinFrame.anchorMax = Vector2.zero;
                panelCoinFrame.anchoredPosition = new Vector2(50, 0);

                buttonPause.pivot = new Vector2(1, 0);
                buttonPause.anchorMin = new Vector2(1, 0);
                buttonPause.anchorMax = new Vector2(1, 0);
                buttonPause.anchoredPosition = new Vector2(-50, 50);

                // The attack panel is pinned to the top-right, 50 px in and 80 px down.
                panelAttackButton.pivot = Vector2.one;
                panelAttackButton.anchorMin = Vector2.one;
                panelAttackButton.anchorMax = Vector2.one;
                panelAttackButton.anchoredPosition = new Vector2(-50, -80);
                break;
        }

        // This switch must run after the first one, because SetSizeWithCurrentAnchors works from
        // the anchors already set there. With anchorMin equal to anchorMax, the panel ends up
        // exactly the given width and height, growing away from its pivot corner.
        switch (buttonPosition)
        {
            case BUTTON_POSITION.FA_UP_BOMB_DOWN:
                // Vertical layouts make the panel 250 wide by 540 tall; the left/right layouts
                // below swap this to 540 by 250.
                panelAttackButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 250f);
                panelAttackButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 540f);

                // Zero offsets put each button flush in a corner of the attack panel: final attack
                // top-left, bomb bottom-left.
                buttonFinalAttack.pivot = new Vector2(0, 1);
                buttonFinalAttack.anchorMin = new Vector2(0, 1);
                buttonFinalAttack.anchorMax = new Vector2(0, 1);
                buttonFinalAttack.anchoredPosition = new Vector2(0, 0);

                buttonBomb.pivot = Vector2.zero;
                buttonBomb.anchorMin = Vector2.zero;
                buttonBomb.anchorMax = Vector2.zero;
                buttonBomb.anchoredPosition = new Vector2(0, 0);
                break;
            case BUTTON_POSITION.FA_DOWN_BOMB_UP:
                panelAttackButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 250f);
                panelAttackButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 540f);
                
                buttonFinalAttack.pivot = new Vector2(0, 0);
                buttonFinalAttack.anchorMin = new Vector2(0, 0);
                buttonFinalAttack.anchorMax = new Vector2(0, 0);
                buttonFinalAttack.anchoredPosition = new Vector2(0, 0);

                buttonBomb.pivot = new Vector2(0, 1);
                buttonBomb.anchorMin = new Vector2(0, 1);
                buttonBomb.anchorMax = new Vector2(0, 1);
                buttonBomb.anchoredPosition = new Vector2(0, 0);
                break;
            case BUTTON_POSITION.FA_LEFT_BOMB_RIGHT:
                panelAttackButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 540f);
                panelAttackButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 250f);

                // Both buttons sit on the panel's bottom edge: final attack at the left corner,
                // bomb at the right.
                buttonFinalAttack.pivot = new Vector2(0, 0);
                buttonFinalAttack.anchorMin = new Vector2(0, 0);
                buttonFinalAttack.anchorMax = new Vector2(0, 0);
                buttonFinalAttack.anchoredPosition = new Vector2(0, 0);

                buttonBomb.pivot = new Vector2(1, 0);
                buttonBomb.anchorMin = new Vector2(1, 0);
                buttonBomb.anchorMax = new Vector2(1, 0);
                buttonBomb.anchoredPosition = new Vector2(0, 0);
                break;
            case BUTTON_POSITION.FA_RIGHT_BOMB_LEFT:
                panelAttackButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 540f);
                panelAttackButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 250f);

                buttonFinalAttack.pivot = new Vector2(1, 0);
                buttonFinalAttack.anchorMin = new Vector2(1, 0);
                buttonFinalAttack.anchorMax = new Vector2(1, 0);
                buttonFinalAttack.anchoredPosition = new Vector2(0, 0);

                buttonBomb.pivot = new Vector2(0, 0);
                buttonBomb.anchorMin = new Vector2(0, 0);
                buttonBomb.anchorMax = new Vector2(0, 0);
                buttonBomb.anchoredPosition = new Vector2(0, 0);
                break;
        }
    }
}
