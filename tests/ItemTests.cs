/*
 * Each test boots a new game with the intro skipped, then plays it only through held keys and
 * stepped frames, and checks the static game state afterwards: inventory and equip slots, player
 * stats and status effects, event counters and HUD text. WalkTo, PickUp and PressUntil hold or
 * press keys through Unity's Input and run frames until their condition is met, so each helper
 * returns only after the game has acted on the input. Some tests skip the menus and call the
 * inventory's equip methods directly. Because the game's state is static and shared, each test
 * relies on Game.NewGame resetting it first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Items from the start: the bellflower used (D), an item picked up in ChurchA and equipped from
    /// the pause menu's inventory, Harina's shop selling for silver coins, and the crescent slash.
    /// </summary>
    public class ItemTests
    {
        /// <summary>
        /// Read fresh on each use; its IsShop and IsInactive flags are what the shop steps wait on.
        /// </summary>
        static DialogueManager Dialogue { get { return MainScr.MainObj.GetComponent<DialogueManager>(); } }
        /// <summary>
        /// Active slot 0 at a new game holds the bellflower stack, so the tests read its Count and
        /// MaxCount through this slot.
        /// </summary>
        static Item Bellflower { get { return GameData.inventory.GetActiveEquip(0); } }

        /// <summary>
        /// The direction is chosen once from the starting x, so a player who overshoots is not
        /// turned back and the assertion fails after 600 frames; the 20 frames after release let
        /// the player stop before the next step.
        /// </summary>
        internal static void WalkTo(float x)
        {
            KeyCode k = Game.Player.transform.position.x < x ? KeyCode.RightArrow : KeyCode.LeftArrow;
            Input.SetKey(k, true);
            Assert.True(Game.RunUntil(() => Mathf.Abs(Game.Player.transform.position.x - x) < 0.3f, 600), "never reached x " + x + " at " + Game.Player.transform.position);
            Input.SetKey(k, false);
            Engine.Run(20);
        }

        /// <summary>
        /// Up is the pick-up input; the 20 frames after it give the pick-up time to land in the
        /// inventory and notifications.
        /// </summary>
        static void PickUp(ItemSparkle s)
        {
            WalkTo(s.transform.position.x);
            Game.Press(KeyCode.UpArrow, 2, 20);
        }

        /// <summary>
        /// Each press takes 42 frames (2 held, 40 after), and done() is checked before every press,
        /// so no press is made once it holds.
        /// </summary>
        static void PressUntil(KeyCode key, System.Func<bool> done, int presses = 20)
        {
            for (int i = 0; i < presses && !done(); i++) Game.Press(key, 2, 40);
            Assert.True(done());
        }

        [Fact]
        public void BellflowerHealsFortyPercentAndSpendsOneOfItsStackUntilEmpty()
        {
            Game.NewGame();
            // Lowered so the heal can be measured rather than capped.
            Platformer3D.player_hp = 100;
            Game.Press(KeyCode.D, 2, 40);
            Assert.Equal(220f, Platformer3D.player_hp); // 100 + ceil(300 * 40%)
            // One use takes the stack from 5 to 4.
            Assert.Equal(4, Bellflower.Count);
            Assert.EndsWith("[04 / 05]", MainScr.ItemHudObj.GetComponent<ItemHUD>().itemUses.text);
            Game.Press(KeyCode.D, 2, 40);
            Assert.Equal(300f, Platformer3D.player_hp); // capped at max HP
            // Three more uses after the two above empty the stack: 5 - 2 - 3 = 0.
            for (int i = 0; i < 3; i++) Game.Press(KeyCode.D, 2, 40);
            Assert.Equal(0, Bellflower.Count);
            Platformer3D.player_hp = 100;
            Game.Press(KeyCode.D, 2, 40);
            Assert.Equal(100f, Platformer3D.player_hp); // an empty stack is refused
            Assert.Equal(0, Bellflower.Count);
            Assert.Same(Bellflower, GameData.inventory.GetActiveEquip(0)); // kept in its slot, empty
            Assert.Empty(Game.Exceptions());
        }

        [Fact]
        public void PickedUpPassiveEquippedInThePauseMenuRaisesMagicDefenceAndUnequipRestoresIt()
        {
            Game.NewGame();
            ItemDefinition def = GameData.itemDatabase.GetItemDef("magdefbonus");
            PickUp(Object.FindObjectsOfType<ItemSparkle>().First(s => s.TreasureID == "magdefbonus"));
            Assert.True(GameData.inventory.HasItem(def));
            // Event 510 records this pickup, which is why its sparkle is gone below.
            Assert.Equal(1, GameData.current.MomoEvent[510]);
            Assert.True(ItemNotifications.active);
            Assert.Equal(MainScr.GetString("itemname_magdefbonus"), ItemNotifications.text);
            Assert.Empty(Object.FindObjectsOfType<ItemSparkle>().Where(s => s.TreasureID == "magdefbonus"));

            Game.Press(KeyCode.Escape);
            Game.Press(KeyCode.A);             // Inventory
            Game.Press(KeyCode.RightArrow);    // passive slots
            Game.Press(KeyCode.A);             // slot 0: the list
            Game.Press(KeyCode.DownArrow);     // row 1, the first passive held
            Game.Press(KeyCode.A);
            Assert.Same(def, GameData.inventory.GetPassiveEquip(0).itemDef);
            // Equipping moves the item out of the unequipped list, leaving it empty.
            Assert.Equal(0, GameData.inventory.Count);
            // The passive adds 90% of the base magic defence and touches no physical defence.
            Assert.Equal(Platformer3D.mag_defense * 0.9f, Platformer3D.bonus_mag_defense, 3);
            Assert.True(Platformer3D.bonus_mag_defense > 0);
            Assert.Equal(0f, Platformer3D.bonus_phys_defense);

            Game.Press(KeyCode.A);             // the list again, row 0: none
            Game.Press(KeyCode.A);
            Assert.Null(GameData.inventory.GetPassiveEquip(0));
            // Unequipping returns the item to the list's first entry.
            Assert.Same(def, GameData.inventory.GetItem(0).itemDef);
            Assert.Equal(0f, Platformer3D.bonus_mag_defense);
            Game.Press(KeyCode.S);             // back to the pause menu
            Game.Press(KeyCode.S);             // and play
            // Zero once the menus are closed and play has resumed.
            Assert.Equal(0, MainScr.sys_paused);
            Assert.Empty(Game.Exceptions());
        }

        /// <summary>
        /// First throws when no silver coin lies within 1 unit of x, failing the test there.
        /// </summary>
        static ItemSparkle Coin(float x) { return Object.FindObjectsOfType<ItemSparkle>().First(s => s.SilverCoin && Mathf.Abs(s.transform.position.x - x) < 1f); }

        /// <summary>Holds key until the area walked into has loaded.</summary>
        static void WalkInto(string scene, KeyCode key)
        {
            // The key stays held until the scene named is active and loading has finished.
            Input.SetKey(key, true);
            Assert.True(Game.RunUntil(() => SceneManager.GetActiveScene().name == scene && !DebugMapSelector.loading, 900), scene + " never loaded");
            Input.SetKey(key, false);
        }

        static void OpenShop()
        {
            // 18.9 is where Up starts the shop conversation; the 40 frames at the end let the shop
            // menu take input.
            WalkTo(18.9f);
            Game.Press(KeyCode.UpArrow, 2, 60);
            PressUntil(KeyCode.A, () => Dialogue.IsShop); // greeting, then "Shop" in the question
            Engine.Run(40);
        }

        [Fact]
        public void ShopSellsForSilverCoinsPickedUpAndRefusesWhenTheyAreShortOrTheItemIsHeld()
        {
            Game.NewGame();
            PickUp(Coin(2f));
            // Event 81 holds the silver coin count, which the coin display mirrors.
            Assert.Equal(1, GameData.current.MomoEvent[81]);
            Assert.Equal("1", Object.FindObjectOfType<SilverCoinDisplay>().GetComponent<UnityEngine.UI.Text>().text);
            OpenShop();
            // The shop's answer box: its coin row, and its cursor beside row 0 under the two header rows.
            DialogueBoxAnswer box = Object.FindObjectsOfType<DialogueBoxAnswer>().First(a => a.selectRT.GetComponent<MenuCursor>());
            Assert.EndsWith(": 1", box.GetComponentsInChildren<TMPro.TMP_Text>().Single(t => t.transform.parent.name == "CoinCounter(Clone)").text);
            // The cursor's y is -30 less 40 per row, counting two header rows: row 0 sits at -30 -
            // 80 = -110 and row 1 at -150.
            Assert.Equal(-30f - 2 * 40f, box.selectRT.anchoredPosition.y, 1);

            Game.Press(KeyCode.A);             // row 0: heal on kill, 3 coins
            // Three coins cost more than the one held, so nothing is spent or given.
            Assert.Equal(1, GameData.current.MomoEvent[81]);
            Assert.False(GameData.inventory.HasItem(GameData.itemDatabase.GetItemDef("healonkill")));
            PressUntil(KeyCode.A, () => Dialogue.IsShop); // the refusal, then the shop again
            Engine.Run(40);

            Game.Press(KeyCode.DownArrow);
            Assert.Equal(-30f - 3 * 40f, box.selectRT.anchoredPosition.y, 1);
            Game.Press(KeyCode.A);             // row 1: devoir drop, 1 coin
            // The one coin is spent: 1 - 1 = 0.
            Assert.Equal(0, GameData.current.MomoEvent[81]);
            Item drop = GameData.inventory.GetItem(GameData.itemDatabase.GetItemDef("devoirdrop"));
            Assert.NotNull(drop);
            Assert.Equal(5, drop.Count);
            PressUntil(KeyCode.A, () => Dialogue.IsShop);
            Engine.Run(40);

            Game.Press(KeyCode.A);             // devoir drop again: already held, refused before the price
            Assert.True(Dialogue.IsShop);      // (a price refusal would show its message instead)
            Assert.Equal(0, GameData.current.MomoEvent[81]);
            // Only the drop was added, and the second buy did not add another.
            Assert.Equal(1, GameData.inventory.Count);
            Assert.Equal(5, drop.MaxCount);

            // Out of the shop: ChurchC's coin by its entry and ChurchA's two on the way back pay for heal on kill.
            Game.Press(KeyCode.S);
            // S leaves the shop menu; A then steps through the closing lines until the dialogue
            // ends.
            PressUntil(KeyCode.A, () => Dialogue.IsInactive);
            WalkInto("ChurchC", KeyCode.LeftArrow);
            PickUp(Coin(14.5f));
            WalkInto("ChurchA", KeyCode.RightArrow);
            PickUp(Coin(11.9f));
            PickUp(Coin(13.6f));
            // One coin from ChurchC and two from ChurchA make the three heal on kill costs.
            Assert.Equal(3, GameData.current.MomoEvent[81]);
            OpenShop();
            Game.Press(KeyCode.A);             // row 0: heal on kill, 3 coins
            Assert.Equal(0, GameData.current.MomoEvent[81]);
            Assert.True(GameData.inventory.HasItem(GameData.itemDatabase.GetItemDef("healonkill")));
            Assert.Empty(Game.Exceptions());
        }

        [Fact]
        public void TheDevoirDropFliesAShotThatStopsOnTheSlugAndHitsItTripledAtFullHP()
        {
            Game.NewGame();
            // The drop is put in active slot 1 directly; R then selects that slot so D uses it.
            GameData.inventory.EquipActive(GameData.itemDatabase.GetItem("devoirdrop"), 1);
            Game.Press(KeyCode.R);             // next active slot
            WalkTo(18f);
            SlugBehaviour slug = Object.FindObjectOfType<SlugBehaviour>();
            // With no frames after release, the shot is found before it can hit and vanish.
            Game.Press(KeyCode.D, 2, 0);
            PlayerBullet shot = Object.FindObjectOfType<PlayerBullet>();
            Assert.True(Game.RunUntil(() => shot.HitSomething, 30));
            Assert.InRange(shot.transform.position.x, 19f, slug.transform.position.x); // short of its 7 units (x 25)
            // Magic 10 tripled at full HP + mag_attack 5 = 35 against MagDefense 10: ceil(35*35/45) = 28.
            Assert.Equal(35, 30 + (int)Platformer3D.mag_attack);
            // 40 - 28 = 12.
            Assert.Equal(40f - 28f, slug.hp);
            // One shot spends one of the five.
            Assert.Equal(4, GameData.inventory.GetActiveEquip(1).Count);
            Assert.Empty(Game.Exceptions());
        }

        [Fact]
        public void WithTheCrescentSlashEquippedAGroundAttackFliesACrescentThatHitsTheSlug()
        {
            Game.NewGame();
            GameData.inventory.EquipPassive(GameData.itemDatabase.GetItem("crescentslash"), 0);
            WalkTo(17f);                       // the slash reaches 2 units, the crescent 6
            SlugBehaviour slug = Object.FindObjectOfType<SlugBehaviour>();
            // No frames after release, so the wait below watches the whole flight of the crescent.
            Game.Press(KeyCode.S, 2, 0);
            Assert.True(Game.RunUntil(() => slug.hp < 40f, 60));
            // Single also requires exactly one crescent shot to exist.
            Assert.True(Object.FindObjectsOfType<PlayerBullet>().Single(b => b.name == "Shot22(Clone)").HitSomething);
            Assert.Empty(Game.Exceptions());
        }

        [Fact]
        public void ASecondCopyOfAHeldStackRaisesItsMaxAndCountWhileOthersStayOneEntry()
        {
            Game.NewGame();
            // One use first: the stack goes from 5/5 to 4/5, so the copy added next lifts it to
            // 5/6 rather than hitting a full stack.
            Game.Press(KeyCode.D, 2, 40);
            GameData.inventory.Add(GameData.itemDatabase.GetItem("bellflower"));
            Assert.Equal(6, Bellflower.MaxCount);
            Assert.Equal(5, Bellflower.Count);
            // The copy merged into the equipped stack, so nothing joined the unequipped list.
            Assert.True(GameData.inventory.IsEmpty()); // merged into the equipped stack
            GameData.inventory.Add(GameData.itemDatabase.GetItem("magdefbonus"));
            // Copies of a non-stacking item stay one entry, whose MaxCount of -1 marks it as not
            // stacking.
            GameData.inventory.Add(GameData.itemDatabase.GetItem("magdefbonus"));
            Assert.Equal(1, GameData.inventory.Count);
            Assert.Equal(-1, GameData.inventory.GetItem(0).MaxCount);
        }

        [Fact]
        public void CurePoisonUsedFromTheSecondSlotRemovesPoisonAndSilenceRefusesItems()
        {
            Game.NewGame();
            GameData.inventory.EquipActive(GameData.itemDatabase.GetItem("curepoison"), 1);
            // Poison for 600 frames, well past the presses below.
            Platformer3D.ApplyStatusEffect(StatusEffectType.POISON, 600);
            Game.Press(KeyCode.R);             // next active slot
            Assert.Equal(1, GameData.inventory.GetSelectedActiveSlot());
            Game.Press(KeyCode.D, 2, 40);
            Assert.False(Platformer3D.HasStatusEffect(StatusEffectType.POISON));
            // One use spent one from the stack and cleared the poison.
            Assert.Equal(2, GameData.inventory.GetActiveEquip(1).Count);

            Platformer3D.ApplyStatusEffect(StatusEffectType.SILENCE, 600);
            // Under silence the item is refused and the stack keeps its count.
            Game.Press(KeyCode.D, 2, 40);
            Assert.Equal(2, GameData.inventory.GetActiveEquip(1).Count);
            Platformer3D.ClearStatusEffects();
            Assert.Empty(Game.Exceptions());
        }

        [Fact]
        public void AHealthBelowPassiveActsOnlyUnderItsShareOfMaxHP()
        {
            Game.NewGame();
            Platformer3D p = Game.Player;
            GameData.inventory.EquipPassive(GameData.itemDatabase.GetItem("attackup"), 0);
            Assert.False(GameData.inventory.conditionPassive[0]); // 300 HP is above 25% of 300
            // 70 is under 75, a quarter of 300; UpdateAttributes must be called for the condition
            // to be reevaluated.
            Platformer3D.player_hp = 70;
            p.UpdateAttributes();
            Assert.True(GameData.inventory.conditionPassive[0]);
            Assert.True(p.gc4.active);
            // 80 is over 75, so the condition and its object turn off again.
            Platformer3D.player_hp = 80;
            p.UpdateAttributes();
            Assert.False(GameData.inventory.conditionPassive[0]);
            Assert.False(p.gc4.active);
            Platformer3D.player_hp = 70;
            p.UpdateAttributes();
            // The condition is active again here, so the checks below test the unequip path rather
            // than the threshold.
            GameData.inventory.UnequipPassive(0);     // unequipping while active turns it off
            Assert.False(p.gc4.active);
            Assert.False(GameData.inventory.conditionPassive[0]);
        }
    }
}
