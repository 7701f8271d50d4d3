/*
 * Shows the selected active item, the passive item labels and, once an event flag is set, the
 * equipped key item's charged attack on the HUD. Refresh rebuilds the texts and icons from
 * GameData.inventory, briefly lights the Light and Charge sprites, and refreshes every HUDRender
 * found under the parent. FixedUpdate then fades those sprites and eases back the item text's
 * horizontal nudge. The object registers itself as MainScr.ItemHudObj so that ItemSparkle can call
 * Refresh after a pickup.
 */
using UnityEngine;
using UnityEngine.UI;

//Most of this thing is for changing the updated item has on the hud
public class ItemHUD : MonoBehaviour {
    HUDRender[] hudRenders;
    public Sprite[] flowerPercentage;
    public Image itemIcon; //What theIcon for the item that materialize on the left top corner (above the Fleur de lis)
    public Text itemUses;
    Vector3 activeItemInitPos;
    /// <summary>
    /// Static horizontal nudge added to the item text; any code can set it, and FixedUpdate decays
    /// it toward 0.
    /// </summary>
    public static float activeItemOffsetPos;
    public Image specialIcon;
    public Text specialUses;
    public Image[] passiveIcons;
    public Text[] passiveItems;
    public Image LightSpr;
    Color LightAlpha;
    public Image ChargeSpr;
    Color ChargeAlpha;
    public CanvasGroup specialCanvasGroup;
    //_________________________________________________________________________________________________________

    void Awake() {
        hudRenders = transform.parent.GetComponentsInChildren<HUDRender>();
    }
    void Start() {
        activeItemInitPos = itemUses.transform.localPosition;
        MainScr.ItemHudObj = transform.gameObject;

        // Working copies of the two sprite colours with alpha 0, so the sprites stay hidden until
        // Refresh raises the alpha.
        LightAlpha = LightSpr.color;
        LightAlpha.a = 0f;

        ChargeAlpha = ChargeSpr.color;
        ChargeAlpha.a = 0f;

        //Refresh the item display
        Refresh();
    }

    void FixedUpdate() {
        itemUses.transform.localPosition = new Vector3(activeItemInitPos.x + activeItemOffsetPos, activeItemInitPos.y, activeItemInitPos.z);

        if (activeItemOffsetPos > 0f) {
            // Inside FixedUpdate, Time.deltaTime is the fixed step. With a 0.02 s step, each call
            // keeps 40% of the remaining offset.
            activeItemOffsetPos = Mathf.Lerp(activeItemOffsetPos, 0f, 30f * Time.deltaTime);
        }

        // Any SILENCE status effect turns the item texts red; otherwise they are white.
        if (Platformer3D.status_effects.Find(x => x.type == StatusEffectType.SILENCE) != null) {
            itemUses.color = Color.red;

            for(int i = 0; i < passiveItems.Length; i++) {
                passiveItems[i].color = Color.red;
            }
        }

        else {
            itemUses.color = Color.white;

            for (int i = 0; i < passiveItems.Length; i++) {
                passiveItems[i].color = Color.white;
            }
        }

        // At 3 per second, a flash from 0.95 fades out in about 0.32 seconds.
        LightAlpha.a = Mathf.MoveTowards(LightAlpha.a, 0f, 3f * Time.deltaTime);
        LightSpr.color = LightAlpha;

        ChargeAlpha.a = Mathf.MoveTowards(ChargeAlpha.a, 0f, 3f * Time.deltaTime);
        ChargeSpr.color = ChargeAlpha;
    }

	//Refreshes the item HUD
    public void Refresh(int type = 0) {
        if (type == 1) {
            LightAlpha.a = 0.95f;
        }

        else if (type == 2) {
            ChargeAlpha.a = 0.95f;
        }

        else if (type >= 0) {
            LightAlpha.a = 0.95f;
            ChargeAlpha.a = 0.95f;
        }

        //Preset that there is no icon nor text for the items
        Item selectedItem = GameData.inventory.GetSelectedActiveItem();
        itemUses.text = MainScr.GetString("ui_none");
        itemIcon.sprite = null;

        //Create/update the gui based on the selected item, with the number of the selected item
        if (selectedItem != null) {
            string count = selectedItem.Count.ToString();
            string max_count = selectedItem.MaxCount.ToString();
            // The text reads the name followed by the count and the maximum, each passed through
            // PadZeroes with width 2.
            itemUses.text = selectedItem.Name
                + " [" + MainScr.PadZeroes(count, 2) + " / " + MainScr.PadZeroes(max_count, 2) + "]";
            itemIcon.sprite = selectedItem.IconAlt;
        }

		//Basically hide the item icon if theres no item
        itemIcon.color = MainScr.SetColorAlpha(itemIcon.color, itemIcon.sprite ? 1 : 0);

        // With flag 236 set, the special box is shown. If no key item is equipped, or it has no
        // charged attack, the previous text and icon are kept.
        if (GameData.current.MomoEvent[236] == 1) {
            specialCanvasGroup.alpha = 1f;

            Item sitem = GameData.inventory.GetEquippedKeyItem();

            if (sitem != null) {
                ChargedAttack ca = sitem.GetChargedAttackInfo();

                if (ca != null) {
                    specialUses.text = MainScr.GetString(ca.nameXml) + " [" + MainScr.PadZeroes(ca.amount.ToString(), 2) +
                                       " / " + MainScr.PadZeroes(ca.maxAmount.ToString(), 2) + "]";
                    specialIcon.sprite = ca.icon;
                }
            }
        }

        else {
            specialCanvasGroup.alpha = 0f;
        }

        if (hudRenders != null && hudRenders.Length > 0) {
            foreach (HUDRender r in hudRenders) {
                r.Refresh();
            }
        }
    }

    /// <summary>
    /// Returns false when the HUDRender list is missing or the index is outside it.
    /// </summary>
    public bool IsVisible(int index = 0) {
        if (hudRenders != null && index >= 0 && index < hudRenders.Length) {
            return hudRenders[index].IsVisible();
        }
        return false;
    }
}
