/*
 * A button that hides itself once the first spree is bought or none exists, and on click opens the
 * ad-cost spree.
 */
using UnityEngine;
namespace UI {
	public class FirstSpreeButton : MonoBehaviour {

		private void Update(){
			if(GameData.hasBuyFirstSpree || !DynamicSpreeController.instance.HasFirstSpree()){
				this.gameObject.SetActive(false);
			}
		}

		private void OnClick(){
			// ShowSpree is called for every spree whose cost type is AD, not only the first one
			// found.
			foreach(DynamicSpreeData data in DynamicSpreeController.instance.spreeDatas){
				if(data.costType == SpreeCostType.AD){
					DynamicSpreeController.instance.ShowSpree(data.spreeId, 1);
				}
			}
		}

	} 
}
