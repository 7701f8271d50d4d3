/*
 * Shows a shop as a dialogue step: it opens the base text box, then fills a pooled answer box with
 * each item and its price. During update the player moves a wrapping cursor, buys or leaves. A
 * purchase or an unaffordable choice inserts a text step and the shop itself at the front of the
 * manager's queue, so the message plays and the shop reopens at the same cursor. The state field
 * is 0 until the list shows, 1 while taking input, and 2 while closing or waiting to reopen.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueShop : DialogueText
{

    protected int state = 0;
    private int selectPrev;
    /// <summary>
    /// Input is ignored until this counts down. It is set only here, so the delay applies to the
    /// first opening and not to reopenings after Interrupt.
    /// </summary>
    private float wait = 0.5f;
    private bool open = true;

    ItemShop itemShop;

    private string[] options;

    public DialogueShop(int shopId) : base()
    {
        itemShop = GameData.current.GetShop(shopId);
        text = string.Empty;
        hideDialogueBox = true;

        dialogueType = DialogueType.Shop;
    }

    public DialogueShop(int shopId, GameObject target, Vector2 offset, bool displayAbove = true, bool overrideOffset = false) : base()
    {
        itemShop = GameData.current.GetShop(shopId);
        text = string.Empty;
        hideDialogueBox = true;

        dialogueType = DialogueType.Shop;
        this.target = target;
        this.dk = offset;
        this.displayAbove = displayAbove;
        this.overrideOffset = overrideOffset;
    }

    public override void start()
    {
        base.start();

        currentAnswerBox = manager.pooledAnswerObjects.Instantiate().GetComponent<DialogueBoxAnswer>();
        currentAnswerBox.SetDefaults();
        currentAnswerBox.BoxTail.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

        options = new string[itemShop.items.Count];
        for (int i = 0; i < itemShop.items.Count; i++)
        {
            Item item = itemShop.items[i].item;
            int price = itemShop.items[i].price;
            // An item named X costing 50 becomes "X<PRICE>50"; the tag is kept in the string.
            options[i] = string.Format("{0}<PRICE>{1}", item.Name, price);
        }

        // The footer's second entry starts empty and is the slot UpdateItemDesc later fills with
        // the selected item's text.
        currentAnswerBox.SetText(new string[] { "<SHOPHEADER>", "<LINE>" }, options, new string[] { "<LINE>", string.Empty, string.Empty, string.Empty, "<LINE>", "<COINS>" }, 1048);

        manager.choices = itemShop.items.Count;

        for (int i = 0; i < itemShop.items.Count; i++)
        {
            // Items already owned are given false for their highlight. They stay selectable, and
            // Buy rejects them with a denied sound.
            if (GameData.inventory.HasItem(itemShop.items[i].item.itemDef))
            {
                currentAnswerBox.PromptSetHighlight(i, false);
            }
        }

        // State 2 here means the shop is reopening after Interrupt, so the cursor saved there is
        // restored instead of going back to the top.
        if (state == 2)
        {
            state = 0;
            manager.select = selectPrev;
        }
        else {
            manager.select = 0;
        }
        currentAnswerBox.SetSelect(manager.select);
        UpdateItemDesc();

        enableArrow(false);
        open = true;
    }

    public void Interrupt(string d)
    {
        selectPrev = manager.select;
        // Both inserts go to the front, so the text inserted second runs first and the shop
        // restarts after it.
        manager.insert(this);
        if (target != null)
            manager.insert(new DialogueText(d, target, dk, displayAbove, overrideOffset));
        else
            manager.insert(new DialogueText(d));
        currentBox.isFading = true;

        state = 2;
    }

    public override void update() {
        if (currentBox == null)
        {
            return;
        }
        if (currentBox.done)
        {
            if (icon) icon.SetActive(true);
            if (state == 0)
            {
                currentAnswerBox.Show();
                state = 1;
                manager.menuButtonPrompt.Show();
            }
            // Input is read only while state is 1, so nothing is handled while the list is first
            // appearing or while the box is closing.
            if (currentBox.canClose && state == 1)
            {
                if (wait <= 0)
                {
                    if (Controller.isButtonPressed(Controller.Keys.Confirm))
                    {
                        Buy(manager.select);
                        currentAnswerBox.PlaySFX(1);
                    }
                    else if (Controller.isButtonPressed(Controller.Keys.Cancel))
                    {
                        currentBox.isFading = true;
                        state = 2;
                        // Unlike Interrupt, only the parting line from dialogue[2] is queued, not
                        // the shop, so the shop ends after it.
                        if (target != null)
                            manager.insert(new DialogueText(itemShop.dialogue[2], target, dk, displayAbove, overrideOffset));
                        else
                            manager.insert(new DialogueText(itemShop.dialogue[2]));

                        currentAnswerBox.PlaySFX(1);
                    }
                    else if (Controller.isButtonPressed(Controller.Keys.Down) || Controller.isButtonPressed(Controller.Keys.LDown))
                    {
                        // The cursor wraps: with three items, Down from 2 goes to 0 and Up from 0
                        // goes to 2.
                        if (manager.select >= options.Length - 1)
                        {
                            manager.select = 0;
                        }
                        else
                        {
                            manager.select++;
                        }
                        currentAnswerBox.SetSelect(manager.select);
                        currentAnswerBox.PlaySFX(5);
                        UpdateItemDesc();
                    }
                    else if (Controller.isButtonPressed(Controller.Keys.Up) || Controller.isButtonPressed(Controller.Keys.LUp))
                    {
                        if (manager.select <= 0)
                        {
                            manager.select = options.Length - 1;
                        }
                        else
                        {
                            manager.select--;
                        }
                        currentAnswerBox.SetSelect(manager.select);
                        currentAnswerBox.PlaySFX(5);
                        UpdateItemDesc();
                    }
                }
                // The countdown only runs once the box can close, and it never goes below 0.
                wait = Mathf.Max(0, wait - Time.deltaTime);
            }
            if (!Controller.isButtonDown(Controller.Keys.Confirm) || !Controller.isButtonDown(Controller.Keys.Cancel))
            {
                currentBox.canClose = true;
            }
        }
        if (currentBox.isFading)
        {
            manager.menuButtonPrompt.Hide();
            currentAnswerBox.Hide();
            fadeOutBox();
        }
    }

    private void Buy(int index)
    {
        // Out-of-range indices, including any index when the shop has no items, do nothing.
        if (index >= 0 && index < itemShop.items.Count)
        {
            Item buyItem = itemShop.items[index].item;
            int price = itemShop.items[index].price;
            if (GameData.inventory.HasItem(buyItem.itemDef))
            {
                MainScr.audioHandler.Play(MainScr.GetSFX("sndDenied"), AudioHandler.AudioType.SFX); //PLAY DENIED SOUND EFFECT
            }
            else if (GameData.current.MomoEvent[81] < price)
            {
                // When MomoEvent[81] is below the price, nothing is charged and dialogue[1] is
                // shown before the shop reopens.
                Interrupt(itemShop.dialogue[1]);
            }
            else
            {
                // The price is taken from MomoEvent[81] before the item is added; for a price of
                // 50 and a value of 120, 70 remains.
                GameData.current.MomoEvent[81] -= price;
                GameData.inventory.Add(buyItem, false, 1);
                if (GameData.itemDatabase.GetItemDef("insanemode") == buyItem.itemDef)
                {
                    MainScr.achievementManager.SetAchievement("ACH15");                 //SET ACHIEVEMENT
                }
                MainScr.audioHandler.Play(MainScr.GetSFX("shopbuy"), AudioHandler.AudioType.SFX); //PLAY PURCHASE SOUND EFFECT
                // dialogue[0] is shown after a purchase, and the shop then reopens at the same
                // cursor position.
                Interrupt(itemShop.dialogue[0]);
            }
        }
    }

    private void UpdateItemDesc()
    {
        currentAnswerBox.UpdateFooterText(1, string.Empty);
        if (manager.select >= 0 && manager.select < itemShop.items.Count)
        {
            string effect = itemShop.items[manager.select].item.Effect;
            string desc = itemShop.items[manager.select].item.Description;
            if (effect.Length > 0)
            {
                desc = effect + "\n" + desc;
            }
            currentAnswerBox.UpdateFooterText(1, desc);
        }
    }
}
