// Stand-in for plyBloxKit, the blox graphs of the game kit: a small working replacement. An
// object's plyBlox holds, per event, the blocks that its graph runs; RunEvent prints the object
// and the event, then runs them in order. The host adds blocks to an event, as a graph does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace plyBloxKit
{
	public enum BlockReturn { OK, Error }

	public enum BlockType { EventAction }

	public enum plyVisibleState2 { Show, Hide }

	public class plyBlock
	{
		protected bool blockIsValid;
		internal bool created;

		public virtual void Created() { }

		public virtual BlockReturn Run(BlockReturn param) { return BlockReturn.OK; }
	}

	public class plyBlox : MonoBehaviour
	{
		readonly Dictionary<string, List<plyBlock>> events = new Dictionary<string, List<plyBlock>>();

		/// <summary>Adds a block at the end of the event's list, as the graph holds it.</summary>
		public void AddBlock(string eventName, plyBlock block)
		{
			if (!events.ContainsKey(eventName)) events[eventName] = new List<plyBlock>();
			events[eventName].Add(block);
		}

		public void RunEvent(string eventName)
		{
			Debug.Log("[blox] " + name + ": " + eventName);
			if (!events.TryGetValue(eventName, out List<plyBlock> blocks)) return;
			BlockReturn ret = BlockReturn.OK;
			foreach (plyBlock block in blocks.ToArray())
			{
				if (!block.created) { block.created = true; block.Created(); }
				ret = block.Run(ret);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class plyBlockAttribute : Attribute
	{
		public int Order;
		public string ShowName;
		public string Description;

		public plyBlockAttribute(string category, string subCategory, string name, BlockType type) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class plyBlockFieldAttribute : Attribute
	{
		public string ShowAfterField;
		public bool ShowValue;
		public string CustomValueStyle;

		public plyBlockFieldAttribute(string label) { }
	}
}
