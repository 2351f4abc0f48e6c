using UnityEngine; 							// required for Unity            
using System.Collections; 						// required to use IEnumerator   
using System.Collections.Generic; 					// required to use lists 
using plyBloxKit;
using plyGame;

namespace plyRPG
{
	/// <summary>
	/// Block that refreshes the player's HP bar, hiding the player status while the player is not
	/// ready.
	/// </summary>
	[plyBlock("GUI", "plyRPG", "Update Player Status", BlockType.EventAction, Order=5, ShowName="Update Player Status",
			Description="Update the status bars of Player.")]
	public class plyRPG_UpdPlrStatus_Block : plyBlock  {

		// Always have a constructor or else ply Blox can't create an empty Block
		public plyRPG_UpdPlrStatus_Block ()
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
			// This also runs every LateUpdate, so calling it only matters when the bar is needed
			// before the next frame.
			plyRPG_UI.Instance.UpdatePlayerStatus();
			return BlockReturn.OK;
		}
	}
}
