/*
 * Shows one spree entry in a grid and hides itself once the entry should no longer be offered.
 * Assigning Data fills the labels, icons and hot marker, and a click calls ShowSpree on the
 * controller.
 */
using UnityEngine;
namespace UI {
	public class DynamicSpreeShow : MonoBehaviour {
		public int spreeId;
		public UILabel labSpreeName;
		public UILabel labCostCount;
		public UISprite sprCostIcon;
		public UISprite sprMotorIcon;
		public UISprite sprSpreeIcon;
		public GameObject goHot;

		private DynamicSpreeData _data;
		public DynamicSpreeData Data{
			set{
				// The setter stores the data and redraws at once, so the widgets are filled on
				// assignment rather than on the next frame.
				_data = value;
				InitData();
			}
		}

		private void Update(){
			// Hides the entry when it is bought and cannot be bought again, or when it is paid for
			// by an ad. Once the object is inactive Update stops, so the grid is repositioned only
			// once.
			if(_data != null && (!_data.isBuyMore && _data.hasBuy) || (_data != null && _data.costType == SpreeCostType.AD)){
				gameObject.SetActive(false);
				GenerateDynamicSpreeItem.instance.GridRepostion();
			}
		}
	    
		private void InitData(){
			if(_data == null){
			    return;
			}

			spreeId = _data.spreeId;
			labSpreeName.text = _data.spreeName;
			sprSpreeIcon.spriteName = _data.iconName;

			_data.costInfo.UpdateLabel(labCostCount);
			_data.costInfo.UpdateIcon(sprCostIcon);

			goHot.SetActive(_data.isHot);

			// The motor icon shows only when hasMotor() is true and GetMotorId() gives an id other
			// than -1; otherwise it is hidden.
			if(_data.hasMotor() && _data.GetMotorId() != -1){
				sprMotorIcon.gameObject.SetActive(true);
				sprMotorIcon.spriteName = UIInfo.GetMotorIconName(_data.GetMotorId());
			}else{
				sprMotorIcon.gameObject.SetActive(false);
			}
	    }
	    
	    public void ShowSpree(){
			DynamicSpreeController.instance.ShowSpree(spreeId, 1);
		}
	} 
}
