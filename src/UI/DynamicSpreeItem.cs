/*
 * Serializable item id and count, with checks on which kind of item they mark.
 */
using System;
namespace UI{
	[Serializable]
	public class DynamicSpreeItem{
		public int itemId;
		public int count;
		
		public bool isMotor(){
			return itemId == 11;
		}
		
		/// <summary>
		/// True only when the item id matches isMotor() and the count equals the given index.
		/// </summary>
		public bool isMotor(int index){
			return isMotor() && count == index;
		}
		
		public bool isSeason(){
			return itemId == 12 && count > 0;
		}
	}
}
