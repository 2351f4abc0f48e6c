using UnityEngine; 							// required for Unity            
using System.Collections; 						// required to use IEnumerator   
using System.Collections.Generic; 					// required to use lists 
using plyBloxKit;
using plyGame;

namespace plyRPG
{
	/// <summary>
	/// Block that refreshes the target's name, colour and HP bar from the player's selected target.
	/// </summary>
	[plyBlock("GUI", "plyRPG", "Update Target Status", BlockType.EventAction, Order=5, ShowName="Update Target Status",
			Description="Update the status bars of Player's Target.")]
	public class plyRPG_UpdTarStatus_Block : plyBlock  {

		// Always have a constructor or else ply Blox can't create an empty Block
		public plyRPG_UpdTarStatus_Block ()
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
			// This also runs every LateUpdate; the target panel is hidden when there is no target
			// or the target is not an actor.
			plyRPG_UI.Instance.UpdateTargetStatus();
			return BlockReturn.OK;
		}
	}
}
