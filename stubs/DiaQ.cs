// Stand-in for DiaQ, the dialogue and quest asset: a small working replacement. The host sets up
// the dialogue's nodes (text, responses, and the node that each response leads to) and the quests.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DiaQ
{
	public class DiaQEngine : MonoBehaviour
	{
		public static DiaQEngine Instance;

		public DiaQGraphManager graphManager = new DiaQGraphManager();
		public DiaQuestManager questManager = new DiaQuestManager();

		void Awake() { Instance = this; }
	}

	public class DiaQNode_Dlg
	{
		public string text = "";
		public string[] responses = new string[0];
		/// <summary>For each response, the index of the node that it leads to; -1 ends the dialogue.</summary>
		public int[] next = new int[0];

		public string ParsedDialogueText(bool parse) { return text; }
		public string ParsedResponseText(int index) { return responses[index]; }
	}

	public class DiaQGraphManager
	{
		public List<DiaQNode_Dlg> nodes = new List<DiaQNode_Dlg>();
		/// <summary>The index of the node waiting for an answer, -1 for none.</summary>
		public int current = -1;
		object data;

		public object NodeWaitingForData() { return current >= 0 && current < nodes.Count ? nodes[current] : null; }

		public void SendDataToNode(object answer) { data = answer; }

		/// <summary>The node waiting takes the answer, and the graph moves on to the node that it leads to, or ends.</summary>
		public void UpdateGraph()
		{
			DiaQNode_Dlg node = NodeWaitingForData() as DiaQNode_Dlg;
			if (node == null || data == null) return;
			int answer = Convert.ToInt32(data);
			data = null;
			current = answer >= 0 && answer < node.next.Length ? node.next[answer] : -1;
		}
	}

	public class DiaQuest
	{
		public int id;
		public string name = "";
		public string text = "";
		public bool accepted;
		public bool rewarded;

		public string ParsedQuestText() { return text; }
	}

	public class DiaQuestManager
	{
		public List<DiaQuest> quests = new List<DiaQuest>();

		public DiaQuest GetQuestById(int id) { return quests.Find(q => q.id == id); }
	}
}
