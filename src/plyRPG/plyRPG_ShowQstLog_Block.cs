using UnityEngine; 							// required for Unity            
using System.Collections; 						// required to use IEnumerator   
using System.Collections.Generic; 					// required to use lists 
using plyBloxKit;
using plyGame;
using plyRPG;

namespace plyRPG
{
	/// <summary>
	/// Block that shows or hides the quest log panel from a plyBlox event; it depends on the RPG UI
	/// already being loaded.
	/// </summary>
	[plyBlock("GUI", "plyRPG", "Show Quest Log", BlockType.EventAction, Order=5,
			Description="Show or Hide the Quest Log panel.")]
	public class plyRPG_ShowQstLog_Block : plyBlock  {

		// Add public fields for the user data that you need to create the 
		// behavior of the Block. In this case we record whether the Block is to 
		// Show or Hide.
		[plyBlockField("Option", ShowAfterField="Quest Log", ShowValue=true,
				       CustomValueStyle="plyBlox_BoldLabel")]
		public plyVisibleState2 val;

		// Always have a constructor or else ply Blox can't create an empty Block
		public plyRPG_ShowQstLog_Block ()
		{
		}

		// Initialize your Block here.
		public override void Created() 
		{
			blockIsValid = true;	// We want this Block to become valid
		}

		// This is the task performed when the Block is executed.
		public override BlockReturn Run(BlockReturn param) 
		{
			// Instance logs an error and returns null if the RPG UI scene is not loaded, so this
			// call then throws.
			plyRPG_UI.Instance.ShowQuestLog(val==plyVisibleState2.Show);
			return BlockReturn.OK;
		}
	}
}
