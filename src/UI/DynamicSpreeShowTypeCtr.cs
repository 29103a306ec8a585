/*
 * When enabled, activates one dialog chosen by the show-type switch and deactivates all the
 * others.
 */
using UnityEngine;
namespace UI {
	public class DynamicSpreeShowTypeCtr : MonoBehaviour {
		public GameObject[] dialogs;

		void OnEnable () {
			int type = FunctionSwitchController.instance.DynamicSpreeShowType;

			// A spree paid for by an ad always uses dialog 0, whatever the switch says.
			if(DynamicSpreeController.instance.currentSpree.costType == SpreeCostType.AD){
				type = 0;
			}

			// The type must be a valid index into dialogs; null slots are skipped.
			if(dialogs[type] != null){
				dialogs[type].SetActive(true);
			}

			for(int i = 0; i < dialogs.Length; i++){
				if(type != i && dialogs[i] != null){
					dialogs[i].SetActive(false);
				}
			}

		}
		
	} 
}
