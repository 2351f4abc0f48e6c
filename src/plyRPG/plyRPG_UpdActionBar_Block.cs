using UnityEngine; 							// required for Unity            
using System.Collections; 						// required to use IEnumerator   
using System.Collections.Generic; 					// required to use lists 
using plyBloxKit;
using plyGame;

namespace plyRPG
{
	/// <summary>
	/// Block that refreshes the action bar icons from the player's current action slots.
	/// </summary>
	[plyBlock("GUI", "plyRPG", "Update Action Bar", BlockType.EventAction, Order=5, ShowName="Update Action Bar",
			Description="Update the action bar.")]
	public class plyRPG_UpdActionBar_Block : plyBlock  {

		// Always have a constructor or else ply Blox can't create an empty Block
		public plyRPG_UpdActionBar_Block ()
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
			// UpdateActionBar returns without doing anything while the player is not ready, so
			// this can be called early.
			plyRPG_UI.Instance.UpdateActionBar();
			return BlockReturn.OK;
		}
	}
}
