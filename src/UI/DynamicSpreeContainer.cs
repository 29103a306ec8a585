/*
 * Serializable pair of an icon sprite and a count label.
 */
using System;
namespace UI {
	[Serializable]
	public class DynamicSpreeContainer {
		public UISprite sprIcon;
		public UILabel labCount;
	}
}
