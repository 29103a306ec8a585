/*
 * Serializable show-point index with two spree ids.
 */
using System;
namespace UI {
	[Serializable]
	public class DynamicSpreeShowInfo {
		public int showPointIndex;
		public int showSpreeId1;
		public int showSpreeId2;
	}
}
