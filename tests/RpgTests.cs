// Jobs 30 and 31: the RPG UI kit's screens and blocks, through example/scripts/rpg.txt, and the
// branches they rest on on the same layout.
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	public class RpgTests
	{
		/// <summary>
		/// The example's whole output, run once and shared by every test here.
		/// </summary>
		static readonly string Rpg = Scene.RunExample("rpg.txt");

		/// <summary>The UI layout of rpg.txt, without the player where asked, up to its first frame.</summary>
		static string Layout(bool withPlayer, [System.Runtime.CompilerServices.CallerFilePath] string here = "")
		{
			// CallerFilePath fills in this source file's path at compile time, so the script is
			// found through ../example/scripts next to the tests folder, whatever the working
			// directory is.
			string script = File.ReadAllText(Path.Combine(Path.GetDirectoryName(here), "..", "example", "scripts", "rpg.txt"));
			// The layout ends before the line "# status bars". If that marker is absent, IndexOf
			// gives -1 and Substring(0, -1) throws.
			script = script.Substring(0, script.IndexOf("# status bars"));
			// Drops every line containing " Hero " with its spaces, so commands that name the Hero
			// object vanish when withPlayer is false. The added newline lets callers append their
			// own commands on a fresh line.
			return string.Join("\n", script.Split('\n').Where(l => withPlayer || !l.Contains(" Hero "))) + "\n";
		}

		/// <summary>
		/// The expected lines are joined with newlines, so they must appear one after another in
		/// the output, not just each somewhere in it.
		/// </summary>
		static void Has(string o, params string[] lines) { Assert.Contains(string.Join("\n", lines), o); }

		[Fact]
		public void GameMenuPausesAndSavesToSlots()
		{
			Has(Rpg, "static GameGlobal.Paused = true", "> print UI/GameMenu GameObject.activeSelf", "UI/GameMenu GameObject.activeSelf = true", "> print UI/ActionBar GameObject.activeSelf", "UI/ActionBar GameObject.activeSelf = false");
			Has(Rpg, "Save_0_Button/Text Text.text = \"Save to Slot 1\\n-empty-\"");
			// The session went to GameGlobal slot 2. That slot is shown by Save_2_Button, whose
			// label reads Slot 3, so Save_1_Button (Slot 2) still reads empty.
			Has(Rpg, "Game session saved to slot 2", "> print UI/GameMenu/Save_1_Button/Text Text.text", "UI/GameMenu/Save_1_Button/Text Text.text = \"Save to Slot 2\\n-empty-\"");
			// After C# and regex escaping, "\\\\n" matches the two characters backslash and n that
			// print shows for a newline. The rest matches the yyyy-MM-dd HH:mm:ss time kept by
			// SaveGameSession.
			Assert.Matches("Save_2_Button/Text Text.text = \"Save to Slot 3\\\\n\\d{4}-\\d\\d-\\d\\d \\d\\d:\\d\\d:\\d\\d\"", Rpg);
			Has(Rpg, "static GameGlobal.Paused = false", "> print UI/GameMenu GameObject.activeSelf", "UI/GameMenu GameObject.activeSelf = false");
			// Quitting must be the very last thing in the output.
			Assert.EndsWith("> send UI QuitGame\nApplication quit\n", Rpg);
		}

		[Fact]
		public void StatusBarsAndTarget()
		{
			Has(Rpg, "UI/Status/Player/HP/Bar Slider.value = 0.25", "> print UI/Status/Target GameObject.activeSelf", "UI/Status/Target GameObject.activeSelf = false");
			Has(Rpg, "UI/Status/Target GameObject.activeSelf = true", "> print UI/Status/Target/Name Text.text", "UI/Status/Target/Name Text.text = \"Grey Wolf\"");
			// The target's bar is shown at 0.8, and the Fill colour printed just before it is pure
			// red.
			Has(Rpg, "Fill Image.color = RGBA(1.000, 0.000, 0.000, 1.000)", "> print UI/Status/Target/HP/Bar Slider.value", "UI/Status/Target/HP/Bar Slider.value = 0.8");
			// Selecting Crate as the target hides the target panel after one frame.
			Has(Rpg, "set Hero Player.selectedTarget Crate", "> frames 1", "> print UI/Status/Target GameObject.activeSelf", "UI/Status/Target GameObject.activeSelf = false");
		}

		[Fact]
		public void SkillsAndActionBar()
		{
			Has(Rpg, "skill Fireball/Icon RawImage.texture = texture fireball_icon 1x1");
			// Heal has no icon, so its RawImage holds no texture.
			Has(Rpg, "skill Heal/Icon RawImage.texture = null");
			Has(Rpg, "UI/Skills/Info/Head Text.text = \"Fireball\"", "> print UI/Skills/Info/Descr Text.text", "UI/Skills/Info/Descr Text.text = \"Hurls a ball of fire.\"");
			Has(Rpg, "Button 1/Icon RawImage.texture = texture fireball_icon 1x1", "> print \"UI/ActionBar/Button 1/Icon\" GameObject.activeSelf", "UI/ActionBar/Button 1/Icon GameObject.activeSelf = true");
			// Button 1 holds Fireball, so pressing it reaches ActionSlots.TriggerSlot. That logs
			// the actor's name and then the skill, which prints as its screen name.
			Has(Rpg, "UI/ActionBar/Button 0/Icon GameObject.activeSelf = false", "> send UI OnActionButton 1", "Hero uses skill Fireball");
		}

		[Fact]
		public void BagSelectUseEquipDrop()
		{
			Has(Rpg, "slot 0/Count Text.text = \"3\"", "> print \"UI/Bag/ScrollView/Content/slot 1/Count\" GameObject.activeSelf", "UI/Bag/ScrollView/Content/slot 1/Count GameObject.activeSelf = false");
			// UseItem takes one from the stack, 3 becomes 2, and logs "Used Potion". The Use
			// button's text says Use for this item, where an equippable one reads Equip.
			Has(Rpg, "UI/Bag/Info Panel/UseButton/Text Text.text = \"Use\"", "> send UI UseFromBag", "Used Potion", "> print \"UI/Bag/ScrollView/Content/slot 0/Count\" Text.text", "UI/Bag/ScrollView/Content/slot 0/Count Text.text = \"2\"");
			// Equipping moves the item out of bag slot 1, so that slot's icon is hidden.
			Has(Rpg, "UseButton/Text Text.text = \"Equip\"", "> send UI UseFromBag", "> print \"UI/Bag/ScrollView/Content/slot 1/Icon\" GameObject.activeSelf", "UI/Bag/ScrollView/Content/slot 1/Icon GameObject.activeSelf = false");
			Has(Rpg, "{slot=0, item={def={screenName=\"Iron Helmet\"");
			// DropFromBag goes through RemoveItemFromBag with LeaveInWorld, which logs the drop
			// and empties slot 0.
			Has(Rpg, "> send UI DropFromBag", "Potion left in the world", "> print \"UI/Bag/ScrollView/Content/slot 0/Icon\" GameObject.activeSelf", "UI/Bag/ScrollView/Content/slot 0/Icon GameObject.activeSelf = false");
		}

		[Fact]
		public void CharacterSheetStatsReusedAndUnequip()
		{
			Has(Rpg, "Head/Icon RawImage.texture = texture helmet_icon 1x1");
			Has(Rpg, "Chest/Icon RawImage.texture = texture vest_icon 1x1");
			// The stats list holds three rows, and row 1 shows the value 120.
			Has(Rpg, "Content Transform.childCount = 3", "> print UI/CharaSheet/Stats/ScrollView/Content/1/Value Text.text", "UI/CharaSheet/Stats/ScrollView/Content/1/Value Text.text = \"120\"");
			Has(Rpg, "3/Head Text.text = \"Strength\"");
			Has(Rpg, "Info Panel/Name Text.text = \"Iron Helmet\"");
			// Unequipping with true leaves the helmet in the world, as UnEquipItem logs, and the
			// Head slot's icon is hidden.
			Has(Rpg, "> send UI RemoveItemFromEquipSlot true", "Iron Helmet left in the world", "> print UI/CharaSheet/EquipSlots/Head/Icon GameObject.activeSelf", "UI/CharaSheet/EquipSlots/Head/Icon GameObject.activeSelf = false");
			// Opening the sheet again still gives three rows, so the stat rows are reused rather
			// than added a second time.
			Has(Rpg, "> send UI ShowCharaSheet true", "> print UI/CharaSheet/Stats/ScrollView/Content Transform.childCount", "UI/CharaSheet/Stats/ScrollView/Content Transform.childCount = 3");
		}

		[Fact]
		public void DialogueToItsEndAndQuestLog()
		{
			// The first node offers answers up to button 2 ("A foe") and hides button 3.
			Has(Rpg, "UI/Dialogue/Text Text.text = \"Halt! Who goes there?\"", "> print \"UI/Dialogue/Button 2/Text\" Text.text", "UI/Dialogue/Button 2/Text Text.text = \"A foe\"", "> print \"UI/Dialogue/Button 3\" GameObject.activeSelf", "UI/Dialogue/Button 3 GameObject.activeSelf = false");
			Has(Rpg, "UI/Dialogue/Text Text.text = \"Then pass, friend.\"", "> print \"UI/Dialogue/Button 2\" GameObject.activeSelf", "UI/Dialogue/Button 2 GameObject.activeSelf = false");
			// Choosing option 0 at the end of the dialogue clears the player's target.
			Has(Rpg, "> send UI OnDialogueOption 0", "> print Hero Player.selectedTarget", "Hero Player.selectedTarget = null");
			Has(Rpg, "Content Transform.childCount = 1", "> print \"UI/QuestLog/List/ScrollView/Content/quest 1/Label\" Text.text", "UI/QuestLog/List/ScrollView/Content/quest 1/Label Text.text = \"Wolves at the Gate\"");
			Has(Rpg, "UI/QuestLog/QuestText Text.text = \"Drive off the grey wolves.\"", "> send static plyRPG_UI Load", "> print UI/QuestLog GameObject.activeSelf", "UI/QuestLog GameObject.activeSelf = false");
		}

		[Fact]
		public void BlocksRunFromBloxEvents()
		{
			// Running the blox event status updates both bars and the action bar together, in the
			// order the blocks were added.
			Has(Rpg, "[blox] Graph: status", "> print UI/Status/Player/HP/Bar Slider.value", "UI/Status/Player/HP/Bar Slider.value = 0.75", "> print UI/Status/Target/Name Text.text", "UI/Status/Target/Name Text.text = \"Grey Wolf\"", "> print \"UI/ActionBar/Button 1/Icon\" GameObject.activeSelf", "UI/ActionBar/Button 1/Icon GameObject.activeSelf = false");
			Has(Rpg, "[blox] Graph: hidelog", "> print UI/QuestLog GameObject.activeSelf", "UI/QuestLog GameObject.activeSelf = false", "> send Graph BloxEvent showlog", "[blox] Graph: showlog", "> print UI/QuestLog GameObject.activeSelf", "UI/QuestLog GameObject.activeSelf = true");
		}

		[Fact]
		public void PlayerNotReadyLeavesTheBarsHidden()
		{
			// With no Hero lines the layout has no player. Both status panels must stay hidden,
			// and pressing action button 0 must not throw.
			string o = Scene.Run(Layout(false) + "make Graph plyBlox CallPlyBloxEvent\nblock Graph status plyRPG_UpdPlrStatus_Block\nblock Graph status plyRPG_UpdActionBar_Block\nframes 1\nsend Graph BloxEvent status\nsend UI OnActionButton 0\nprint UI/Status/Player GameObject.activeSelf\nprint UI/Status/Target GameObject.activeSelf");
			Has(o, "UI/Status/Player GameObject.activeSelf = false", "> print UI/Status/Target GameObject.activeSelf", "UI/Status/Target GameObject.activeSelf = false");
			Assert.DoesNotContain("Exception", o);
			// Load in an empty scene reaches LoadLevelAdditive, whose log names the level rpg_ui.
			Has(Scene.Run("send static plyRPG_UI Load"), "> send static plyRPG_UI Load", "No scenes here: level rpg_ui is not loaded");
		}

		[Fact]
		public void RebuiltListsHoldOnlyTheirNewButtons()
		{
			string o = Scene.Run(Layout(true) + @"frames 1
				send UI ShowSkillsPanel true
				send UI ShowSkillsPanel true
				frames 1
				print UI/Skills/Skills/Content Transform.childCount
				print ""UI/Skills/Skills/Content/skill Heal"" GameObject.activeSelf
				set DiaQ DiaQEngine.questManager.quests[2].accepted true
				send UI ShowQuestLog true
				set DiaQ DiaQEngine.questManager.quests[0].rewarded true
				send UI UpdateQuestLogPanel
				frames 1
				print UI/QuestLog/List/ScrollView/Content Transform.childCount
				print ""UI/QuestLog/List/ScrollView/Content/quest 3/Label"" Text.text");
			// Opening the skills panel twice still leaves only two skill buttons, one of them
			// Heal.
			Has(o, "UI/Skills/Skills/Content Transform.childCount = 2", "> print \"UI/Skills/Skills/Content/skill Heal\" GameObject.activeSelf", "UI/Skills/Skills/Content/skill Heal GameObject.activeSelf = true");
			// With quest 0 rewarded and quest 2 accepted, the log lists a single entry. Its name
			// is one-based, "quest 3", and its label is "Rumours".
			Has(o, "UI/QuestLog/List/ScrollView/Content Transform.childCount = 1", "> print \"UI/QuestLog/List/ScrollView/Content/quest 3/Label\" Text.text", "UI/QuestLog/List/ScrollView/Content/quest 3/Label Text.text = \"Rumours\"");
		}

		[Fact]
		public void SlotsOutsideTheirListsAreLeftAlone()
		{
			string o = Scene.Run(Layout(true) + @"set Hero EquipmentSlots.items[1].slot 5
				set Hero EquipmentSlots.items[1].item.def.screenName Ring
				frames 1
				send UI ShowCharaSheet true
				send UI OnEquipSlotButton 5
				print ""UI/CharaSheet/Info Panel"" GameObject.activeSelf
				send UI OnEquipSlotButton -1
				send UI ShowBag true
				send UI OnBagSlotButton -1
				send UI UseFromBag
				send UI DropFromBag
				print ""UI/Bag/ScrollView/Content/slot 0/Count"" Text.text
				send UI SetSkillToSlot 0");
			// Equip slot 5 is outside the sheet's slots, so pressing it opens no info panel.
			Has(o, "UI/CharaSheet/Info Panel GameObject.activeSelf = false");
			// Bag slot -1 selects nothing, because GetItemInSlot gives null for it, so Use and
			// Drop leave the potion stack at 3.
			Has(o, "slot 0/Count Text.text = \"3\"");
			Assert.DoesNotContain("Used", o);
			Assert.DoesNotContain("left in the world", o);
			Assert.Contains("ArgumentOutOfRangeException", o);
		}
	}
}
