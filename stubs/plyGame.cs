// Stand-in for plyGame and plyCommon, the game kit: a small working replacement with the
// members that the game's scripts call. The host sets up the player, actors, attributes,
// skills, items, bag and equipment through their public fields.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace plyGame
{
	/// <summary>Velocity() is its object's movement per second over the last frame.</summary>
	public class CharacterControllerBase : MonoBehaviour
	{
		Vector3 lastPosition;
		Vector3 velocity;

		public Vector3 Velocity() { return velocity; }

		void Start() { lastPosition = transform.position; }

		void LateUpdate()
		{
			if (Time.deltaTime > 0f) velocity = (transform.position - lastPosition) / Time.deltaTime;
			lastPosition = transform.position;
		}
	}

	public static class plyInput
	{
		public static bool MouseInputHandled;
	}

	public static class GameGlobal
	{
		public static bool Paused;
		static int activeSlot;
		static readonly Dictionary<int, string> slotTimes = new Dictionary<int, string>();

		public static void SetActiveSaveSlot(int slot) { activeSlot = slot; }

		/// <summary>Keeps the save time of the active slot.</summary>
		public static void SaveGameSession()
		{
			slotTimes[activeSlot] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			Debug.Log("Game session saved to slot " + activeSlot);
		}

		/// <summary>The slot's save time as text, empty for a slot never saved.</summary>
		public static string GetSlotDateTime(int slot) { return slotTimes.TryGetValue(slot, out string t) ? t : ""; }
	}

	public enum StatusTowardsOther { Friendly, Neutral, Hostile }

	public class Targetable : MonoBehaviour
	{
		public enum Type { Actor, Item, Object }

		public virtual Type TargetableType() { return Type.Object; }
	}

	public class AttributeDef
	{
		public string screenName = "";
	}

	public class ActorAttribute
	{
		public int id;
		public AttributeDef def = new AttributeDef();
		public float Value;
		public float ConsumableValue;
	}

	public class ActorClass
	{
		public List<ActorAttribute> attributes = new List<ActorAttribute>();

		/// <summary>The attributes whose screen names are HP and XP.</summary>
		public ActorAttribute HP { get { return attributes.Find(a => a.def.screenName == "HP"); } }
		public ActorAttribute XP { get { return attributes.Find(a => a.def.screenName == "XP"); } }
	}

	public class Actor : Targetable
	{
		public string actorName = "";
		public ActorClass actorClass = new ActorClass();
		public List<Skill> knownSkills = new List<Skill>();
		/// <summary>How this actor stands towards others, as it is set up.</summary>
		public StatusTowardsOther statusTowardsOthers = StatusTowardsOther.Neutral;

		public override Type TargetableType() { return Type.Actor; }
		public string Name() { return actorName; }
		public StatusTowardsOther HighestStatusToTarget(Actor target) { return statusTowardsOthers; }
	}

	public class SkillDef
	{
		public string screenName = "";
		public string description = "";
		public Texture[] images = new Texture[1];
	}

	public class Skill
	{
		public int id;
		public SkillDef def = new SkillDef();

		public override string ToString() { return def.screenName; }
	}

	public class ItemDef
	{
		public string screenName = "";
		public string description = "";
		public Texture[] images = new Texture[1];
	}

	public class Item
	{
		public ItemDef def = new ItemDef();
		public int maxStack = 1;
		public bool canEquip;
		/// <summary>The equip slot that the item goes to (an index of ItemsAsset's equipSlots).</summary>
		public int equipSlot = -1;
	}

	public class ActionSlots
	{
		public enum SlotType { Empty, Skill, Item }

		internal Player owner;
		/// <summary>What each slot holds: a Skill, an Item or nothing.</summary>
		public object[] equipped = new object[10];

		public SlotType EquippedType(int slot)
		{
			object o = GetEquippedNfo(slot);
			return o is Skill ? SlotType.Skill : o is Item ? SlotType.Item : SlotType.Empty;
		}

		public object GetEquippedNfo(int slot) { return slot >= 0 && slot < equipped.Length ? equipped[slot] : null; }

		public void EquipSkill(int slot, int skillId)
		{
			equipped[slot] = owner.actor.knownSkills.Find(s => s.id == skillId);
		}

		/// <summary>Uses what the slot holds: a skill is cast, an item is used from the bag.</summary>
		public void TriggerSlot(int slot)
		{
			object o = GetEquippedNfo(slot);
			if (o is Skill skill) Debug.Log(owner.actor.Name() + " uses skill " + skill);
			if (o is Item item)
			{
				ItemBag bag = owner.GetComponent<ItemBag>();
				int at = bag == null ? -1 : bag.items.FindIndex(b => b != null && b.item == item);
				if (at >= 0) bag.UseItem(at);
			}
		}
	}

	public class Player : MonoBehaviour
	{
		public static Player Instance;

		public static bool IsReady { get { return Instance != null && Instance.actor != null; } }

		public Actor actor;
		public Targetable selectedTarget;
		public int actionSlotCount = 10;
		public ActionSlots actionSlots = new ActionSlots();

		void Awake()
		{
			Instance = this;
			if (actor == null) actor = GetComponent<Actor>();
			actionSlots.owner = this;
		}

		public void ClearTarget() { selectedTarget = null; }
	}

	public class ItemBag : MonoBehaviour
	{
		public enum ItemDropOption { LeaveInWorld, DeleteItem }

		public class ItemInBag
		{
			public Item item;
			public int stack = 1;
		}

		public int slotCount = 8;
		/// <summary>What each slot holds, by slot index.</summary>
		public List<ItemInBag> items = new List<ItemInBag>();

		public int GetSlotCount() { return slotCount; }

		/// <summary>Null for an empty or unknown slot, -1 included.</summary>
		public ItemInBag GetItemInSlot(int slot)
		{
			return slot >= 0 && slot < items.Count && items[slot] != null && items[slot].item != null ? items[slot] : null;
		}

		public void RemoveItemFromBag(int slot, ItemDropOption dropOption, bool removeAll)
		{
			ItemInBag inBag = GetItemInSlot(slot);
			if (inBag == null) return;
			items[slot] = null;
			if (dropOption == ItemDropOption.LeaveInWorld) Debug.Log(inBag.item.def.screenName + " left in the world");
		}

		/// <summary>Uses one of the stack; the slot empties at none.</summary>
		public void UseItem(int slot)
		{
			ItemInBag inBag = GetItemInSlot(slot);
			if (inBag == null) return;
			Debug.Log("Used " + inBag.item.def.screenName);
			if (--inBag.stack <= 0) items[slot] = null;
		}
	}

	public class EquipmentSlots : MonoBehaviour
	{
		public class EquippedItem
		{
			public int slot;
			public Item item;
		}

		public List<EquippedItem> items = new List<EquippedItem>();

		public Item ItemInSlot(int slot)
		{
			EquippedItem e = items.Find(x => x.slot == slot);
			return e == null ? null : e.item;
		}

		/// <summary>Equips into the item's slot, handing on what was there by the option.</summary>
		public void EquipItem(Item item, bool fromBag, ItemBag.ItemDropOption dropOption)
		{
			UnEquipItem(item.equipSlot, dropOption);
			items.Add(new EquippedItem { slot = item.equipSlot, item = item });
		}

		public void UnEquipItem(int slot, ItemBag.ItemDropOption dropOption)
		{
			EquippedItem e = items.Find(x => x.slot == slot);
			if (e == null) return;
			items.Remove(e);
			if (dropOption == ItemBag.ItemDropOption.LeaveInWorld) Debug.Log(e.item.def.screenName + " left in the world");
		}
	}

	public class ItemsAsset
	{
		public static ItemsAsset Instance = new ItemsAsset();

		public List<string> equipSlots = new List<string>();
	}
}

namespace plyCommon
{
	public static class plyUtil
	{
		/// <summary>There are no scenes here: it says so.</summary>
		public static void LoadLevelAdditive(string levelName) { Debug.Log("No scenes here: level " + levelName + " is not loaded"); }
	}

	public static class plyTransformExtensions
	{
		/// <summary>The first descendant, breadth first, whose object has the tag.</summary>
		public static Transform GetFirstChildWithTag(this Transform transform, string tag)
		{
			List<Transform> queue = new List<Transform> { transform };
			for (int i = 0; i < queue.Count; i++)
			{
				for (int k = 0; k < queue[i].childCount; k++)
				{
					Transform c = queue[i].GetChild(k);
					if (c.gameObject.tag == tag) return c;
					queue.Add(c);
				}
			}
			return null;
		}
	}
}
