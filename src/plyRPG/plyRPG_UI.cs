/*
 * Runs the RPG's on-screen interface as a single MonoBehaviour that holds inspector-assigned
 * panels and prefabs, opens and closes those panels, and redraws them from game state in Player,
 * ItemBag, EquipmentSlots, ItemsAsset and the DiaQ dialogue and quest managers. Awake registers
 * the static instance and caches the status-area widgets, and OnEnable or Load put the panels back
 * into their default layout. Each frame, LateUpdate redraws the HP bars and keeps trying to draw
 * the action bar until a player exists. Show methods toggle a panel and rebuild its contents when
 * opening it. Button handlers store a selection in the selected-index fields, which the later use,
 * drop, unequip and skill-slot calls read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using plyCommon;
using plyGame;
using DiaQ;
using plyBloxKit;

namespace plyRPG
{
	/// <summary>
	/// An empty menu path keeps the component out of Unity's Add Component menu.
	/// </summary>
	[AddComponentMenu("")]
	public class plyRPG_UI : MonoBehaviour
	{
		/// <summary>
		/// Awake, ResetUI and the panel methods use these without null checks, so each one must be
		/// assigned and must contain the child names that the methods look up with Find.
		/// </summary>
		public GameObject miniMenuPanel;
		public GameObject gameMenuPanel;
		public GameObject statusArea;
		public GameObject actionBarPanel;
		public GameObject bagPanel;
		public GameObject charaSheetPanel;
		public GameObject dialoguePanel;
		public GameObject questLogPanel;
		public GameObject skillsPanel;

		/// <summary>
		/// Prefabs cloned for bag slots, stat rows, quest entries and skill entries. The code
		/// expects each clone's child 0 to hold the icon or label, and bag slots also need a child
		/// 1 count text.
		/// </summary>
		public GameObject slotButtonFab;
		public GameObject attNfoFab;
		public GameObject questButtonFab;
		public GameObject skillButtonFab;

		/// <summary>
		/// Filled once in Awake from the statusArea hierarchy and then reused by the per-frame
		/// status updates.
		/// </summary>
		GameObject playerStatus;
		GameObject targetStatus;
		Slider playerHPBar;
		Slider targetHPBar;
		Targetable currTarget;
		/// <summary>
		/// The Actor on the player's current selected target, read for the target HP bar. It is
		/// cleared whenever there is no player, no target, or a target that is not an Actor.
		/// </summary>
		Actor currActor;

		/// <summary>
		/// A value of -1 means nothing is selected. UseFromBag and DropFromBag return at once on a
		/// negative bag slot, and OnEquipSlotButton only stores an equip slot after a range check.
		/// </summary>
		int selectedBagSlot = -1;
		int selectedEquipSlot = -1;
		int selectedSkillIdx = -1;

		class IntEvent : UnityEvent<int> {}

		/////////////////////////////////////////////////////////////////////////

		public static plyRPG_UI _instance = null;
		/// <summary>
		/// When no instance exists, this logs an error but still returns null, so callers such as
		/// the plyBlox blocks that call a method on the result will throw.
		/// </summary>
		public static plyRPG_UI Instance
		{
			get
			{
				if(_instance == null)
				{
					Debug.LogError("The RPG UI is not yet loaded.");
				}
				return _instance;
			}
		}
		
		/////////////////////////////////////////////////////////////////////////

		protected void Awake()
		{
			//keep a private static singleton around
			_instance = this;

			// Transform.Find returns null for a missing path, so renaming Player, Target or HP/Bar
			// in the scene makes these lines throw.
			playerStatus = statusArea.transform.Find("Player").gameObject;
			targetStatus = statusArea.transform.Find("Target").gameObject;
			playerHPBar = playerStatus.transform.Find("HP/Bar").GetComponent<Slider>();
			targetHPBar = targetStatus.transform.Find("HP/Bar").GetComponent<Slider>();
		}

		protected void OnEnable()
		{
			// OnEnable runs on every activation, including after Show(true), so each reopening
			// returns the panels to the default layout.
			ResetUI();
		}

		void ResetUI()
		{
			// In the default layout the mini menu, action bar and status area are visible and the
			// modal panels are hidden. The skills panel is not touched here and keeps its current
			// state.
			miniMenuPanel.SetActive(true);
			actionBarPanel.SetActive(true);
			statusArea.SetActive(true);
			gameMenuPanel.SetActive(false);
			bagPanel.SetActive(false);
			charaSheetPanel.SetActive(false);
			dialoguePanel.SetActive(false);
			questLogPanel.SetActive(false);

			// Before the player is ready, UpdateActionBar returns at once and leaves the
			// LateUpdate retry in place.
			UpdateStatusArea();
			UpdateActionBar();
		}

		protected void Update()
		{

			// While the pointer is over any UI element, mouse input is flagged as handled through
			// plyInput. EventSystem.current must exist or this throws.
			if(EventSystem.current.IsPointerOverGameObject())
			{
				plyInput.MouseInputHandled = true;
			}
		}

		/// <summary>
		/// LateUpdate runs after every Update call, so the bars show HP as it stands after this
		/// frame's gameplay changes.
		/// </summary>
		protected void LateUpdate()
		{
			UpdateStatusArea();
			// After the first successful draw, the action bar is redrawn only by explicit calls,
			// such as SetSkillToSlot or the Update Action Bar block.
			if(!actionBarUpdated)
			{
				UpdateActionBar();
			}
		}

		/// <summary>
		/// Set to true only by a successful UpdateActionBar call, meaning one made after
		/// Player.IsReady.
		/// </summary>
		bool actionBarUpdated = false;

		/////////////////////////////////////////////////////////////////////////
		//Menu Stuff
		/////////////////////////////////////////////////////////////////////////

		public static void Load()
		{
			// The first call loads the "rpg_ui" scene additively, and its Awake then sets
			// _instance. Later calls only reset the existing UI.
			if(_instance == null)
			{
				plyUtil.LoadLevelAdditive("rpg_ui");
			}
			else
			{
				_instance.ResetUI();
			}
		}

		public void Show(bool show)
		{
			// Deactivating the object stops Update and LateUpdate. Reactivating it fires OnEnable
			// and therefore ResetUI.
			gameObject.SetActive(show);
		}

		public void ShowGameMenu(bool show)
		{
			if(show)
			{
				// Opening first resets all panels, then hides the mini menu and action bar, so the
				// game menu is the only open panel. Closing does not call ResetUI, so panels
				// closed on opening stay closed.
				ResetUI();
				miniMenuPanel.SetActive(false);
				actionBarPanel.SetActive(false);
				GameGlobal.Paused = true;
				// The save labels are refreshed before the menu appears, so they show the current
				// slot timestamps.
				UpdateSaveButtonText();
				gameMenuPanel.SetActive(true);
			}
			else
			{
				GameGlobal.Paused = false;
				gameMenuPanel.SetActive(false);
				miniMenuPanel.SetActive(true);
				actionBarPanel.SetActive(true);
			}
		}

		public void QuitGame()
		{
			Application.Quit();
		}

		public void SaveGame(int slot)
		{
			// The active slot is set first so that SaveGameSession writes to it. The labels are
			// then rebuilt to show the new timestamp.
			GameGlobal.SetActiveSaveSlot(slot);
			GameGlobal.SaveGameSession();
			UpdateSaveButtonText();
		}

		void UpdateSaveButtonText()
		{
			// Buttons are found by the fixed names Save_0..Save_2. The label shows the index plus
			// one, so for example slot 0 with no timestamp reads "Save to Slot 1" and then
			// "-empty-" on a second line.
			Text[] btnText = new Text[3];
			btnText[0] = gameMenuPanel.transform.Find("Save_0_Button/Text").GetComponent<Text>();
			btnText[1] = gameMenuPanel.transform.Find("Save_1_Button/Text").GetComponent<Text>();
			btnText[2] = gameMenuPanel.transform.Find("Save_2_Button/Text").GetComponent<Text>();

			string slotTime = GameGlobal.GetSlotDateTime(0);
			btnText[0].text = "Save to Slot 1\n" + (string.IsNullOrEmpty(slotTime) ? "-empty-" : slotTime);

			slotTime = GameGlobal.GetSlotDateTime(1);
			btnText[1].text = "Save to Slot 2\n" + (string.IsNullOrEmpty(slotTime) ? "-empty-" : slotTime);

			slotTime = GameGlobal.GetSlotDateTime(2);
			btnText[2].text = "Save to Slot 3\n" + (string.IsNullOrEmpty(slotTime) ? "-empty-" : slotTime);
		}

		/////////////////////////////////////////////////////////////////////////
		//Status Stuff
		/////////////////////////////////////////////////////////////////////////

		public void UpdateStatusArea()
		{
			UpdatePlayerStatus();
			UpdateTargetStatus();
		}

		public void UpdatePlayerStatus()
		{
			// Without a ready player the panel is hidden. SetActive is only called when the
			// visible state actually changes, here and below.
			if(!Player.IsReady)
			{
				if(playerStatus.activeSelf)
				{
					playerStatus.SetActive(false);
				}
				return;
			}
			if(!playerStatus.activeSelf)
			{
				playerStatus.SetActive(true);
			}
			// The bar value is ConsumableValue divided by Value. An actor class with no HP
			// attribute shows an empty bar.
			if(Player.Instance.actor.actorClass.HP != null)
			{
				playerHPBar.value = Player.Instance.actor.actorClass.HP.ConsumableValue /
						Player.Instance.actor.actorClass.HP.Value;
			}
			else
			{
				playerHPBar.value = 0f;
			}
		}

		public void UpdateTargetStatus()
		{
			if(!Player.IsReady)
			{
				currTarget = null;
				currActor = null;
				if(targetStatus.activeSelf)
				{
					targetStatus.SetActive(false);
				}
				return;
			}
			// With no selected target, the cached actor is cleared and the panel is hidden, so a
			// later target is treated as new.
			if(null == Player.Instance.selectedTarget)
			{
				currTarget = null;
				currActor = null;
				if(targetStatus.activeSelf)
				{
					targetStatus.SetActive(false);
				}
				return;
			}
			// The colour and name are only rewritten inside this branch.
			if(currTarget != Player.Instance.selectedTarget)
			{
				if(Player.Instance.selectedTarget.TargetableType() == Targetable.Type.Actor)
				{
					currActor = Player.Instance.selectedTarget.GetComponent<Actor>();
					// "Fill Area/Fill" is the fill image in Unity's standard Slider hierarchy.
					Image fillImage = targetHPBar.transform.Find("Fill Area/Fill").GetComponent<Image>();
					StatusTowardsOther st = currActor.HighestStatusToTarget(Player.Instance.actor);
					// The colour comes from the target's highest status toward the player:
					// Friendly is green, Neutral yellow and Hostile red. Any other status keeps
					// the previous colour.
					if(st == StatusTowardsOther.Friendly)
					{
						fillImage.color = Color.green;
					}
					else if(st == StatusTowardsOther.Neutral)
					{
						fillImage.color = Color.yellow;
					}
					else if(st == StatusTowardsOther.Hostile)
					{
						fillImage.color = Color.red;
					}
					Text txt = targetStatus.transform.Find("Name").GetComponent<Text>();
					txt.text = currActor.Name();
					targetStatus.SetActive(true);
				}
				else
				{
					// Any targetable that is not an Actor hides the panel before the HP read,
					// because currActor would otherwise be null there.
					currTarget = null;
					currActor = null;
					targetStatus.SetActive(false);
					return;
				}
			}
			// currActor was set by the branch above for the current target.
			if(currActor.actorClass.HP != null)
			{
				targetHPBar.value = currActor.actorClass.HP.ConsumableValue /
						currActor.actorClass.HP.Value;
			}
			else
			{
				targetHPBar.value = 0f;
			}
		}

		/////////////////////////////////////////////////////////////////////////
		//Action Bar Stuff
		/////////////////////////////////////////////////////////////////////////

		public void UpdateActionBar()
		{
			// Returning here leaves actionBarUpdated false, so LateUpdate calls this again next
			// frame.
			if(!Player.IsReady)
			{
				return;
			}
			actionBarUpdated = true;
			//iterate through the active action slots (should be less than 10)
			for(int i=0; i<10; i++)
			{
				// At most ten buttons, named "Button 0" to "Button 9", are handled, and the loop
				// stops at actionSlotCount. For example, a count of 4 refreshes buttons 0 to 3 and
				// leaves the rest unchanged.
				if(Player.Instance.actionSlotCount > i)
				{
					string button = "Button " + i;
					Transform buttonTrans = actionBarPanel.transform.Find(button);
					// Child 0 of each action button holds the icon.
					RawImage image = buttonTrans.GetChild(0).GetComponent<RawImage>();
					//if the action slot has a configured skill equipped
					if(Player.Instance.actionSlots.EquippedType(i) == ActionSlots.SlotType.Skill)
					{
						Skill skill = (Player.Instance.actionSlots.GetEquippedNfo(i) as Skill);
						if(skill != null)
						{
							image.texture = skill.def.images[0];
							// The icon is hidden when the first definition image is null. A skill
							// or item slot whose info is null keeps its previous icon.
							image.gameObject.SetActive(image.texture != null);
						}
					}
					//else if it has an item equipped
					else if(Player.Instance.actionSlots.EquippedType(i) == ActionSlots.SlotType.Item)
					{
						Item item = (Player.Instance.actionSlots.GetEquippedNfo(i) as Item);
						if(item != null)
						{
							image.texture = item.def.images[0];
							image.gameObject.SetActive(image.texture != null);
						}
					}
					//else if the action slot doesn't have anything equipped
					else if(Player.Instance.actionSlots.EquippedType(i) == ActionSlots.SlotType.Empty)
					{
						image.texture = null;
						image.gameObject.SetActive(false);
					}
				}
				else
				{
					break;
				}
			}
		}

		public void OnActionButton(int id)
		{
			if(!Player.IsReady)
			{
				return;
			}
			// id is the action-slot index that the button's inspector event passes in.
			Player.Instance.actionSlots.TriggerSlot(id);
		}

		/////////////////////////////////////////////////////////////////////////
		//Bag Stuff
		/////////////////////////////////////////////////////////////////////////

		public void ShowBag(bool show)
		{
			bagPanel.SetActive(show);
			if(show)
			{
				// Opening the bag always rebuilds it from the current bag contents.
				RefreshBag();
			}
		}

		public void RefreshBag()
		{
			// Returning while the panel is hidden lets UseFromBag and DropFromBag call this
			// unconditionally.
			if(!bagPanel.activeSelf)
			{
				return;
			}
			// The selection is reset to -1 before redrawing, so Use and Drop do nothing until a
			// slot is clicked again.
			OnBagSlotButton(-1);

			ItemBag bag = Player.Instance.gameObject.GetComponent<ItemBag>();

			Transform bagSlotGrid = bagPanel.transform.Find("ScrollView/Content");
			// The grid only grows. For example, 12 existing children and 16 bag slots add "slot
			// 12" to "slot 15". If the bag shrinks, the extra children remain and the loop below
			// still fills them.
			if(bagSlotGrid.childCount < bag.GetSlotCount())
			{
				int bagSlotChildrenToAdd = bag.GetSlotCount() - bagSlotGrid.childCount;
				int bagSlotChildOffset = bagSlotGrid.childCount;
				for(int i=0; i<bagSlotChildrenToAdd; i++)
				{
					GameObject go = Instantiate(slotButtonFab);
					go.transform.SetParent(bagSlotGrid, false);
					go.name = "slot " + (bagSlotChildOffset + i);
					// C# for-loop variables are shared by every closure, so k gives each listener
					// its own slot number.
					int k = bagSlotChildOffset + i;
					go.GetComponent<Button>().onClick.AddListener(
					delegate {
							OnBagSlotButton(k);
					}
					);
				}
			}

			// Child 0 is the icon and child 1 the stack count. The count only appears for items
			// whose maxStack is above 1.
			for(int i=0; i<bagSlotGrid.childCount; i++)
			{
				Transform bagSlot = bagSlotGrid.GetChild(i);
				RawImage img = bagSlot.GetChild(0).GetComponent<RawImage>();
				Text count = bagSlot.GetChild(1).GetComponent<Text>();
				ItemBag.ItemInBag itemInSlot = bag.GetItemInSlot(i);
				if(itemInSlot == null)
				{
					img.gameObject.SetActive(false);
					count.gameObject.SetActive(false);
					img.texture = null;
					count.text = string.Empty;
				}
				else
				{
					img.gameObject.SetActive(true);
					img.texture = itemInSlot.item.def.images[0];
					if(itemInSlot.item.maxStack > 1)
					{
						count.gameObject.SetActive(true);
						count.text = "" + itemInSlot.stack;
					}
					else
					{
						count.gameObject.SetActive(false);
					}
				}
			}
		}

		public void OnBagSlotButton(int slot)
		{
			// The stored slot is what UseFromBag and DropFromBag act on. For equippable items the
			// use button is labelled "Equip".
			selectedBagSlot = slot;
			Text name = bagPanel.transform.Find("Info Panel/Name").GetComponent<Text>();
			Text descr = bagPanel.transform.Find("Info Panel/Description").GetComponent<Text>();
			Transform useBtn = bagPanel.transform.Find("Info Panel/UseButton");
			Transform dropBtn = bagPanel.transform.Find("Info Panel/DropButton");
			ItemBag bag = Player.Instance.gameObject.GetComponent<ItemBag>();
			ItemBag.ItemInBag inBag = bag.GetItemInSlot(slot);

			if(inBag != null)
			{
				name.text = inBag.item.def.screenName;
				descr.text = inBag.item.def.description;
				useBtn.gameObject.SetActive(true);
				dropBtn.gameObject.SetActive(true);
				useBtn.GetChild(0).GetComponent<Text>().text = inBag.item.canEquip ? "Equip" : "Use";
			}
			else
			{
				name.text = string.Empty;
				descr.text = string.Empty;
				useBtn.gameObject.SetActive(false);
				dropBtn.gameObject.SetActive(false);
			}
		}

		public void UseFromBag()
		{
			if(selectedBagSlot < 0)
			{
				return;
			}
			ItemBag bag = Player.Instance.gameObject.GetComponent<ItemBag>();
			ItemBag.ItemInBag inBag = bag.GetItemInSlot(selectedBagSlot);
			if(inBag != null)
			{
				// An equippable item is equipped first, and its bag entry is then removed with
				// DeleteItem instead of being dropped into the world.
				if(inBag.item.canEquip)
				{
					EquipmentSlots equipped = Player.Instance.gameObject.GetComponent<EquipmentSlots>();
					equipped.EquipItem(inBag.item, false, ItemBag.ItemDropOption.LeaveInWorld);
					bag.RemoveItemFromBag(selectedBagSlot, ItemBag.ItemDropOption.DeleteItem, true);
				}
				else
				{
					bag.UseItem(selectedBagSlot);
				}
			}
			// Both branches end by clearing the selection and redrawing. UpdateEquipSlots and
			// UpdatePlayerStats return at once if the character sheet is closed.
			selectedBagSlot = -1;
			RefreshBag();
			UpdateEquipSlots();
			UpdatePlayerStats();
		}

		public void DropFromBag()
		{
			if(selectedBagSlot < 0)
			{
				return;
			}
			ItemBag bag = Player.Instance.gameObject.GetComponent<ItemBag>();
			// LeaveInWorld removes the item from the bag and leaves it in the world instead of
			// deleting it.
			bag.RemoveItemFromBag(selectedBagSlot, ItemBag.ItemDropOption.LeaveInWorld, true);
			selectedBagSlot = -1;
			RefreshBag();
		}

		/////////////////////////////////////////////////////////////////////////
		//Character Sheet Stuff
		/////////////////////////////////////////////////////////////////////////

		public void ShowCharaSheet(bool show)
		{
			// Toggling the sheet in either direction always closes the item info panel.
			CloseEquipInfo();
			charaSheetPanel.SetActive(show);
			if(show)
			{
				UpdateEquipSlots();
				UpdatePlayerStats();
			}
		}

		void UpdateEquipSlots()
		{
			if(!charaSheetPanel.activeSelf)
			{
				return;
			}
			Transform equipSlotsPanel = charaSheetPanel.transform.Find("EquipSlots");
			EquipmentSlots equipSlots = Player.Instance.gameObject.GetComponent<EquipmentSlots>();
			// Every slot button first loses its listeners and icon, so slots emptied since the
			// last draw appear blank and repeated redraws do not stack listeners.
			for(int i=0; i<equipSlotsPanel.childCount; i++)
			{
				Button btn = equipSlotsPanel.GetChild(i).GetComponent<Button>();
				if(btn != null)
				{
					btn.onClick.RemoveAllListeners();
					btn.transform.GetChild(0).gameObject.SetActive(false);
				}
			}
			for(int i=0; i<equipSlots.items.Count; i++)
			{
				// Entries whose slot index falls outside ItemsAsset.equipSlots are skipped.
				if(equipSlots.items[i].slot < 0)
				{
					continue;
				}
				if(equipSlots.items[i].slot >= ItemsAsset.Instance.equipSlots.Count)
				{
					continue;
				}
				string s = ItemsAsset.Instance.equipSlots[equipSlots.items[i].slot];
				// The button is found by tag: an equip slot named X needs a child tagged
				// "EquipSlot X", and a slot without one is skipped.
				s = "EquipSlot " + s;
				Transform button = equipSlotsPanel.GetFirstChildWithTag(s);
				if(button == null)
				{
					continue;
				}
				// j copies the slot index so each closure keeps its own value.
				int j = equipSlots.items[i].slot;
				button.GetComponent<Button>().onClick.AddListener(
				delegate {
						OnEquipSlotButton(j);
				}
				);
				RawImage img = button.GetChild(0).GetComponent<RawImage>();
				img.texture = equipSlots.items[i].item.def.images[0];
				img.gameObject.SetActive(true);
			}
		}

		void UpdatePlayerStats()
		{
			if(!charaSheetPanel.activeSelf)
			{
				return;
			}
			// Rows are keyed by the attribute id string, reused when found and created from
			// attNfoFab otherwise, so redraws update in place. The XP attribute is never shown.
			Transform statsPanel = charaSheetPanel.transform.Find("Stats/ScrollView/Content");
			for(int i=0; i<Player.Instance.actor.actorClass.attributes.Count; i++)
			{
				ActorAttribute attrib = Player.Instance.actor.actorClass.attributes[i];
				if(attrib == Player.Instance.actor.actorClass.XP)
				{
					continue;
				}
				Transform attTrans = statsPanel.Find(attrib.id.ToString());
				if(attTrans == null)
				{
					GameObject go = Instantiate(attNfoFab);
					go.name = attrib.id.ToString();
					attTrans = go.transform;
					attTrans.SetParent(statsPanel, false);
				}
				Text head = attTrans.GetChild(0).GetComponent<Text>();
				Text description = attTrans.GetChild(1).GetComponent<Text>();
				head.text = attrib.def.screenName;
				description.text = attrib.Value.ToString();
			}
		}

		public void OnEquipSlotButton(int slot)
		{
			// An out-of-range slot only closes the info panel and leaves selectedEquipSlot
			// unchanged.
			if(slot<0 || slot>=ItemsAsset.Instance.equipSlots.Count)
			{
				CloseEquipInfo();
				return;
			}
			selectedEquipSlot = slot;
			EquipmentSlots equipSlots = Player.Instance.gameObject.GetComponent<EquipmentSlots>();
			Item item = equipSlots.ItemInSlot(slot);
			// An empty slot closes the info panel instead of showing blank text.
			if(item == null)
			{
				CloseEquipInfo();
				return;
			}
			Transform panelTrans = charaSheetPanel.transform.Find("Info Panel");
			panelTrans.gameObject.SetActive(true);
			Text head = panelTrans.Find("Name").GetComponent<Text>();
			Text description = panelTrans.Find("Description").GetComponent<Text>();
			head.text = item.def.screenName;
			description.text = item.def.description;
		}

		public void RemoveItemFromEquipSlot(bool drop)
		{
			EquipmentSlots equipSlots = Player.Instance.gameObject.GetComponent<EquipmentSlots>();
			// Unequips the slot last chosen in OnEquipSlotButton with LeaveInWorld, then closes
			// the info panel and redraws the slots and stats.
			equipSlots.UnEquipItem(selectedEquipSlot, ItemBag.ItemDropOption.LeaveInWorld);
			CloseEquipInfo();
			UpdateEquipSlots();
			UpdatePlayerStats();
		}

		public void CloseEquipInfo()
		{
			Transform panelTrans = charaSheetPanel.transform.Find("Info Panel");
			panelTrans.gameObject.SetActive(false);
		}
		
		/////////////////////////////////////////////////////////////////////////
		//Dialogue Stuff
		/////////////////////////////////////////////////////////////////////////

		public void ShowDialogue(bool show)
		{
			dialoguePanel.SetActive(show);
			if(show)
			{
				// Opening the panel immediately renders whichever dialogue node is waiting for
				// input.
				UpdateDialoguePanel();
			}
		}

		public void CloseDialogue()
		{
			// This only clears the player's target and does not deactivate dialoguePanel itself.
			if(null != Player.Instance.selectedTarget)
			{
				Player.Instance.ClearTarget();
			}
		}

		public void UpdateDialoguePanel()
		{
			object node = DiaQEngine.Instance.graphManager.NodeWaitingForData();
			DiaQNode_Dlg dlg = node as DiaQNode_Dlg;
			// Only a DiaQNode_Dlg is rendered. Any other waiting node, or none, leads to
			// CloseDialogue.
			if(dlg != null)
			{
				Text txt = dialoguePanel.transform.Find("Text").GetComponent<Text>();
				txt.text = dlg.ParsedDialogueText(true);
				// There are three fixed buttons, "Button 1" to "Button 3", and button i+1 shows
				// response i. With two responses, Buttons 1 and 2 are visible and Button 3 is
				// hidden.
				for(int i=0; i<3; i++)
				{
					string btnId = "Button " + (i+1);
					Transform btTrans = dialoguePanel.transform.Find(btnId);
					if(dlg.responses.Length > i)
					{
						btTrans.gameObject.SetActive(true);
						btTrans.GetChild(0).GetComponent<Text>().text = dlg.ParsedResponseText(i);
					}
					else
					{
						btTrans.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				CloseDialogue();
			}
		}

		public void OnDialogueOption(int opt)
		{
			// The order matters: the chosen index goes to the waiting node, the graph then
			// advances, and the panel is redrawn from whatever node waits next.
			DiaQEngine.Instance.graphManager.SendDataToNode(opt);
			DiaQEngine.Instance.graphManager.UpdateGraph();
			UpdateDialoguePanel();
		}

		/////////////////////////////////////////////////////////////////////////
		//Quest Log Stuff
		/////////////////////////////////////////////////////////////////////////

		public void ShowQuestLog(bool show)
		{
			questLogPanel.SetActive(show);
			if(show)
			{
				UpdateQuestLogPanel();
			}
		}

		public void UpdateQuestLogPanel()
		{
			Text txt = questLogPanel.transform.Find("QuestText").GetComponent<Text>();
			txt.text = string.Empty;

			Transform panel = questLogPanel.transform.Find("List/ScrollView/Content");

			// Children are destroyed from last to first. Unity's Destroy takes effect at the end
			// of the frame, so the old entries still count in childCount for the rest of this
			// frame.
			for(int i=panel.childCount-1; i>=0; i--)
			{
				Destroy(panel.GetChild(i).gameObject);
			}

			foreach(DiaQuest quest in DiaQ.DiaQEngine.Instance.questManager.quests)
			{
				// Only quests that have been accepted and not yet rewarded are listed.
				if(!quest.accepted || quest.rewarded)
				{
					continue;
				}

				//local, captured variable for the delegate
				int questId = quest.id;

				GameObject go = Instantiate(questButtonFab);
				go.transform.SetParent(panel, false);
				go.name = "quest " + questId;
				// Each button's lambda captures its own questId from the loop body.
				go.GetComponent<Button>().onClick.AddListener(() => OnQuestButton(questId));
				go.transform.GetChild(0).GetComponent<Text>().text = quest.name;
			}
		}

		public void OnQuestButton(int id)
		{
			Text txt = questLogPanel.transform.Find("QuestText").GetComponent<Text>();

			DiaQuest quest = DiaQ.DiaQEngine.Instance.questManager.GetQuestById(id);
			if(quest != null)
			{
				// An id with no matching quest leaves the detail text empty.
				txt.text = quest.ParsedQuestText();
			}
			else
			{
				txt.text = string.Empty;
			}
		}

		/////////////////////////////////////////////////////////////////////////
		//Skills Panel Stuff
		/////////////////////////////////////////////////////////////////////////

		public void ShowSkillsPanel(bool show)
		{
			skillsPanel.SetActive(show);
			// The skill selection is cleared on both show and hide, so SetSkillToSlot needs a
			// fresh OnSkillButton call.
			selectedSkillIdx = -1;
			if(show)
			{
				//Hide skills info
				skillsPanel.transform.Find("Info").gameObject.SetActive(false);
				//Hide skill links buttons
				skillsPanel.transform.Find("SlotLinks").gameObject.SetActive(false);

				UpdateSkillsPanel();
			}
		}

		public void UpdateSkillsPanel()
		{
			//Hide skill links buttons
			skillsPanel.transform.Find("SlotLinks").gameObject.SetActive(false);

			//Clear list
			Transform skillsList = skillsPanel.transform.Find("Skills/Content");
			if(skillsList.childCount > 0)
			{
				for(int i=skillsList.childCount-1; i>=0; i--)
				{
					// As in the quest log, Destroy is deferred, so the new buttons are added next
					// to entries that disappear at the end of the frame.
					Destroy(skillsList.GetChild(i).gameObject);
				}
			}
			//Recreate list of skills
			for(int i=0; i<Player.Instance.actor.knownSkills.Count; i++)
			{
				GameObject go = Instantiate(skillButtonFab);
				go.transform.SetParent(skillsList, false);
				go.name = "skill " + Player.Instance.actor.knownSkills[i];
				// A skill without a first image keeps the prefab's own texture.
				if(Player.Instance.actor.knownSkills[i].def.images[0] != null)
				{
					go.transform.GetChild(0).GetComponent<RawImage>().texture =
							Player.Instance.actor.knownSkills[i].def.images[0];
				}
				// j gives each button's delegate its own index into knownSkills.
				int j = i;
				go.GetComponent<Button>().onClick.AddListener(
				delegate {
					OnSkillButton(j);
				});
			}
		}

		public void ShowSkillsEquipButtons()
		{
			// This reveals the slot-link buttons, which lead to SetSkillToSlot.
			skillsPanel.transform.Find("SlotLinks").gameObject.SetActive(true);
		}

		public void OnSkillButton(int i)
		{
			// The stored index into knownSkills is what SetSkillToSlot reads.
			selectedSkillIdx = i;
			skillsPanel.transform.Find("Info").gameObject.SetActive(true);
			skillsPanel.transform.Find("Info/Head").GetComponent<Text>().text =
					Player.Instance.actor.knownSkills[i].ToString();
			skillsPanel.transform.Find("Info/Descr").GetComponent<Text>().text =
					Player.Instance.actor.knownSkills[i].def.description;
		}

		public void SetSkillToSlot(int slot)
		{
			skillsPanel.transform.Find("SlotLinks").gameObject.SetActive(false);
			// The selected skill's id is assigned to the given action slot. The bar is then
			// redrawn directly, because LateUpdate no longer redraws it after the first draw.
			Player.Instance.actionSlots.EquipSkill(slot, Player.Instance.actor.knownSkills[selectedSkillIdx].id);
			UpdateActionBar();
		}
	}
}
